/*
 * Describes a single candidate fish match and turns an observation's three numbered match slots
 * into a sequence of these items. Display properties derive text from the raw fields: a percentage
 * from the score, an upload URL from the image name, and an uppercase list title. Fish is looked
 * up in the cache on each read rather than stored.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using Zaldenia.Core.DL;
using Newtonsoft.Json;
using Vissengids.Core.DAL;

namespace Vissengids.Core.BL.Helpers
{
    public class FishObservation : IListItem
    {
        public string ObservationId { get; set; }
        public string FishId { get; set; }
        public string FishName { get; set; }
        public string Image { get; set; }

        public string TranslateId { get; set; }
        public double Score { get; set; }

        /// <summary>
        /// This does a linear search of the cached Fish items on every access. It is null when
        /// FishId is null or no cached fish matches.
        /// </summary>
        public Fish Fish => FishId == null ? null : Cache.GetItems<Fish>().FirstOrDefault(q => q.Id == FishId);
        /// <summary>
        /// Score is a fraction. For example, 0.873 becomes 87.3, which N0 rounds to "87", giving
        /// "87%".
        /// </summary>
        public string DisplayScore => (Score * 100).ToString("N0") + "%";
        public string DisplayImage => Constants.ApiUpload + Image;
        public string DisplaySubTitle => string.IsNullOrWhiteSpace(Fish?.DisplaySubTitle) ? null : Fish.DisplaySubTitle;
        public bool HasImage => !string.IsNullOrWhiteSpace(Image);

        public ScoreType ScoreType { get; set; }

        /// <summary>
        /// ToFishObservations only yields items whose FishName is non-null.
        /// </summary>
        public string ListDisplayTitle => FishName.ToUpper();
        public string ListValue => FishId;

        public FishObservation()
        {
        }
    }

    public static class ObservationExtensions
    {
        /// <summary>
        /// The matches of an observation, in the order 1-2-3; a match without a fish is left out.
        /// </summary>
        public static IEnumerable<FishObservation> ToFishObservations(this Observation observation)
        {
            var matches = new[]
            {
                new FishObservation { FishId = observation.FishId1, FishName = observation.FishName1, Image = observation.FishImage1, TranslateId = observation.TranslateId1, Score = observation.Score1 },
                new FishObservation { FishId = observation.FishId2, FishName = observation.FishName2, Image = observation.FishImage2, TranslateId = observation.TranslateId2, Score = observation.Score2 },
                new FishObservation { FishId = observation.FishId3, FishName = observation.FishName3, Image = observation.FishImage3, TranslateId = observation.TranslateId3, Score = observation.Score3 },
            };
            // A slot is kept only when its FishId is not blank and its FishName is not null. For
            // example, if slot 2 is empty, slots 1 and 3 are yielded in that order.
            foreach (var match in matches.Where(i => !string.IsNullOrWhiteSpace(i.FishId) && i.FishName != null))
            {
                // ObservationId is set lazily as each item is yielded. Every new enumeration
                // builds fresh objects.
                match.ObservationId = observation.Id;
                yield return match;
            }
        }
    }
}
