/*
 * Upload response holding the www-xml-numeric field as text and the observations as a list of
 * arrays, of which ApiParser reads the first.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Vissengids.Core.BL;

namespace Vissengids.Core.SAL.BL
{
    public class ObserveResult :BaseResult
    {
        [JsonProperty("www-xml-numeric")]
        public string XmlNumeric { get; set; }

        public List<Observation[]> Waarnemingen { get; set; }
    }
}
