/*
 * The screen of a view model: it takes the view model of the navigation that started it, builds its
 * views, shows the data once the view model has loaded, and does for BaseApplication what a screen
 * is asked: alerts, the loader, permissions, media picks and going back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;
using Permissions = Android.Manifest.Permission;

namespace Zaldenia.Android.Base.Base
{
    /// <summary>
    /// Each screen adds itself to BaseApplication.Screens when created and removes itself when
    /// destroyed, so the list runs from the oldest open screen to the newest. The Close and back
    /// methods rely on that order.
    /// </summary>
    public abstract class BaseActivity<T> : AppCompatActivity, IBaseActivity where T : ViewModel
    {
        #region Attributes
        /// <summary>
        /// This code tags the permission dialog's result, and the two codes below tag gallery and
        /// camera results in OnActivityResult. The codes are also passed on to CoreUtils with the
        /// picked path.
        /// </summary>
        private const int PermissionRequestCode = 200;
        private const int LibraryRequestCode = 100;
        private const int CameraRequestCode = 101;

        /// <summary>
        /// Fetched from BaseApplication on the first ShowLoader, then reused for later loads and
        /// dismissed in OnDestroy.
        /// </summary>
        private CoreLoaderDialog _loader;
        /// <summary>
        /// Holds the one request that is waiting for its dialog result; a new request replaces one
        /// that has not been answered.
        /// </summary>
        private RequestPermissionEventArgs _permissionRequest;
        #endregion

        #region Properties
        public T ViewModel { get; protected set; }

        /// <summary>
        /// The id of the navigation that opened this screen.
        /// </summary>
        public Guid NavigationGuid { get; private set; }
        #endregion

        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // CurrentActivity is set here and again in OnResume, so going back to an earlier
            // screen makes it current again.
            BaseApplication.CurrentActivity = this;
            BaseApplication.Screens.Add(this);

            // A missing or unparsable extra leaves guid as Guid.Empty, and that value is what
            // GetViewModel looks up.
            Guid.TryParse(Intent?.GetStringExtra(Constants.NAVIGATIONGUID), out var guid);
            NavigationGuid = guid;
            // The view model must be set before CreateUI and LoadData, which read it.
            ViewModel = GetViewModel();

            CreateUI(savedInstanceState);
            // LoadData is async void, so OnCreate returns before the view model has finished
            // loading.
            LoadData();
        }

        protected override void OnStart()
        {
            base.OnStart();
            BaseApplication.ActivityStarted();
        }

        protected override void OnResume()
        {
            base.OnResume();
            BaseApplication.CurrentActivity = this;
        }

        protected override void OnStop()
        {
            base.OnStop();
            BaseApplication.ActivityStopped();
        }

        protected override void OnDestroy()
        {
            // Dismissing first means no loader stays on screen for an activity that is going away.
            DismissLoader();
            BaseApplication.Screens.Remove(this);
            base.OnDestroy();
        }

        private async void LoadData()
        {
            if (ViewModel?.LoadTask != null)
            {
                await ViewModel.LoadTask;
            }
            // A screen closed while loading skips DataLoaded and PostLoad, so the views of a
            // finishing screen are never filled.
            if (!IsFinishing)
            {
                DataLoaded();
                await ViewModel.PostLoad();
            }
        }

        /// <summary>
        /// The view model of the navigation whose id the intent carries.
        /// </summary>
        protected virtual T GetViewModel()
        {
            // Returns null when there is no controller instance or the stored view model is not a
            // T.
            return BaseNavigationController.Instance?.GetViewModelByGuid(NavigationGuid) as T;
        }

        protected virtual void CreateUI(Bundle savedInstanceState = null)
        {
        }

        /// <summary>
        /// Fills the views once the view model has loaded.
        /// </summary>
        protected abstract void DataLoaded();

        protected void SetStatusBarColor(Color color)
        {
            Window.SetStatusBarColor(color);
        }
        #endregion

        #region IBaseActivity
        public void Close()
        {
            // Finish is posted to the UI thread, whichever thread calls Close.
            RunOnUiThread(Finish);
        }

        public void Close(int viewType)
        {
            // Enum view types are compared as ints, because ViewTypeOf turns enum attribute values
            // into int.
            CloseAbove(i => i is int type && type == viewType);
        }

        public void Close(object viewType)
        {
            CloseAbove(i => Equals(i, viewType));
        }

        /// <summary>
        /// Closes the screens above the newest one whose view type matches, or all of them.
        /// </summary>
        private void CloseAbove(Func<object, bool> isViewType)
        {
            RunOnUiThread(() =>
            {
                // FindLastIndex searches from the newest screen; with no match it returns -1 and
                // every screen finishes. Example: Screens [A, B, C, D] with B matching gives
                // target 1, so C and D finish.
                var target = BaseApplication.Screens.FindLastIndex(i => isViewType(ViewTypeOf(i)));
                // ToList copies the screens before any Finish call, so later removals in OnDestroy
                // do not change the sequence being walked.
                BaseApplication.Screens.Skip(target + 1).ToList().ForEach(i => i.Finish());
            });
        }

        private static object ViewTypeOf(Activity activity)
        {
            var viewType = activity.GetType().GetCustomAttribute<ViewTypeAttribute>()?.ViewType;
            // Enum values become int so they equal the int given to Close(int).
            return viewType is Enum ? (int)viewType : viewType;
        }

        /// <summary>
        /// Back in root state goes back to the first screen; otherwise it is the back key.
        /// </summary>
        public void OnBackPressed(bool isRootState)
        {
            RunOnUiThread(() =>
            {
                if (isRootState)
                {
                    // Only the first screen in Screens is kept; every later one finishes.
                    BaseApplication.Screens.Skip(1).ToList().ForEach(i => i.Finish());
                }
                else
                {
                    OnBackPressed();
                }
            });
        }

        public void ShowAlert(DialogRequestEventArgs args)
        {
            RunOnUiThread(() =>
            {
                // When GetAlert returns null, nothing is shown.
                var alert = BaseApplication.GetAlert();
                alert?.SetData(args);
                alert?.Show();
            });
        }

        public void ShowLoader(OnIsLoadingChangedEventArgs e)
        {
            // Hiding the loader goes straight to DismissLoader, which does its own posting to the
            // UI thread.
            if (!e.IsLoading)
            {
                DismissLoader();
                return;
            }
            RunOnUiThread(() =>
            {
                // An already shown loader is reused, so a new LoaderText updates it in place.
                _loader = _loader ?? BaseApplication.GetLoader();
                if (_loader != null)
                {
                    _loader.Text = e.LoaderText;
                    _loader.Show();
                }
            });
        }

        public void DismissLoader()
        {
            RunOnUiThread(() => _loader?.Dismiss());
        }

        /// <summary>
        /// Asks for the Android permissions behind the requested types; the types whose permissions
        /// are all granted go to the request's callback.
        /// </summary>
        public void RequestPermissions(RequestPermissionEventArgs args)
        {
            RunOnUiThread(() =>
            {
                _permissionRequest = args;
                // The permissions of all requested types go into one system request with
                // duplicates removed. Example: Location|Camera asks for fine location, coarse
                // location and camera.
                RequestPermissions(PermissionsOf(args.PermissionTypes).SelectMany(i => i.Value).Distinct().ToArray(), PermissionRequestCode);
            });
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // The request is read and then cleared, so a second result with no new request does
            // nothing.
            var request = _permissionRequest;
            if (requestCode != PermissionRequestCode || request == null)
            {
                return;
            }
            _permissionRequest = null;

            var granted = PermissionType.None;
            foreach (var type in PermissionsOf(request.PermissionTypes))
            {
                // A type counts as granted only when every one of its permissions is granted now,
                // checked with CheckSelfPermission. Example: Location with fine granted but coarse
                // denied is left out.
                if (type.Value.All(i => CheckSelfPermission(i) == Permission.Granted))
                {
                    granted |= type.Key;
                }
            }
            // The callback gets PermissionType.None when no requested type is fully granted.
            request.Callback?.Invoke(granted);
        }

        private static Dictionary<PermissionType, string[]> PermissionsOf(PermissionType types)
        {
            var all = new Dictionary<PermissionType, string[]>
            {
                { PermissionType.Location, new[] { Permissions.AccessFineLocation, Permissions.AccessCoarseLocation } },
                { PermissionType.Camera, new[] { Permissions.Camera } },
                { PermissionType.FileSystemRead, new[] { Permissions.ReadExternalStorage } },
                { PermissionType.FileSystemWrite, new[] { Permissions.WriteExternalStorage } }
            };
            // Each entry whose flag is set in types is kept, so combined flags select several
            // entries.
            return all.Where(i => types.HasFlag(i.Key)).ToDictionary(i => i.Key, i => i.Value);
        }
        #endregion

        #region Media
        /// <summary>
        /// A photo from the gallery or the camera goes to the media request that asked for it.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Cancelled picks and results with other request codes are ignored.
            if (resultCode != Result.Ok || (requestCode != LibraryRequestCode && requestCode != CameraRequestCode))
            {
                return;
            }
            // A camera photo is read from the file kept in ImageUtils.Photo; a gallery pick uses
            // the path of the returned URI.
            var path = requestCode == CameraRequestCode ? ImageUtils.Photo?.Path : data?.Data?.Path;
            if (path == null)
            {
                return;
            }
            var picked = await CoreUtils.ImagePathToMediaInteractionPickedEventArgs(path, requestCode);
            // With no pending media request, the picked image is dropped.
            BaseApplication.MediaRequest?.OnSuccess?.Invoke(picked);
        }
        #endregion
    }
}
