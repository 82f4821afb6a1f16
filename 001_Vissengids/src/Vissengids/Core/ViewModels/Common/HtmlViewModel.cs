/*
 * Shows one of two static HTML pages, chosen by the HtmlPages value passed as navigation
 * parameter. SetParameter maps Info or Privacy to an upper-case view title and to the heading and
 * body that Html merges into the detail template.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common;
using Vissengids.Core.Common;
using Utils = Vissengids.Core.Common.Utils;

namespace Vissengids.Core.ViewModels.Common
{
    [ViewType(ViewType.Html)]
    public class HtmlViewModel : AppViewModel
    {
        public HtmlPages PageType { get; private set; }
        protected string HtmlTitle { get; set; }
        protected string HtmlBody { get; set; }
        /// <summary>
        /// Recomputed on every read, so it reflects whatever heading and body SetParameter last
        /// chose.
        /// </summary>
        public string Html => Utils.GenerateHtml("DetailTemplate.html", HtmlTitle, HtmlBody);

        protected override void SetParameter(object parameter)
        {
            base.SetParameter(parameter);

            // Any other parameter type returns early, leaving PageType at its default and
            // HtmlTitle and HtmlBody unset.
            if (!(parameter is HtmlPages))
            {
                return;
            }
            PageType = (HtmlPages)parameter;
            switch (PageType)
            {
                case HtmlPages.Info:
                    Title = T_InfoTitle.ToUpper();
                    HtmlTitle = T_InfoTitle;
                    HtmlBody = T_InfoBodyHtml;
                    break;
                case HtmlPages.Privacy:
                    Title = T_PrivacyTitle.ToUpper();
                    HtmlTitle = T_PrivacyTitle;
                    HtmlBody = T_PrivacyBodyHtml;
                    break;
                // Other enum values keep the titles and body as they were.
                default:
                    break;
            };
        }

        #region Translates
        public string T_InfoTitle { get; private set; }
        public string T_InfoBodyHtml { get; private set; }
        public string T_PrivacyTitle { get; private set; }
        public string T_PrivacyBodyHtml { get; private set; }
        #endregion
    }
}
