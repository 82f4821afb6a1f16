/*
 * Base screen model that every screen derives from: it translates its texts on construction, holds
 * the navigation parameter and source, and reports loading state to bindings, to its own event and
 * to a shared loading controller. Navigation, back requests and dialogs are thin forwards to
 * BaseNavigationController.Instance and DialogController, passing this model as the source where
 * the call takes one. Loading runs through ReloadViewModel, which lets only one call to the
 * abstract Load run at a time using a one-slot semaphore and exposes that work as LoadTask.
 * NeedsDisplay builds a screen key from the type name and parameter and logs it as a screen view,
 * dropping any failure.
 */
using Zaldenia.Core.ViewModels.Contracts;
using Zaldenia.Core.Common.Contracts;
using Zaldenia.Core.Commands;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Zaldenia.Core.Controllers;
using System.Threading;
using System.Reflection;
using Zaldenia.Core.Common;
using Zaldenia.Core.BL.Contracts;
using System.Threading.Tasks;

namespace Zaldenia.Core.ViewModels
{
    public abstract class ViewModel : INotifyPropertyChanged, ITranslatable, IViewModel
    {
        bool _isLoading;
        string _LoaderText;
        string _Title;

        /// <summary>
        /// Last value given to InternalSetParameter; GenerateNeedsDisplayKey reads it to build the
        /// logged key.
        /// </summary>
        internal Object Parameter;

        /// <summary>
        /// When false, IsLoading still raises PropertyChanged but skips LoadingStateChanged and
        /// LoadingStatusController.
        /// </summary>
        public bool SupportsLoading { get; protected internal set; } = true;

        protected abstract Task Load();
        /// <summary>
        /// One-slot gate so at most one Load runs at a time across ReloadViewModel calls.
        /// </summary>
        readonly SemaphoreSlim _loadGate = new SemaphoreSlim(1, 1);

        protected ViewModel()
        {
            // Translate calls the virtual SetTranslations from this base constructor, so a derived
            // override runs before the derived constructor body and cannot rely on fields that
            // body assigns.
            Translate();

            // Models start cacheable; InternalSetParameter clears this when given a non-null
            // parameter.
            IsCacheable = true;
        }

        public virtual bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                // The field is set before any notification so handlers reading IsLoading see the
                // new value; LoaderText is sent as it stands now, so set it before switching
                // loading on.
                _isLoading = value;
                NotifyPropertyChanged();

                if (!SupportsLoading)
                    return;

                LoadingStateChanged?.Invoke(this, new OnIsLoadingChangedEventArgs() { IsLoading = value, LoaderText = LoaderText });
                LoadingStatusController.IsLoadingChanged(this, value, LoaderText);
            }
        }

        /// <summary>
        /// Set by ReloadViewModel; null until the first reload, and it completes with true whether
        /// or not Load ran.
        /// </summary>
        public Task<bool> LoadTask { get; private set; }

        public bool IsCacheable { get; protected set; }
        public NavigationSourceType NavigationSourceType { get; internal set; }

        public ViewmodelState State { get; internal set; }
        public string Title { get { return _Title; } protected set { _Title = value; NotifyPropertyChanged(nameof(Title)); } }
        public string LoaderText { get { return _LoaderText; } protected set { _LoaderText = value; NotifyPropertyChanged(nameof(LoaderText)); } }


        protected void Translate()
        {
            Debug.WriteLine("now translating viewmodel " + GetType().FullName + " with languagecode " + (BaseAccountControllerHolder.Instance?.CurrentAccount?.LanguageCode ?? "null") + ".");
            // InternalSetTranslations runs before the SetTranslations hook, so the hook's
            // assignments are the last to apply.
            this.InternalSetTranslations();
            SetTranslations();
        }

        #region navigation

        /// <summary>
        /// Forwards to the navigation controller with this model as the source; the new()
        /// constraint lets the target model type be constructed.
        /// </summary>
        protected void Navigate<TViewModelType>(object Parameter = null, NavigationSourceType SourceType = NavigationSourceType.Default, NavigationActions NavigationActions = null) where TViewModelType : ViewModel, new()
        {
            BaseNavigationController.Instance.Navigate<TViewModelType>(this, Parameter, SourceType, NavigationActions);
        }
        public void Navigate<TViewType, TViewModelType>(object Parameter = null, NavigationSourceType SourceType = NavigationSourceType.Default, NavigationActions NavigationActions = null) where TViewModelType : ViewModel, new()
        {
            BaseNavigationController.Instance.Navigate<TViewType, TViewModelType>(this, Parameter, SourceType, NavigationActions);
        }


        [Obsolete]
        protected void Navigate(object ViewType, object Parameter = null, NavigationSourceType SourceType = NavigationSourceType.Default, NavigationActions NavigationActions = null)
        {
            BaseNavigationController.Instance.Navigate(this, ViewType, Parameter, SourceType, NavigationActions);
        }

        protected void GoBack()
        {
            BackRequestType Type = BackRequestType.Default;

            // A model shown as a popup requests PopupClose; any other source uses Default.
            if (this.NavigationSourceType == NavigationSourceType.Popup)
                Type = BackRequestType.PopupClose;

            GoBack(Type);

        }

        protected void GoBack(BackRequestType Type)
        {
            BaseNavigationController.Instance.GoBack(Type);
        }

        [Obsolete]
        protected void GoBack(object ViewType)
        {
            BaseNavigationController.Instance.GoBack(ViewType);
        }


        protected void GoBack<TViewModelType>() where TViewModelType : ViewModel, new()
        {
            BaseNavigationController.Instance.GoBack<TViewModelType>();
        }

        #endregion

        #region dialog
        protected void RaiseDialog(string Title, string Body, ZaldeniaCommand okCommand)
        {
            DialogController.RaiseDialog(Title, Body, okCommand);

        }

        protected void RaiseDialog(string Title, string Body, ZaldeniaCommand okCommand, ZaldeniaCommand cancelCommand)
        {
            DialogController.RaiseDialog(Title, Body, okCommand, cancelCommand);
        }

        protected void RaiseDialog(string Title, string Body, ZaldeniaCommand[] Buttons)
        {
            DialogController.RaiseDialog(Title, Body, Buttons);
        }
        protected void RaiseDialog(string Title, string Body, object CustomDialogType, object CustomDialogObject, ZaldeniaCommand[] Buttons)
        {
            DialogController.RaiseDialog(Title, Body, CustomDialogType, CustomDialogObject, Buttons);
        }
        #endregion


        #region events

        public event PropertyChangedEventHandler PropertyChanged;
        public event OnIsLoadingChangedEventHandler LoadingStateChanged;

        /// <summary>
        /// Exceptions from PropertyChanged handlers are caught and dropped, so a failing subscriber
        /// never breaks the setter that raised the event.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            try
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        /// <summary>
        /// Empty hook; nothing in this class calls it.
        /// </summary>
        protected internal virtual void CreateCommands()
        {
        }

        protected virtual void SetTranslations()
        {
        }

        internal void InternalSetParameter(object Parameter)
        {
            // Any non-null parameter makes the instance uncacheable; a null parameter leaves
            // IsCacheable as it was.
            if (Parameter != null)
            {
                this.IsCacheable = false;
            }

            this.Parameter = Parameter;
            // The field is stored before the SetParameter hook runs, so overrides can read either.
            this.SetParameter(Parameter);
        }

        public virtual void Dispose()
        {
        }

        protected virtual void SetParameter(object Parameter)
        {
            //overwrite by inheritated view models
        }

        internal void ReloadViewModel()
        {
            // Runs on the thread pool and waits up to 250 ms for the gate; if an earlier Load
            // still holds it, this call skips Load and the task still returns true.
            this.LoadTask = Task.Run(async () =>
            {
                if (await _loadGate.WaitAsync(TimeSpan.FromMilliseconds(250)))
                {
                    try
                    {
                        await Load();
                    }
                    finally
                    {
                        // Released only after Load finishes or fails, so the next ReloadViewModel can
                        // enter.
                        _loadGate.Release();
                    }
                }
                return true;
            });
        }

        public virtual async Task PostLoad()
        {
            //overwrite by inheritated view models
        }

        public virtual async Task Reload()
        {
            //overwrite by inheritated view models
        }

        #region analysis

        protected virtual string GenerateNeedsDisplayKey()
        {
            try
            {
                string name = this.GetType().FullName;
                var searchString = "ViewModels";
                // Keeps the part after "ViewModels.": for X.ViewModels.Orders.DetailViewModel it
                // gives Orders.DetailViewModel, which the final Replace turns into
                // Orders_DetailViewModel, logged by LogNeedsDisplay as Orders_Detail.
                string key = name.Substring(name.IndexOf(searchString) + searchString.Length + 1);

                // Matches a property named id in any letter case; idProperty is null with no
                // parameter or no such property, and then nothing is appended for the id.
                var idProperty = this.Parameter?.GetType().GetTypeInfo().GetAllProperties().FirstOrDefault(i => i.Name.ToLower() == "id");

                var item = this.Parameter as IListItem;
                // List items add their type name and ListValue, plus the id when they are also
                // entities; entities that are not list items add type name and id.
                if (item != null)
                {
                    key = key + " - " + item.GetType().Name + "_" + item.ListValue;
                    var iEntity = this.Parameter as IEntity;
                    if (iEntity != null)
                    {
                        key = key + " (internal: " + idProperty?.GetValue(iEntity);
                    }
                }
                else
                {
                    var iEntity = this.Parameter as IEntity;
                    if (iEntity != null)
                    {
                        key = key + " - " + iEntity.GetType().Name + "_" + idProperty?.GetValue(iEntity);
                    }
                }

                key = key.Replace(".", "_");

                return key;
            }
            catch
            {
                // Any exception makes the key null instead of throwing.
                return null;
            }
        }

        protected virtual async Task LogNeedsDisplay(string key)
        {
            // Removes every occurrence of ViewModel and logs a Screen entry with this model as
            // source; a null key throws here.
            LogController.Log(this, key.Replace("ViewModel", ""), null, LogType.Screen);
        }

        public virtual async Task NeedsDisplay()
        {
            // A null key or a logging failure is caught here, so showing a screen never fails
            // because of logging.
            try
            {
                var key = GenerateNeedsDisplayKey();
                await this.LogNeedsDisplay(key);
            }
            catch
            {
            }
        }

        #endregion
    }
}
