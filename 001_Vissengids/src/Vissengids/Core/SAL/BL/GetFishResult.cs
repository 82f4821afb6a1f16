/*
 * Fish list response, in which the JSON array named verschijningsvormen is bound to Vissoorten.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Vissengids.Core.BL;

namespace Vissengids.Core.SAL.BL
{
    public class GetFishResult :BaseResult
    {
        [JsonProperty(PropertyName = "verschijningsvormen")]
        public List<Fish> Vissoorten { get; set; }
    }
}
