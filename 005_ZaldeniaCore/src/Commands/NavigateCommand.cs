/*
 * Two commands that navigate from a view model when executed: the generic one targets a view-model
 * type and the other targets a view type object. Both assign the inherited action after base
 * construction, and both read Param and the navigation type at execution time.
 */
using Zaldenia.Core.ViewModels;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.Common;

namespace Zaldenia.Core.Commands
{
    public class NavigateCommand<TViewModel> : ZaldeniaVmCommand<ViewModel>
        where TViewModel : ViewModel, new()
    {
        public object Param { get; set; }
        public NavigationSourceType NavigationType { get; }

        public NavigateCommand(ViewModel ViewModel, object Param = null, NavigationSourceType NavigationType = NavigationSourceType.Default) : base(ViewModel)
        {
            this.Param = Param;
            _Execute = _DoExecute;
            this.NavigationType = NavigationType;
        }

        private void _DoExecute(object param)
        {
            // A null argument keeps the current Param. A non-null argument overwrites it for good,
            // so a later Execute() with no argument reuses it.
            if (param != null)
            {
                Param = param;
            }

            BaseNavigationController.Instance.Navigate<TViewModel>(ViewModel, Param, NavigationType);
        }
    }

    public class NavigateCommand : ZaldeniaVmCommand<ViewModel>
    {
        public object ViewType { get; private set; }
        public object Param { get; set; }
        public NavigationSourceType NavigationType { get; private set; }

        public NavigateCommand(ViewModel ViewModel, object ViewType, object Param = null, NavigationSourceType NavigationType = NavigationSourceType.Default) : base(ViewModel)
        {
            this.ViewType = ViewType;
            this.Param = Param;
            _Execute = _DoExecute;
            this.NavigationType = NavigationType;
        }

        private void _DoExecute(object param)
        {
            if (param != null)
            {
                // As in the generic form, a non-null argument permanently replaces the stored
                // parameter.
                Param = param;
            }

            BaseNavigationController.Instance.Navigate(ViewModel, ViewType, Param, NavigationType);
        }
    }
}
