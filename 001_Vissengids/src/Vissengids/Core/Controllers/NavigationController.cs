/*
 * A navigation controller whose wrapper factory returns null. It adds a lookup that scans the
 * navigation cache for the first cached view model that is a MainViewModel.
 */
using System.Linq;
using Vissengids.Core.ViewModels.Main;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;

namespace Vissengids.Core.Controllers
{
    public class NavigationController : BaseNavigationController
    {
        public NavigationController()
        {
        }
        
        protected override INavigationWrapper GetWrapper(object ViewType, object Parameter, NavigationSourceType SourceType)
        {
            return null;
        }

        public MainViewModel GetMainViewModel()
        {
            // Returns null until a MainViewModel is cached. AppUrlController polls this until the
            // result is non-null.
            return _NavigationCache.Select(q => q.Value.BaseViewModel).FirstOrDefault(q => q is MainViewModel) as MainViewModel;
        }
    }
}
