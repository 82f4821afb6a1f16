/*
 * Common envelope of backend JSON responses: www-message and www-response-code are mapped by
 * attribute, and Success and Results by their own names.
 */
using Newtonsoft.Json;

namespace Vissengids.Core.SAL.BL
{
    public abstract class BaseResult
    {
        [JsonProperty("www-message")]
        public string Message { get; set; }
        
        [JsonProperty("www-response-code")]
        public int ResponseCode { get; set; }
        public bool Success { get; set; }
        public string Results { get; set; }
    }
}
