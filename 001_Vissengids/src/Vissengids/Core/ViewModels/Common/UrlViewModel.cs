/*
 * View model for the Url view type. It stores the navigation parameter as Url when that parameter
 * is a string, and any other parameter leaves Url unchanged.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;

namespace Vissengids.Core.ViewModels.Common
{
    [ViewType(ViewType.Url)]
    public class UrlViewModel : AppViewModel
    {
        public string Url { get; private set; }
        
        protected override void SetParameter(object Parameter)
        {
            base.SetParameter(Parameter);

            if (Parameter is string url)
            {
                Url = url;
            }
        }
    }
}
