/*
 * Maps one translated text for a key and language. LanguageCode is an alias that reads and writes
 * _LanguageId directly. Language resolves that id against the cached Language items.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;
using Newtonsoft.Json;
using SQLite;
using System.Linq;
using Vissengids.Core.BL.Contracts;

namespace Vissengids.Core.BL
{
    public class Translation : BaseEntity, ITranslation
    {
        [JsonProperty(PropertyName = "code")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "tekst")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "html")]
        public string Html { get; set; }

        [JsonProperty(PropertyName = "taal_id")]
        public string _LanguageId { get; set; }

        [Ignore] [JsonIgnore] public Language Language => Cache.GetItems<Language>().FirstOrDefault(i => i.Id == _LanguageId);

        public string LanguageCode
        {
            get { return _LanguageId; }
            set { _LanguageId = value; }
        }

        /// <summary>
        /// Uses Text when it is not blank and otherwise returns Html, which may itself be null.
        /// </summary>
        [JsonIgnore] [Ignore]  public string Value => !string.IsNullOrWhiteSpace(Text) ? Text : Html;
    }
}
