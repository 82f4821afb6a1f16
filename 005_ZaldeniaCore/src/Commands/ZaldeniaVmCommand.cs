/*
 * Base for commands tied to a view model. It stores that view model and lets subclasses navigate
 * from it through the shared navigation controller. It starts with no action, so subclasses must
 * assign _Execute in their own constructors.
 */
using Zaldenia.Core.ViewModels;
using Zaldenia.Core.Controllers;

namespace Zaldenia.Core.Commands
{
    public abstract class ZaldeniaVmCommand<T> : ZaldeniaCommand where T : ViewModel
    {
        public T ViewModel { get; private set; }

        public ZaldeniaVmCommand(T ViewModel) : base(null)
        {
            this.ViewModel = ViewModel;
        }

        protected void Navigate(object ViewType, object Parameter, NavigationSourceType SourceType = NavigationSourceType.Default, NavigationActions NavigationActions = null)
        {
            BaseNavigationController.Instance.Navigate(ViewModel, ViewType, Parameter, SourceType, NavigationActions);
        }
    }
}
