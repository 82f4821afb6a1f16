/*
 * Turns navigation requests into wrappers, each pairing a spawned view model with a view type.
 * Each wrapper is filed under a new Guid in a cache and on a stack, and static events are raised
 * for a platform layer to show or dismiss screens. Wrappers come first from the subclass's
 * GetWrapper and, when that returns null, from reflection over ViewTypeAttribute. A repeat request
 * for the same view and parameter within one second is dropped. Back requests are only broadcast,
 * and the stack shrinks only on BackToMain or an explicit ClearStack call.
 */
using Zaldenia.Core.Common;
using Zaldenia.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zaldenia.Core.Attributes;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Supplies no wrappers of its own, so every navigation falls through to the attribute-based
    /// lookup.
    /// </summary>
    public sealed class DefaultNavigationController : BaseNavigationController
    {
        protected override INavigationWrapper GetWrapper(object ViewType, object Parameter, NavigationSourceType SourceType)
        {
            return null;
        }
    }

    public abstract class BaseNavigationController
    {
        /// <summary>
        /// Set by each constructor, so the controller created last wins.
        /// </summary>
        public static BaseNavigationController Instance;
        public static event NavigationEventHandler OnNavigationRequest;
        public static event BackRequestEventHandler OnBackRequest;

        public NavigationEventArgs LastNavigationResult { get; private set; }
        /// <summary>
        /// True whenever any entry is on the stack, the root entry included.
        /// </summary>
        public bool CanGoBack { get { return _NavigationStack.Count > 0; } }
        /// <summary>
        /// Wrapper IDs with the newest on top; each ID also keys an entry in _NavigationCache, and
        /// ClearStack removes both together.
        /// </summary>
        protected Stack<Guid> _NavigationStack = new Stack<Guid>();
        protected Dictionary<Guid, INavigationWrapper> _NavigationCache = new Dictionary<Guid, INavigationWrapper>();

        /// <summary>
        /// Together with LastNavigatedData, records the time and target of the last accepted
        /// request so duplicates can be dropped.
        /// </summary>
        private DateTime LastNavigatedDateTime = DateTime.MinValue;
        private Tuple<object, object> LastNavigatedData;

        protected BaseNavigationController()
        {
            Instance = this;
        }

        /// <summary>
        /// Supplies the sender when none is passed: the view model of the last navigation, or null
        /// before any navigation.
        /// </summary>
        private ViewModel GetLastViewModel()
        {
            return LastNavigationResult?.NavigationParameters?.BaseViewModel;
        }

        public virtual NavigationEventArgs Navigate<TViewModelType>(ViewModel sender, object parameter = null, NavigationSourceType sourceType = NavigationSourceType.Default, NavigationActions navigationActions = null) where TViewModelType : ViewModel, new()
        {
            return DoNavigate(sender, typeof(TViewModelType), parameter, sourceType, navigationActions);
        }

        public virtual NavigationEventArgs Navigate<TViewType, TViewModelType>(ViewModel sender, object parameter = null, NavigationSourceType sourceType = NavigationSourceType.Default, NavigationActions navigationActions = null) where TViewModelType : ViewModel, new()
        {
            return DoNavigate(sender, typeof(TViewModelType), parameter, sourceType, navigationActions, typeof(TViewType));
        }

        public virtual NavigationEventArgs Navigate(ViewModel sender, object viewType, object parameter = null, NavigationSourceType sourceType = NavigationSourceType.Default, NavigationActions navigationActions = null)
        {
            return DoNavigate(sender, viewType, parameter, sourceType, navigationActions);
        }

        /// <summary>
        /// Passes a null forms view type, so the wrapper keeps whatever FormsViewType it already
        /// has.
        /// </summary>
        protected virtual NavigationEventArgs DoNavigate(ViewModel sender, object viewData, object parameter, NavigationSourceType sourceType, NavigationActions navigationActions)
        {
            return DoNavigate(sender, viewData, parameter, sourceType, navigationActions, null);
        }

        protected virtual NavigationEventArgs DoNavigate(ViewModel sender, object viewData, object parameter, NavigationSourceType sourceType, NavigationActions navigationActions, Type formsViewType)
        {
            if (sender == null)
                sender = GetLastViewModel();

            // Debounce check: if the same view data is requested again 0.5 s later with the same
            // parameter, null is returned. View data is compared by its ToString text. The
            // parameter is compared by reference, because both sides are typed object, so two
            // equal but distinct parameter objects are not treated as a duplicate.
            if (DateTime.Now.Subtract(LastNavigatedDateTime).TotalMilliseconds < 1000 && viewData?.ToString() == LastNavigatedData?.Item1?.ToString() && parameter == LastNavigatedData?.Item2)
            {
                Debug.WriteLine("[NavigationController] Aborting Navigation navigation.");
                return null;
            }
            Debug.WriteLine("[NavigationController] NavigationRequest received: {0}. Navigationvalidation result: {1}", viewData.ToString(), viewData.ToString() == LastNavigatedData?.Item1?.ToString() && parameter == LastNavigatedData?.Item2);
            // The timestamp updates as soon as a request passes the debounce check, even if no
            // wrapper is found below.
            LastNavigatedDateTime = DateTime.Now;
            LastNavigatedData = new Tuple<object, object>(viewData, parameter);

            navigationActions = navigationActions ?? new NavigationActions();
            // Wraps OnAlways so that a debug line is written before the caller's own action runs.
            ModifyNavigationActions(sender, navigationActions);

            // If both lookups return null, navigation returns null and nothing is pushed or
            // raised.
            var wrapper = GetWrapper(viewData, parameter, sourceType) ?? GetWrapperByAttribute(viewData, parameter, sourceType);

            if (wrapper == null)
                return null;

            // Keeps a view type the wrapper already set and otherwise falls back to the requested
            // view data.
            if (wrapper.ViewType == null)
                wrapper.ViewType = viewData;

            wrapper.ID = Guid.NewGuid();

            // Reads the wrapper's view model directly, so every wrapper reaching this point is
            // expected to carry one.
            TrackingController.Instance.Track(wrapper.BaseViewModel, wrapper.BaseViewModel.Title);

            // IMPORTANT! If this is a splash screen, load data ans set supports loading to true
            if (sourceType == NavigationSourceType.Splash)
            {
                // Blocks the calling thread until the view model's load task finishes, so splash
                // data is ready before the event is raised.
                wrapper.BaseViewModel.LoadTask.Wait();
                wrapper.BaseViewModel.SupportsLoading = true;
            }

            wrapper.SourceType = sourceType;

            if (formsViewType != null)
                wrapper.FormsViewType = formsViewType;

            // Every wrapper gets a fresh Guid, so Add never meets an existing key.
            _NavigationCache.Add(wrapper.ID, wrapper);
            _NavigationStack.Push(wrapper.ID);

            var navigationEvent = new NavigationEventArgs { NavigationParameters = wrapper, NavigationActions = navigationActions };
            // Stored before the event is raised, so handlers and later navigations without a
            // sender already see this result.
            LastNavigationResult = navigationEvent;

            OnNavigationRequest?.Invoke(sender, navigationEvent);
            return navigationEvent;
        }

        private void ModifyNavigationActions(ViewModel Sender, NavigationActions NavigationActions)
        {
            var ClientOnAlways = NavigationActions.OnAlways;

            NavigationActions.OnAlways = () =>
            {
                Debug.WriteLine("[Core] -> Executing {0} - OnAlways", Sender);
                ClientOnAlways?.Invoke();
            };
        }

        /// <summary>
        /// The event is raised first; only for BackToMain is the stack then trimmed to its root
        /// entry, and other types leave it unchanged.
        /// </summary>
        public virtual void GoBack(BackRequestType Type)
        {
            OnBackRequest?.Invoke(this, new BackRequestEventArgs() { Type = Type });
            if (Type == BackRequestType.BackToMain)
                ClearStack(true);
        }

        public virtual void GoBack<TViewModelType>() where TViewModelType : ViewModel
        {
            GoBack(typeof(TViewModelType));
        }

        /// <summary>
        /// Only broadcasts the target view type; the stack and the cache stay unchanged here.
        /// </summary>
        public virtual void GoBack(object ViewType)
        {
            OnBackRequest?.Invoke(this, new BackRequestEventArgs() { Type = BackRequestType.BackToViewType, ViewType = ViewType });
        }

        public virtual bool ClearStack(bool KeepRoot)
        {
            // With KeepRoot set, a stack of 4 entries loses 3 and keeps the bottom one; without
            // it, the stack is emptied. The method returns true in both cases.
            while ((KeepRoot && _NavigationStack.Count > 1) || (!KeepRoot && _NavigationStack.Count > 0))
            {
                var guid = _NavigationStack.Pop();
                _NavigationCache.Remove(guid);
            }
            return true;
        }

        public virtual INavigationWrapper GetNavigationWrapper()
        {
            // Peeks at the top entry without popping it, so the stack is left as it was.
            if (_NavigationStack.Count > 0)
            {
                var guid = _NavigationStack.Peek();
                INavigationWrapper WrapperResult = null;
                _NavigationCache.TryGetValue(guid, out WrapperResult);
                return WrapperResult;
            }
            else
            {
                Debug.WriteLine("No previous items on stack");
                return null;
            }
        }

        public virtual INavigationWrapper GetNavigationWrapper(Guid guid)
        {
            INavigationWrapper WrapperResult = null;
            _NavigationCache.TryGetValue(guid, out WrapperResult);
            return WrapperResult;
        }

        public virtual ViewModel GetViewModelByGuid(Guid guid)
        {
            return GetNavigationWrapper(guid)?.BaseViewModel;
        }

        /// <summary>
        /// If viewType is a Type, it is used as the view model type, and its ViewTypeAttribute,
        /// when present, supplies the wrapper's view type. Otherwise viewType is cast to int, for
        /// example an enum member. The assembly that declares its type is then searched for
        /// ViewModel subclasses whose attribute's ViewType has the same integer value, and the
        /// first match is used.
        /// </summary>
        protected INavigationWrapper GetWrapperByAttribute(object viewType, object Parameter, NavigationSourceType SourceType)
        {
            try
            {
                var type = viewType as Type;
                if (type != null)
                {
                    var attr = type.GetTypeInfo().GetCustomAttribute(typeof(ViewTypeAttribute)) as ViewTypeAttribute;
                    // Calls NavigationWrapper<T>'s (object, NavigationSourceType) constructor; a
                    // type that fits none of T's constraints throws, and the catch below handles
                    // it.
                    var wrapper = Activator.CreateInstance(typeof(NavigationWrapper<>).MakeGenericType(type), Parameter, SourceType) as INavigationWrapper;
                    if (wrapper != null)
                        wrapper.ViewType = attr?.ViewType;

                    return wrapper;
                }

                var viewmodels = viewType.GetType().GetTypeInfo().Assembly.DefinedTypes.Where((arg) => arg.IsClass && arg.IsSubclassOf(typeof (ViewModel))  && arg.GetCustomAttributes(typeof(ViewTypeAttribute), true).Count() > 0);
                foreach (var viewModelType in viewmodels)
                    if ((int)(viewModelType.GetCustomAttribute(typeof(ViewTypeAttribute)) as ViewTypeAttribute).ViewType == (int)viewType)
                    {
                        Debug.WriteLine("[BaseNavigationController][GetWrapperByAttribute] - Trying to create Wrapper with type: {0}", viewModelType.AsType());
                        return Activator.CreateInstance(typeof(NavigationWrapper<>).MakeGenericType(viewModelType.AsType()), Parameter, SourceType) as INavigationWrapper;
                    }
                Debug.WriteLine("[BaseNavigationController][GetWrapperByAttribute] - Could not find ViewModel with type: {0}", viewType.ToString());
            }
            catch (Exception e)
            {
                // Any reflection failure is logged here and makes the method return null.
                Debug.WriteLine("[BaseNavigationController][GetWrapperByAttribute] - Exception Occured while trying to get navigationwrapper by attribute.\n{0}", e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Subclasses return a wrapper for the request, or null to hand it to the attribute lookup.
        /// </summary>
        protected abstract INavigationWrapper GetWrapper(object ViewType, object Parameter, NavigationSourceType SourceType);
    }
}
