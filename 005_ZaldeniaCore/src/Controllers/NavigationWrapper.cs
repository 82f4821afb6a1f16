/*
 * Defines the wrapper that spawns and holds the view model for one navigation, and the
 * event-argument and callback types sent with navigation and back requests. The constructor asks
 * the view model factory for a T built from the navigation parameter and the source type.
 */
using Zaldenia.Core.ViewModels;
using System;
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.Controllers
{
    public class NavigationWrapper<T> : INavigationWrapper where T : ViewModel, new()
    {
        public Guid ID { get; set; }
        public object ViewType { get; set; }
        public T ViewModel { get; set; }
        private object _parameter { get; set; }

        public NavigationSourceType SourceType { get; set; }

        public Type FormsViewType { get; set; }

        public ViewModel BaseViewModel { get { return ViewModel; } }

        /// <summary>
        /// With ViewType "Home" and an IListItem parameter titled "Offers", this gives
        /// "screen_Home_Offers"; with any other parameter it gives "screen_Home".
        /// </summary>
        public string ScreenName
        {
            get
            {
                var extend = "";
                if (_parameter != null && _parameter is IListItem)
                {
                    extend = "_" + (_parameter as IListItem).ListDisplayTitle;
                }
                return "screen_" + ViewType + extend;
            }
        }

        public NavigationWrapper(object Parameter, NavigationSourceType SourceType)
        {
            _parameter = Parameter;
            this.SourceType = SourceType;
            // Depends on ViewModelFactory.Instance being set before any wrapper is built.
            ViewModel = ViewModelFactory.Instance.Spawn<T>(Parameter, SourceType);
        }

    }

    public class NavigationEventArgs : EventArgs
    {
        public INavigationWrapper NavigationParameters { get; set; }
        public NavigationActions NavigationActions { get; set; }
    }

    /// <summary>
    /// Type says what kind of back request it is; ViewType is set only when going back to a
    /// specific view type.
    /// </summary>
    public class BackRequestEventArgs : EventArgs
    {
        public BackRequestType Type { get; set; }
        public object ViewType { get; set; }
    }

    /// <summary>
    /// Callbacks the caller attaches to a navigation; the navigation controller replaces OnAlways
    /// with a wrapper that still calls the original.
    /// </summary>
    public sealed class NavigationActions
    {
        public Action OnSuccess { get; set; }
        public Action<Exception> OnError { get; set; }
        public Action OnCancelled { get; set; }
        public Action OnAlways { get; set; }
    }
}
