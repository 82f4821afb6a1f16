/*
 * Abstract base for the app's view models. It adds a Sections list that subclasses can set and two
 * translated captions. It also overrides Load, SetTranslations and SetParameter with empty bodies,
 * so subclasses that don't need them can leave them out.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.ViewModels;
using Vissengids.Core.BL.Sections;
using Vissengids.Core.Common;

namespace Vissengids.Core.ViewModels
{
    public abstract class AppViewModel : ViewModel
    {
        public IEnumerable<Section> Sections { get; protected set; }

        [Translate("Common_Close")]
        public string T_Close { get; private set; }

        [Translate("Common_Ok")]
        public string T_Ok { get; private set; }

        protected override async Task Load()
        {
        }

        protected override void SetTranslations()
        {
        }

        protected override void SetParameter(object Parameter)
        {
        }
    }
}
