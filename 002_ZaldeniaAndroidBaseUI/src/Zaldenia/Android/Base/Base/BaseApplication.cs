/*
 * Connects the shared app logic to Android by subscribing, at application start, to static events
 * for navigation, back, dialog, interaction and loading requests, and acting on them against the
 * activity held in CurrentActivity. Screens are found by reflection: classes that carry
 * ViewTypeAttribute and implement IBaseActivity or IBaseFragment are matched to the requested view
 * type, then started through Intents or set as the fragment of a menu activity. Device actions are
 * passed on to InteractionUtils, and alerts and loaders are created from a dialog class chosen per
 * activity. Static counters that activities update on start and stop tell whether the app is in
 * the foreground. OnCreate must run before any request arrives, because it attaches every handler
 * and starts App Center.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Print;
using Android.Runtime;
using Zaldenia.Android.Base.Attributes;
using Zaldenia.Android.Base.Common;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Activity = Android.App.Activity;

namespace Zaldenia.Android.Base.Base
{
    /// <summary>
    /// Abstract Android Application that each app subclasses, supplying an App Center key and a
    /// navigation callback.
    /// </summary>
    public abstract class BaseApplication : Application
    {
        #region Attributes
        /// <summary>
        /// Number of started activities minus stopped ones. Zero means no activity is visible, so
        /// the app counts as in the background.
        /// </summary>
        private static int _stateCounter = 0;
        #endregion

        #region Protocols
        /// <summary>
        /// Called at the end of every navigation request, after the built-in handling below has
        /// run, so subclasses can add their own reactions.
        /// </summary>
        public abstract void OnNavigation(object sender, NavigationEventArgs e);
        #endregion

        #region Properties
        /// <summary>
        /// Activity that all handlers act on. When it is null, most handlers skip their work
        /// through ?. or an early return.
        /// </summary>
        public static Activity CurrentActivity { get; set; }

        /// <summary>
        /// The open screens, oldest first, so that going back to a view type closes those above it.
        /// </summary>
        internal static List<Activity> Screens { get; } = new List<Activity>();

        /// <summary>
        /// The media pick under way, whose OnSuccess gets the photo that comes back to the screen.
        /// </summary>
        public static MediaInteractionRequestEventArgs MediaRequest { get; private set; }

        /// <summary>
        /// Must return a non-blank key. OnCreate throws when it is null, empty or whitespace.
        /// </summary>
        protected abstract string AppCenterKey
        {
            get;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor that Xamarin.Android uses to wrap the existing Java application object.
        /// </summary>
        protected BaseApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
        #endregion

        #region Event Methods
        public override void OnCreate()
        {
            base.OnCreate();

            // Handlers are attached to static events here, so requests raised before OnCreate runs
            // are not handled by this instance.
            BaseNavigationController.OnNavigationRequest += OnNavigationRequest;
            BaseNavigationController.OnBackRequest += OnBackRequest;

            DialogController.OnDialogRequest += OnDialogRequest;
            InteractionController.OnInteractionRequest += OnInteractionRequest;

            LoadingStatusController.OnIsLoadingChanged += OnLoadingChanged;

            // Core debug output is sent to DebugOutput, whose body is empty, so that output goes
            // nowhere.
            Zaldenia.Core.Common.Debug.Output = DebugOutput;

            if (!String.IsNullOrWhiteSpace(AppCenterKey))
            {
                AppCenter.Start(AppCenterKey, typeof(Analytics),
                typeof(Crashes));

                // Analytics is switched on right after App Center starts, without waiting for the
                // returned task.
                Analytics.SetEnabledAsync(true);
            }
            else
            {
                // A blank key stops application start with this exception. The handlers above are
                // already attached by then.
                throw new NotImplementedException("AppCenterKey is required!");
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Sends a navigation request down one of three paths: restart, finish and start a new
        /// activity, or the default, where a menu activity gets a fragment and any other activity
        /// is followed by a new activity.
        /// </summary>
        private void OnNavigationRequest(object sender, NavigationEventArgs e)
        {
            Log($"CurrentActivity {CurrentActivity}, {e.NavigationParameters.SourceType}");
            switch (e.NavigationParameters.SourceType)
            {
                // The request ID is passed as a string and ends up as the NAVIGATIONGUID extra of
                // the launcher Intent.
                case NavigationSourceType.RestartApp:
                    RestartApp(e.NavigationParameters.ID.ToString());
                    break;
                case NavigationSourceType.StartNewActivity:
                    // The current activity is finished before the new one starts, so it leaves the
                    // back stack.
                    CurrentActivity?.Finish();
                    StartNewActivity(e);
                    break;
                default:
                    // The fragment path is taken only when both conditions hold. For example,
                    // ClearBackStack on an activity that is not an IMenuActivity falls through to
                    // StartNewActivity.
                    if (CurrentActivity is IMenuActivity currentActivity
                        && e.NavigationParameters.SourceType == NavigationSourceType.ClearBackStack)
                    {
                        Log($"MenuActivity/Fragment");
                        Type iFragmentType = GetWrapperByAttribute<IBaseFragment>(e.NavigationParameters.ViewType, "IBaseFragment");
                        if (iFragmentType != null)
                        {
                            // Needs a public parameterless constructor. If the fragment type
                            // cannot be found, nothing is shown and no activity is started.
                            var fragment = Activator.CreateInstance(iFragmentType) as IBaseFragment;
                            fragment.NavigationGuid = e.NavigationParameters.ID;
                            currentActivity.CurrentFragment = fragment;
                            // The view model title goes to the menu activity together with the
                            // fragment.
                            currentActivity.OnNavigation(fragment, e.NavigationParameters.BaseViewModel.Title);
                        }
                    }
                    else
                    {
                        StartNewActivity(e);
                    }
                    break;
            }
            // Runs on every path, including after a restart or a failed lookup.
            OnNavigation(sender, e);
        }

        /// <summary>
        /// Looks up the activity class for the view type and calls NavigateTo&lt;T&gt; closed over
        /// that type. Reflection is used because the type is only known at runtime. If no type or
        /// method is found, nothing happens.
        /// </summary>
        private void StartNewActivity(NavigationEventArgs e)
        {
            Log($"BaseActivity");
            Type iActivityType = GetWrapperByAttribute<IBaseActivity>(e.NavigationParameters.ViewType, "IBaseActivity");
            if (iActivityType != null)
            {
                var method = this.GetType().GetTypeInfo().GetAllMethods().FirstOrDefault(i => i.IsGenericMethod && i.Name == nameof(NavigateTo));
                if (method != null)
                {
                    // The request ID is the only argument, so it reaches NavigateTo as its Guid.
                    method.MakeGenericMethod(iActivityType).Invoke(this, new object[] { e.NavigationParameters.ID });
                }
            }
        }

        /// <summary>
        /// Turns a back request into a call on the current IBaseActivity. Types not listed here are
        /// ignored.
        /// </summary>
        private void OnBackRequest(object sender, BackRequestEventArgs e)
        {
            Log($"{e.Type}");
            switch (e.Type)
            {
                default:
                    break;
                case BackRequestType.Default:
                case BackRequestType.PopupClose:
                    (CurrentActivity as IBaseActivity)?.Close();
                    break;
                // Enum view types are passed to the Close(int) overload as their integer value.
                // Any other value goes to the object overload.
                case BackRequestType.BackToViewType:
                    if (e.ViewType is Enum)
                    {
                        (CurrentActivity as IBaseActivity)?.Close((int)e.ViewType);

                    }
                    else
                    {
                        (CurrentActivity as IBaseActivity)?.Close(e.ViewType);
                    }
                    break;
                // System and BackToMain are handled the same way: back is pressed in root state.
                case BackRequestType.System:
                case BackRequestType.BackToMain:
                    (CurrentActivity as IBaseActivity)?.OnBackPressed(isRootState: true);
                    break;
            }
        }

        /// <summary>
        /// Dialogs are shown only on an IBaseActivity. Otherwise the request is just logged.
        /// </summary>
        private void OnDialogRequest(object sender, DialogRequestEventArgs e)
        {
            Log($"{e.Title} - {e.Body}");
            (CurrentActivity as IBaseActivity)?.ShowAlert(e);
        }

        /// <summary>
        /// Sends device actions to InteractionUtils based on e.Type. Each case casts e to its own
        /// args class and does nothing when e is of another class.
        /// </summary>
        private void OnInteractionRequest(object sender, InteractionRequestEventArgs e)
        {
            // Without an activity, every interaction is dropped, including types that would
            // otherwise throw below.
            if (CurrentActivity == default)
            {
                return;
            }

            switch (e.Type)
            {
                default:
                    // Any InteractionType without a case ends here and throws out of the event
                    // invocation.
                    throw new NotImplementedException($"{e.Type} is not implemented as an interaction");
                case InteractionType.RequestPermission:
                    var requestPermissionArgs = e as RequestPermissionEventArgs;
                    (CurrentActivity as IBaseActivity)?.RequestPermissions(requestPermissionArgs);
                    break;
                case InteractionType.Call:
                    var callArgs = e as CallInteractionRequestEventArgs;
                    if (callArgs != null)
                    {
                        InteractionUtils.Call(CurrentActivity, callArgs.Number);
                    }
                    break;
                case InteractionType.Mail:
                    var mailArgs = e as MailInteractionRequestEventArgs;
                    if (mailArgs != null)
                    {
                        // The single recipient is wrapped in a one-element array for the mail
                        // call.
                        InteractionUtils.Mail(CurrentActivity, new string[] { mailArgs.To }, mailArgs.Subject, mailArgs.Body);
                    }
                    break;
                case InteractionType.Map:
                    var routeArgs = e as MapInteractionRequestEventArgs;
                    if (routeArgs != null)
                    {
                        // Both the address text from ToAddress and the coordinates are passed on.
                        InteractionUtils.Route(CurrentActivity, routeArgs.ToAddress(), routeArgs.Lat, routeArgs.Long);
                    }
                    break;
                case InteractionType.Media:
                    var mediaPickArgs = e as MediaInteractionRequestEventArgs;
                    if (mediaPickArgs != null)
                    {
                        MediaRequest = mediaPickArgs;
                        DoMediaInteraction(mediaPickArgs);
                    }
                    break;
                case InteractionType.Pdf:
                    var pdfArgs = e as PdfInteractionRequestEventArgs;
                    if (pdfArgs != null)
                    {
                        InteractionUtils.Pdf(CurrentActivity, pdfArgs.Title, pdfArgs.PdfUrl, pdfArgs.PdfBytes);
                    }
                    break;
                case InteractionType.Print:
                    var printArgs = e as PrintInteractionRequestEventArgs;
                    if (printArgs != null)
                    {
                        InteractionUtils.Print(CurrentActivity, printArgs.Text);
                    }
                    break;
                // Rate needs no args beyond the type.
                case InteractionType.Rate:
                    InteractionUtils.RateApp(CurrentActivity);
                    break;
                case InteractionType.Share:
                    var shareArgs = e as ShareInteractionRequestEventArgs;
                    if (shareArgs != null)
                    {
                        // The fixed text "Share" is passed as the second argument, ahead of the
                        // text, URL and image.
                        InteractionUtils.Share(CurrentActivity, "Share", shareArgs.Text, shareArgs.Url, shareArgs.Image);
                    }
                    break;
                case InteractionType.Url:
                    var urlArgs = e as UrlInteractionRequestEventArgs;
                    if (urlArgs != null)
                    {
                        InteractionUtils.Website(CurrentActivity, urlArgs.Url);
                    }
                    break;
                case InteractionType.Snackbar:
                    var snackbarArgs = e as SnackbarInteractionRequestEventArgs;
                    if (snackbarArgs != null)
                    {
                        InteractionUtils.Snackbar(CurrentActivity, snackbarArgs.Message, snackbarArgs.Duration, snackbarArgs.Command, snackbarArgs.CustomType);
                    }
                    break;
                case InteractionType.OpenApp:
                    var openAppArgs = e as OpenAppInteractionEventArgs;
                    if(openAppArgs != null)
                    {
                        InteractionUtils.OpenApp(CurrentActivity, openAppArgs.PackageName);
                    }
                    break;
                case InteractionType.GetAvailableBioMetrics:
                    var getAvailableBiometricsArgs = e as GetAvailableBioMetricsEventArgs;
                    if (getAvailableBiometricsArgs != null)
                    {
                        InteractionUtils.Biometrics(CurrentActivity, getAvailableBiometricsArgs);
                    }
                    break;
                case InteractionType.AuthenticateWithBiometrics:
                    var authenticateWithFingerprintArgs = e as AuthenticateWithBiometricsEventArgs;
                    if (authenticateWithFingerprintArgs != null)
                    {
                        InteractionUtils.AuthWithFingerprint(CurrentActivity, authenticateWithFingerprintArgs);
                    }
                    break;
                case InteractionType.CancelBiometrics:
                    // AuthWithFingerprint opens no prompt, so there is none to close.
                    break;
                case InteractionType.Calendar:
                    var calendarArgs = e as CalendarInteractionRequestEventArgs;
                    if (calendarArgs != null)
                    {
                        InteractionUtils.Calendar(CurrentActivity, calendarArgs.CalendarRequest, calendarArgs.ModificationType);
                    }
                    break;
                case InteractionType.Video:
                    var videoArgs = e as VideoInteractionRequestEventArgs;
                    if (videoArgs != null)
                    {
                        InteractionUtils.Video(CurrentActivity, videoArgs.Title, videoArgs.FileName, videoArgs.Bytes);
                    }
                    break;
                case InteractionType.ActionSheet:
                    var actionSheetArgs = e as ActionSheetEventArgs;
                    if (actionSheetArgs != null)
                    {
                        InteractionUtils.ActionSheet(actionSheetArgs.ViewModel);
                    }
                    break;
            }
        }

        /// <summary>
        /// Logs the loader state and lets the current IBaseActivity show or hide its loader from e.
        /// </summary>
        private void OnLoadingChanged(object sender, OnIsLoadingChangedEventArgs e)
        {
            Log($"{e.LoaderText} : {e.IsLoading} : {CurrentActivity?.Class}");
            (CurrentActivity as IBaseActivity)?.ShowLoader(e);
        }

        /// <summary>
        /// Prefixes each message with the full name of the runtime type, so subclasses log under
        /// their own name, and with the calling method.
        /// </summary>
        private void Log(string message)
        {
            var m = new StackTrace().GetFrame(1);
            Zaldenia.Core.Common.Debug.WriteLine($"[{GetType().FullName}][{m.GetMethod()}] - {message}");
        }

        private static void DebugOutput(string input)
        {

        }

        /// <summary>
        /// Clears the task and starts the activity marked MainLauncher, passing navigationGuid
        /// along as an extra when it is not blank.
        /// </summary>
        public void RestartApp(string navigationGuid = null)
        {
            // The subclass's own assembly is searched first, because GetType() returns the runtime
            // type.
            var tInfo = GetType().Assembly.DefinedTypes.FirstOrDefault(i => i.GetCustomAttribute(typeof(ActivityAttribute)) is ActivityAttribute attribute && attribute.MainLauncher);

            if (tInfo == null)
            {
                // The loop does not stop at a match, so when several loaded assemblies have a
                // launcher, the last one wins.
                foreach (var assembly in Modules.LoadedAssemblies)
                {
                    var typeInfo = assembly.DefinedTypes.FirstOrDefault(i => i.GetCustomAttribute(typeof(ActivityAttribute)) is ActivityAttribute attribute && attribute.MainLauncher);
                    if (typeInfo != null)
                    {
                        tInfo = typeInfo;
                    }
                }
            }

            var intent = new Intent(ApplicationContext, tInfo);
            // ClearTask together with NewTask removes every existing activity of the task before
            // the launcher starts.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask | ActivityFlags.ClearTask);
            if (!string.IsNullOrWhiteSpace(navigationGuid))
            {
                intent.PutExtra(Constants.NAVIGATIONGUID, navigationGuid);
            }
            // Finishes the current activity and the ones below it in the same affinity before the
            // new task starts.
            CurrentActivity?.FinishAffinity();
            StartActivity(intent);
        }

        /// <summary>
        /// Finds a class that implements T and whose ViewTypeAttribute matches param. It searches
        /// only the assembly that defines param, or the assembly of param's type when param is not
        /// a Type. Returns the first match in DefinedTypes order, or null when nothing matches or
        /// an exception occurs.
        /// </summary>
        private Type GetWrapperByAttribute<T>(object param, string interfaceType)
        {
            try
            {

                Assembly assembly = null;
                if (param is Type p)
                {
                    assembly = p.Assembly;
                }
                else
                {
                    assembly = param.GetType().GetTypeInfo().Assembly;
                }
                // Keeps classes that list T among their interfaces and carry ViewTypeAttribute,
                // including one inherited from a base class.
                var iBaseTypeInfo = assembly.DefinedTypes.Where(i => i.IsClass && i.GetInterfaces().Count(c => c == typeof(T)) == 1 && i.GetCustomAttributes(typeof(ViewTypeAttribute), true).Any());

                foreach (var typeInfo in iBaseTypeInfo)
                {
                    if (typeInfo.GetCustomAttribute(typeof(ViewTypeAttribute)) is ViewTypeAttribute attribute)
                    {
                        // When both values are enums, only their integer values are compared. For
                        // example, an attribute value of 2 in one enum matches a param of 2 in
                        // another enum type.
                        if (attribute.ViewType.GetType().IsEnum && param.GetType().IsEnum)
                        {
                            if ((int)attribute.ViewType != (int)param)
                            {
                                continue;
                            }
                            Log($"Trying to create {interfaceType} with type: {typeInfo.AsType()}");
                            return typeInfo.AsType();
                        }
                        else if (Equals(attribute.ViewType, param))
                        {
                            Log($"Trying to create {interfaceType} with type: {typeInfo.AsType()}");
                            return typeInfo.AsType();
                        }
                    }
                }
                // Reached only when no candidate matched. Both lines are logged before null is
                // returned.
                Log($"param is of type {param.GetType()} and is not supported by Zaldenia.Android.Base.");
                Log($"Could not find {interfaceType} with type: {param}");
            }
            catch (Exception e)
            {
                // Failures such as a null param are logged here, and the method still returns
                // null.
                Log($"Exception occured while trying to get {interfaceType} by attribute.\n{e}");
            }
            return null;
        }

        /// <summary>
        /// Dismisses any loader, then starts activity T for a result, with id stored as a string
        /// under NAVIGATIONGUID. CurrentActivity must be set, because it is both the Intent context
        /// and the starter.
        /// </summary>
        public virtual void NavigateTo<T>(Guid id)
        {
            (CurrentActivity as IBaseActivity)?.DismissLoader();

            var intent = new Intent(CurrentActivity, typeof(T));
            intent.PutExtra(Constants.NAVIGATIONGUID, id.ToString());
            // Runs after the GUID extra is set, so an override can add extras or replace that one.
            ManipulateIntent<T>(intent);

            // The NAVIGATION request code lets the result come back to the activity that started
            // T.
            CurrentActivity.StartActivityForResult(intent, Constants.NAVIGATION);
        }

        /// <summary>
        /// Hook for subclasses. It does nothing by default.
        /// </summary>
        protected virtual void ManipulateIntent<T>(Intent intent)
        {

        }

        /// <summary>
        /// Picks a media source from the AllowedTypes flags. Camera alone opens the camera, and
        /// Library alone opens the library. Both flags, or neither, go to a picker that needs
        /// camera and write storage permission. Each path goes ahead only when its permission
        /// checks return true.
        /// </summary>
        private void DoMediaInteraction(MediaInteractionRequestEventArgs args)
        {
            // For example, AllowedTypes = Camera gives this branch, while Camera | Library skips
            // both single-source branches and reaches the final else.
            if (args.AllowedTypes.HasFlag(MediaPickType.Camera) && !args.AllowedTypes.HasFlag(MediaPickType.Library))
            {
                if (InteractionUtils.HasCameraPermission(CurrentActivity))
                {
                    InteractionUtils.Camera(CurrentActivity, args.UseFrontCamera);
                }
            }
            else if (args.AllowedTypes.HasFlag(MediaPickType.Library) && !args.AllowedTypes.HasFlag(MediaPickType.Camera))
            {

                if (InteractionUtils.HasWriteStoragePermission(CurrentActivity))
                {
                    InteractionUtils.Library(CurrentActivity, args.Title, args.MimeTypes);
                }
            }
            else
            {
                if (InteractionUtils.HasCameraPermission(CurrentActivity) && InteractionUtils.HasWriteStoragePermission(CurrentActivity))
                {
                    // IsAlertSheet chooses between the InteractionUtils picker and the dialog from
                    // CoreUtils, which receives the whole args object.
                    if (args.IsAlertSheet)
                    {
                        InteractionUtils.ImagePicker(CurrentActivity, camera: args.AllowedTypes.HasFlag(MediaPickType.Camera), library: args.AllowedTypes.HasFlag(MediaPickType.Library), args.Title);
                    }
                    else
                    {
                        CoreUtils.ShowImagePickerDialog(args);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an alert dialog for the current activity. The class is chosen in this order: the
        /// activity's DialogTypeAttribute when it names a CoreAlertDialog, a BaseAlertDialog
        /// subclass marked with DefaultAttribute, any BaseAlertDialog subclass, then CoreAlertDialog
        /// itself. Returns null without an activity.
        /// </summary>
        public static CoreAlertDialog GetAlert()
        {
            if (CurrentActivity != default)
            {
                Assembly assembly = CurrentActivity.GetType().Assembly;

                var attribute = CurrentActivity.GetType().GetCustomAttribute(typeof(DialogTypeAttribute));
                if (attribute is DialogTypeAttribute named && typeof(CoreAlertDialog).IsAssignableFrom(named.DialogType))
                {
                    // The dialog type must have a constructor that takes the activity.
                    return Activator.CreateInstance(named.DialogType, CurrentActivity) as CoreAlertDialog;
                }

                else
                {
                    // Only the assembly that defines the current activity's class is searched.
                    var tInfo = assembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(BaseAlertDialog)) && i.CustomAttributes.Any(j => j.AttributeType == typeof(DefaultAttribute)));
                    if (tInfo == null)
                    {
                        tInfo = assembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(BaseAlertDialog)));
                        if (tInfo == null)
                        {
                            return new CoreAlertDialog(CurrentActivity);
                        }
                        return Activator.CreateInstance(tInfo, CurrentActivity) as CoreAlertDialog;
                    }
                    return Activator.CreateInstance(tInfo, CurrentActivity) as CoreAlertDialog;
                }
            }
            else
            {
                Zaldenia.Core.Common.Debug.WriteLine($"[BaseApplication][GetAlert] - No alert defined");
            }
            return null;
        }

        /// <summary>
        /// Creates a loader dialog in the same order as GetAlert, but with CoreLoaderDialog
        /// subclasses: an attribute that names another dialog class is passed over. Returns null
        /// without an activity.
        /// </summary>
        public static CoreLoaderDialog GetLoader()
        {
            if (CurrentActivity != default)
            {
                Assembly assembly = CurrentActivity.GetType().Assembly;

                var attribute = CurrentActivity.GetType().GetCustomAttribute(typeof(DialogTypeAttribute));
                if (attribute is DialogTypeAttribute named && typeof(CoreLoaderDialog).IsAssignableFrom(named.DialogType))
                {
                    return Activator.CreateInstance(named.DialogType, CurrentActivity) as CoreLoaderDialog;
                }
                else
                {
                    // A subclass marked with DefaultAttribute is preferred over the first unmarked
                    // subclass found in DefinedTypes order.
                    var tInfo = assembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(CoreLoaderDialog)) && i.CustomAttributes.Any(j => j.AttributeType == typeof(DefaultAttribute)));
                    if (tInfo == null)
                    {
                        tInfo = assembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(CoreLoaderDialog)));
                        if (tInfo == null)
                        {
                            return new CoreLoaderDialog(CurrentActivity);
                        }
                        return Activator.CreateInstance(tInfo, CurrentActivity) as CoreLoaderDialog;
                    }
                    return Activator.CreateInstance(tInfo, CurrentActivity) as CoreLoaderDialog;
                }
            }
            else
            {
                Zaldenia.Core.Common.Debug.WriteLine($"[BaseApplication][GetLoader] - No loader defined");
            }
            return null;
        }

        /// <summary>
        /// Raised with a null sender and the new count after each start or stop.
        /// </summary>
        public static event EventHandler<int> OnStateChanged;
        public static bool IsApplicationOnBackground()
        {
            // For example, two ActivityStarted calls followed by one ActivityStopped leave 1, so
            // this returns false.
            return _stateCounter == 0;
        }

        /// <summary>
        /// Activities call this on start and ActivityStopped on stop. The calls must stay paired,
        /// or the count no longer reaches zero when every activity is stopped.
        /// </summary>
        public static void ActivityStarted()
        {
            _stateCounter += 1;
            OnStateChanged?.Invoke(null, _stateCounter);
        }

        public static void ActivityStopped()
        {
            _stateCounter -= 1;
            OnStateChanged?.Invoke(null, _stateCounter);
        }
        #endregion

        #region Event's
        #endregion
    }
}
