/*
 * Fish family record. Fishes filters the cached Fish items whose _SpeciesId equals this Id on
 * every access, the reverse of Fish.Species.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Vissengids.Core.BL.Contracts;

namespace Vissengids.Core.BL
{
    public class Species : BaseEntity, IListItem
    {
        [JsonProperty(PropertyName = "naam")]
        public string Name { get; set; }

        public IEnumerable<Fish> Fishes => Cache.GetItems<Fish>().Where(i => i._SpeciesId == Id);
        public string ListDisplayTitle => Name;
        public string ListValue => Id;
    }
}
