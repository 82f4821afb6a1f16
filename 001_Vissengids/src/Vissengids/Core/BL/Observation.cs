/*
 * Describes one photo observation as it is stored with SQLite and exchanged as JSON under Dutch
 * key names, holding up to three ranked species matches with their scores. Display properties for
 * list screens are computed on every read. Species details come from looking up only the first
 * match's id in the shared cache of Fish items. Only ShouldDelete is kept in memory alone and
 * raises change notifications.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using Zaldenia.Core.DL;
using Newtonsoft.Json;
using SQLite;
using Vissengids.Core.BL.Contracts;
using Vissengids.Core.BL.Helpers;

namespace Vissengids.Core.BL
{
    public class Observation : BaseEntity, IListItem, INotifyPropertyChanged
    {
        private bool _shouldDelete;

        [JsonProperty(PropertyName = "gebruiker")]
        public string User { get; set; }
        [JsonProperty(PropertyName = "afbeelding")]
        public string Image { get; set; }
        [JsonProperty(PropertyName = "lat", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(ValueConverter))]
        public double Lat { get; set; }
        [JsonProperty(PropertyName = "lng", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(ValueConverter))]
        public double Lng { get; set; }
        [JsonProperty(PropertyName = "onjuist")]
        [JsonConverter(typeof(ValueConverter))]
        public bool Incorrect { get; set; }
        [JsonProperty(PropertyName = "error")]
        [JsonConverter(typeof(ValueConverter))]
        public bool Error { get; set; }

        /// <summary>
        /// The three numbered TranslateId, Score, FishId, FishName and FishImage groups line up by
        /// their suffix, with group 1 as the best match.
        /// </summary>
        [JsonProperty(PropertyName = "vertaalid1")]
        public string TranslateId1 { get; set; }
        /// <summary>
        /// With no PropertyName given, the JSON key is the property name itself.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(ValueConverter))]
        public double Score1 { get; set; }
        [JsonProperty(PropertyName = "vertaalid2")]
        public string TranslateId2 { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(ValueConverter))]
        public double Score2 { get; set; }
        [JsonProperty(PropertyName = "vertaalid3")]
        public string TranslateId3 { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(ValueConverter))]
        public double Score3 { get; set; }

        [JsonProperty(PropertyName = "aangemaakt", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(ValueConverter))]
        public DateTime Created { get; set; }
        [JsonProperty(PropertyName = "gewijzigd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(ValueConverter))]
        public DateTime Updated { get; set; }

        [JsonProperty(PropertyName = "verschijningsvormid1")]
        public string FishId1 { get; set; }
        [JsonProperty(PropertyName = "verschijningsvormid2")]
        public string FishId2 { get; set; }
        [JsonProperty(PropertyName = "verschijningsvormid3")]
        public string FishId3 { get; set; }

        [JsonProperty(PropertyName = "visnaam1")]
        public string FishName1 { get; set; }
        [JsonProperty(PropertyName = "visnaam2")]
        public string FishName2 { get; set; }
        [JsonProperty(PropertyName = "visnaam3")]
        public string FishName3 { get; set; }

        [JsonProperty(PropertyName = "verschijningsvormafb1")]
        public string FishImage1 { get; set; }
        [JsonProperty(PropertyName = "verschijningsvormafb2")]
        public string FishImage2 { get; set; }
        [JsonProperty(PropertyName = "verschijningsvormafb3")]
        public string FishImage3 { get; set; }

        /// <summary>
        /// Uses only FishId1 and searches the cache again on every read; gives null when no cached
        /// Fish has that Id.
        /// </summary>
        public Fish Fish => FishId1 == null ? null : Cache.GetItems<Fish>().FirstOrDefault(q => q.Id == FishId1);
        /// <summary>
        /// The bound is inclusive and any one score is enough: scores 0.35, 0.42 and 0.10 make this
        /// true, although the title and names still come from match 1.
        /// </summary>
        public bool IsPositive => Score1 >= Constants.PositiveObservation || Score2 >= Constants.PositiveObservation || Score3 >= Constants.PositiveObservation;

        /// <summary>
        /// Non-positive observations show a translated placeholder in place of a species name.
        /// </summary>
        public string ListDisplayTitle => !IsPositive ? Extensions.BaseTranslate("Common_Uncertain") : FishName;
        public string ListValue => Id;
        /// <summary>
        /// Appends Image to the base of the observation photos even when Image is blank, so callers
        /// can check HasImage first.
        /// </summary>
        public string DisplayImage => Constants.ApiObservationPhotoUrl + Image;
        public bool HasImage => !string.IsNullOrWhiteSpace(Image);
        public string FishName => Fish?.Name.ToUpper() ?? string.Empty;
        /// <summary>
        /// Stays empty when nothing passes the threshold, though FishName does not make that check.
        /// </summary>
        public string FishLatinName => !IsPositive ? string.Empty : Fish?.LatinName.ToUpper() ?? string.Empty;
        public string DisplayDate => Created.ToString("dd-MM-yyyy");

        /// <summary>
        /// Ignore keeps this out of the SQLite table and JsonIgnore keeps it out of JSON, so it
        /// lives only in memory.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool ShouldDelete
        {
            get => _shouldDelete;
            set
            {
                _shouldDelete = value;
                // Raises the event even when the value does not change.
                RaisePropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the ShouldDelete setter
        /// reports "ShouldDelete".
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
