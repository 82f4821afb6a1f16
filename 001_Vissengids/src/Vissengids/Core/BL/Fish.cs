/*
 * Maps one fish record from JSON with Dutch keys onto properties, and adds non-serialized display
 * properties derived from them. Fields marked with ValueConverter are read through that converter
 * instead of the default mapping. The water type comes from two flags, and image URLs are built by
 * prefixing Constants.ApiUpload. Lengths are shown with a "CM" suffix, and Has* flags let views
 * hide empty values. The related Species is looked up in Cache by _SpeciesId.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Vissengids.Core.BL.Contracts;
using Vissengids.Core.BL.Helpers;

namespace Vissengids.Core.BL
{
    public class Fish : BaseEntity, IImageListItem, IListItem
    {
        [JsonProperty(PropertyName = "visfamilie")] public string _SpeciesId { get; set; }
        [JsonProperty(PropertyName = "latijnse_naam")] public string LatinName { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "zoet")] public bool _FreshWater { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "zout")] public bool _SaltWater { get; set; }
        [JsonProperty(PropertyName = "afbeelding1")] public string Image1 { get; set; }
        [JsonProperty(PropertyName = "afbeelding2")] public string Image2 { get; set; }
        [JsonProperty(PropertyName = "afbeelding3")] public string Image3 { get; set; }
        [JsonProperty(PropertyName = "afbeelding4")] public string Image4 { get; set; }
        [JsonProperty(PropertyName = "afbeelding5")] public string Image5 { get; set; }
        [JsonProperty(PropertyName = "afbeelding6")] public string Image6 { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "lengte")] public int Length { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "lengte_totaal")] public int AverageLength { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "lengte_record")] public int RecordLength { get; set; }
        [JsonProperty(PropertyName = "record_url")] public string RecordUrl { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "visserijwet")] public bool Legislation_Visserij { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "minimummaat")] public double Legislation_Visserij_Length { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "rode_lijst")] public bool Legislation_RedList { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "faunawet")] public bool Legislation_Fauna { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "actief")] public bool Active { get; set; }
        [JsonProperty(PropertyName = "naam")] public string Name { get; set; }
        [JsonProperty(PropertyName = "herken_algemeen")] public string Description { get; set; }
        [JsonProperty(PropertyName = "herken1")] public string Description1 { get; set; }
        [JsonProperty(PropertyName = "herken2")] public string Description2 { get; set; }
        [JsonProperty(PropertyName = "herken3")] public string Description3 { get; set; }
        [JsonProperty(PropertyName = "herken4")] public string Description4 { get; set; }
        [JsonProperty(PropertyName = "herken5")] public string Description5 { get; set; }
        [JsonProperty(PropertyName = "verspreiding")] public string Habitat { get; set; }
        [JsonProperty(PropertyName = "voedsel")] public string Food { get; set; }
        [JsonProperty(PropertyName = "extra")] public string ExtraInformation { get; set; }
        [JsonProperty(PropertyName = "taalnaam")] public string LanguageName { get; set; }
        [JsonProperty(PropertyName = "visfamilienaam")] public string FishFamilyName { get; set; }
        [JsonProperty(PropertyName = "vissoort")] public string FishProperty { get; set; }
        [JsonProperty(PropertyName = "exoot")] public string Exotic { get; set; }
        [JsonProperty(PropertyName = "migratietype")] public string MigrationType { get; set; }
        [JsonProperty(PropertyName = "watertypevoorkeur")] public string WaterTypePreference { get; set; }
        [JsonProperty(PropertyName = "zuurstoftolerant")] public string OxygenTolerant { get; set; }
        [JsonProperty(PropertyName = "plantminnend")] public string PlantLoving { get; set; }
        [JsonProperty(PropertyName = "groeifactora")] public string GrowthFactorA { get; set; }
        [JsonProperty(PropertyName = "groeifactorb")] public string GrowthFactorB { get; set; }
        [JsonProperty(PropertyName = "nulplus")] public string ZeroPlus { get; set; }
        [JsonProperty(PropertyName = "vissoortid")] public string FishId { get; set; }
        [JsonConverter(typeof(ValueConverter))] [JsonProperty(PropertyName = "vissengids")] public bool Vissengids { get; set; }

        /// <summary>
        /// Marked Ignore so SQLite stores no column for it. The lookup scans the cached Species on
        /// every access, with no memoization. It yields null when no cached Species has an Id equal
        /// to _SpeciesId.
        /// </summary>
        [Ignore]
        [JsonIgnore] public Species Species => Cache.GetItems<Species>().FirstOrDefault(i => i.Id == _SpeciesId);
        [JsonIgnore] public int LengthImage => Length;
        /// <summary>
        /// The combined case must be tested first, or a fish with both flags would stop at
        /// FreshWater. For example, _FreshWater=true and _SaltWater=false gives FreshWater, and
        /// both false gives None.
        /// </summary>
        [JsonIgnore]
        public FishType Type
        {
            get
            {
                if (_FreshWater && _SaltWater)
                {
                    return FishType.FreshAndSalt;
                }
                if (_FreshWater)
                {
                    return FishType.FreshWater;
                }
                if (_SaltWater)
                {
                    return FishType.SaltWater;
                }
                return FishType.None;
            }
        }

        /// <summary>
        /// Prefers Image5 and falls back to Image6 only when Image5 is null or whitespace. The
        /// fallback is not checked, so the result can still be empty; HasImageDetail tests exactly
        /// this value.
        /// </summary>
        [JsonIgnore]
        public string ImageDetail
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(Image5))
                    return Image5;
                return Image6;
            }
        }

        /// <summary>
        /// Name must be non-null, since ToUpper throws on null. Upper-casing uses the current
        /// culture.
        /// </summary>
        [JsonIgnore]
        public string ListDisplayTitle => Name.ToUpper();

        [JsonIgnore]
        public string ListValue => Id;

        [JsonIgnore]
        public string DisplayImage => Image1;

        [JsonIgnore]
        public string DisplaySubTitle => LatinName.ToUpper();

        /// <summary>
        /// Plain concatenation. An empty or null Image1 yields just the ApiUpload base, so check
        /// HasImage1 before showing it.
        /// </summary>
        [JsonIgnore]
        public string DisplayImage1Url => Constants.ApiUpload + Image1;

        [JsonIgnore]
        public string DisplayImage2Url => Constants.ApiUpload + Image2;

        [JsonIgnore]
        public string DisplayImage5Url => Constants.ApiUpload + Image5;

        [JsonIgnore]
        public string DisplayImage6Url => Constants.ApiUpload + Image6;

        [JsonIgnore]
        public string DisplayImageDetailUrl => Constants.ApiUpload + ImageDetail;

        /// <summary>
        /// Length 45 gives "45CM". LengthImage is simply Length.
        /// </summary>
        [JsonIgnore]
        public string DisplayLengthImage => LengthImage + "CM";

        /// <summary>
        /// Despite its name, this shows AverageLength (lengte_totaal).
        /// </summary>
        [JsonIgnore]
        public string DisplayMaxLength => AverageLength + "CM";

        /// <summary>
        /// The value is a double, so 27.5 gives "27.5CM", and the decimal separator follows the
        /// current culture.
        /// </summary>
        [JsonIgnore]
        public string DisplayMinLength => (Legislation_Visserij_Length) + "CM";

        [JsonIgnore]
        public string DisplayRecordLength => RecordLength.ToString() + "CM";

        /// <summary>
        /// A zero value counts as absent, so a real length of 0 cannot be shown; each Has* length
        /// flag below follows the same rule.
        /// </summary>
        [JsonIgnore]
        public bool HasRecordLength => RecordLength != 0;

        [JsonIgnore]
        public bool HasLengthImage => LengthImage != 0;

        [JsonIgnore]
        public bool HasMaxLength => AverageLength != 0;

        [JsonIgnore]
        public bool HasMinLength => Legislation_Visserij_Length != 0;

        [JsonIgnore]
        public bool HasRecordUrl => !String.IsNullOrWhiteSpace(RecordUrl);

        [JsonIgnore]
        public bool HasImage1 => !String.IsNullOrWhiteSpace(Image1);

        [JsonIgnore]
        public bool HasImage2 => !String.IsNullOrWhiteSpace(Image2);

        [JsonIgnore]
        public bool HasImage5 => !String.IsNullOrWhiteSpace(Image5);

        [JsonIgnore]
        public bool HasImage6 => !String.IsNullOrWhiteSpace(Image6);

        [JsonIgnore]
        public bool HasImageDetail => !String.IsNullOrWhiteSpace(ImageDetail);

        /// <summary>
        /// A lazy iterator that yields the non-blank Description1 to Description5 in order. If only
        /// Description2 is blank, it yields 1, 3, 4 and 5. The general Description is not included,
        /// and each enumeration re-reads the current property values.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Descriptions
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(Description1))
                {
                    yield return Description1;
                }
                if (!String.IsNullOrWhiteSpace(Description2))
                {
                    yield return Description2;
                }
                if (!String.IsNullOrWhiteSpace(Description3))
                {
                    yield return Description3;
                }
                if (!String.IsNullOrWhiteSpace(Description4))
                {
                    yield return Description4;
                }
                if (!String.IsNullOrWhiteSpace(Description5))
                {
                    yield return Description5;
                }
            }
        }

        /// <summary>
        /// True only when all three legislation flags are false.
        /// </summary>
        [JsonIgnore] public bool NoLegislation => !Legislation_Fauna && !Legislation_RedList && !Legislation_Visserij;
    }
}
