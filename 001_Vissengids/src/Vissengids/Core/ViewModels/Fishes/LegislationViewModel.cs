/*
 * Shows the fish legislation texts, wrapping each translated body (flora and fauna, fishery, red
 * list, or no legislation) in the detail template with an empty heading. Load upper-cases only the
 * four section titles and leaves the bodies as written. None of these members read CurrentItem, so
 * the texts do not vary with the fish.
 */
using System.Threading.Tasks;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common;
using Zaldenia.Core.DL;
using Vissengids.Core.BL;
using Vissengids.Core.Common;
using Utils = Vissengids.Core.Common.Utils;

namespace Vissengids.Core.ViewModels.Fishes
{
    [ViewType(ViewType.Legislation)]
    public class LegislationViewModel : DetailViewModel<Fish>
    {
        public string FloraFaunaHtml => Utils.GenerateHtml("DetailTemplate.html", "", T_FloraAndFaunaLegislation);

        public string FisheryHtml => Utils.GenerateHtml("DetailTemplate.html", "", T_FisheryLegislation);

        public string RedListHtml => Utils.GenerateHtml("DetailTemplate.html", "", T_RedlistLegislation);

        public string NoLegislationHtml => Utils.GenerateHtml("DetailTemplate.html", "", T_NoLegislation);

        /// <summary>
        /// No await, so this completes synchronously; each title must be non-null or ToUpper
        /// throws.
        /// </summary>
        protected override async Task Load()
        {
            T_FloraAndFaunaTitle = T_FloraAndFaunaTitle.ToUpper();
            T_FisheryTitle = T_FisheryTitle.ToUpper();
            T_RedlistTitle = T_RedlistTitle.ToUpper();
            T_NoLegislationTitle = T_NoLegislationTitle.ToUpper();
        }

        #region Translates
        public string T_FloraAndFaunaTitle { get;private set; }
        public string T_FloraAndFaunaLegislation { get; private set; }
        public string T_FisheryTitle { get; private set; }
        public string T_FisheryLegislation { get; private set; }
        public string T_RedlistTitle { get; private set; }
        public string T_RedlistLegislation { get; private set; }
        public string T_NoLegislationTitle { get; private set; }
        public string T_NoLegislation { get; private set; }
        #endregion
    }
}
