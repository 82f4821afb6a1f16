/*
 * Maps a language record (code, naam). Its list title and value are explicit interface members, so
 * they are reachable only through an IListItem reference.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;
using Newtonsoft.Json;
using SQLite;
using Vissengids.Core.BL.Contracts;

namespace Vissengids.Core.BL
{
    public class Language : BaseEntity, IListItem
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "naam")]
        public string Name { get; set; }

        [JsonIgnore] [Ignore] string IListItem.ListDisplayTitle => Name;
        [JsonIgnore] [Ignore] string IListItem.ListValue => Id;
    }
}
