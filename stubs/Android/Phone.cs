/*
 * The phone the code runs on, in place of an Android device: one UI thread with a message queue
 * (and a SynchronizationContext, so awaits in screens resume on it), the activity stack with its
 * lifecycles and results, dialogs, permission requests answered by the host, outside apps (browser,
 * mail, dialer, camera, gallery, store ...) that are recorded and answered by the host, and location
 * fixes supplied by the host. For the host it lists the top screen as text, with a number on each
 * view that can be tapped, and taps, types, goes back and waits until the UI thread is idle.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Location;
using Android.Provider;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android.Device
{
    public static class Phone
    {
        #region Attributes
        /// <summary>
        /// Only these five count as dangerous here; any other declared permission is granted at
        /// once by DeclarePermissions, even one Android treats as dangerous.
        /// </summary>
        private static readonly string[] DangerousPermissions =
        {
            Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation, Manifest.Permission.Camera,
            Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage
        };

        private static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private static readonly object _idleLock = new object();
        private static readonly Thread _uiThread;
        private static int _pending;

        private static readonly List<Activity> _stack = new List<Activity>();
        private static readonly HashSet<string> _granted = new HashSet<string>();
        private static readonly HashSet<string> _declared = new HashSet<string>();
        private static (Intent Intent, Activity Caller, int RequestCode)? _outside;
        private static (Activity Activity, string[] Permissions, int RequestCode)? _permissionRequest;
        private static readonly List<(View View, Action Tap)> _targets = new List<(View, Action)>();
        private static int _reportedCrashes;
        #endregion

        #region Constructor
        static Phone()
        {
            _uiThread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
            _uiThread.Start();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The apps on the phone besides the app itself, with the action and the data (URI or
        /// MIME type prefix) they handle.
        /// </summary>
        internal static readonly (string Package, string Activity, string Action, string Data)[] Apps =
        {
            ("com.android.camera", "com.android.camera.CaptureActivity", MediaStore.ActionImageCapture, null),
            ("com.android.gallery", "com.android.gallery.PickActivity", Intent.ActionPick, null),
            ("com.android.gallery", "com.android.gallery.PickActivity", Intent.ActionGetContent, null),
            ("com.android.browser", "com.android.browser.BrowserActivity", Intent.ActionView, "http"),
            ("com.android.vending", "com.android.vending.StoreActivity", Intent.ActionView, "market:"),
            ("com.android.pdfviewer", "com.android.pdfviewer.ViewActivity", Intent.ActionView, "application/pdf"),
            ("com.android.video", "com.android.video.PlayerActivity", Intent.ActionView, "video/"),
            ("com.android.dialer", "com.android.dialer.DialActivity", Intent.ActionDial, "tel:"),
            ("com.android.email", "com.android.email.ComposeActivity", Intent.ActionSend, "message/rfc822"),
            ("com.android.messaging", "com.android.messaging.ShareActivity", Intent.ActionSend, null),
            ("com.android.calendar", "com.android.calendar.EditEventActivity", Intent.ActionInsert, "content://com.android.calendar"),
            ("com.android.calendar", "com.android.calendar.EditEventActivity", Intent.ActionEdit, "content://com.android.calendar"),
            ("com.android.calendar", "com.android.calendar.EditEventActivity", Intent.ActionDelete, "content://com.android.calendar"),
            ("com.android.settings", "com.android.settings.AppDetailsActivity", "android.settings.APPLICATION_DETAILS_SETTINGS", "package:"),
            ("com.android.settings", "com.android.settings.LocationActivity", "android.settings.LOCATION_SOURCE_SETTINGS", null),
            ("com.android.printspooler", "com.android.printspooler.PrintActivity", Android.Print.PrintManager.ActionPrint, null)
        };

        internal static string PackageName => Application.Context?.GetType().Assembly.GetName().Name.ToLowerInvariant() ?? "app";

        internal static Resources Resources { get; } = new Resources();

        internal static PackageManager PackageManager { get; } = new PackageManager();

        internal static List<Dialog> Dialogs { get; } = new List<Dialog>();

        internal static List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers { get; } = new List<(BroadcastReceiver, IntentFilter)>();

        internal static List<ILocationListener> LocationListeners { get; } = new List<ILocationListener>();

        internal static List<string> Toasts { get; } = new List<string>();

        internal static Snackbar Snackbar { get; set; }

        internal static Locations.Location Location { get; private set; }

        internal static IEnumerable<string> DeclaredPermissions => _declared;

        internal static bool OnUiThread => Thread.CurrentThread == _uiThread;

        public static Activity Top => _stack.LastOrDefault();

        /// <summary>
        /// The outside app on top of the app, by the intent that opened it.
        /// </summary>
        public static Intent Outside => _outside?.Intent;

        /// <summary>
        /// Every intent the app sent to an outside app, oldest first.
        /// </summary>
        public static List<Intent> Intents { get; } = new List<Intent>();

        /// <summary>
        /// What went wrong on the UI thread: on a real phone each of these ends the app.
        /// </summary>
        public static List<Exception> Crashes { get; } = new List<Exception>();
        #endregion

        #region UI thread
        private static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Crash(e);
                }
                finally
                {
                    Done();
                }
            }
        }

        private static void Crash(Exception e)
        {
            lock (Crashes)
            {
                Crashes.Add(e);
            }
            Console.Error.WriteLine("[Phone] crash on the UI thread: " + e);
        }

        private static void Begin()
        {
            lock (_idleLock)
            {
                _pending++;
            }
        }

        private static void Done()
        {
            lock (_idleLock)
            {
                if (--_pending == 0)
                {
                    Monitor.PulseAll(_idleLock);
                }
            }
        }

        public static void Post(Action action)
        {
            Begin();
            _queue.Add(action);
        }

        public static void RunOnUiThread(Action action)
        {
            if (OnUiThread)
            {
                action();
            }
            else
            {
                Post(action);
            }
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it; its exception is thrown here.
        /// </summary>
        public static T Run<T>(Func<T> func)
        {
            if (OnUiThread)
            {
                return func();
            }
            var result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        public static void Run(Action action) => Run(() =>
        {
            action();
            return true;
        });

        /// <summary>
        /// Waits until the queue is empty and no async void method that started on the UI thread
        /// is still running. False when the time ran out first.
        /// </summary>
        public static bool WaitIdle(int timeoutMilliseconds = 30000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            lock (_idleLock)
            {
                while (_pending > 0)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_idleLock, left))
                    {
                        return _pending == 0;
                    }
                }
            }
            return true;
        }

        private sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Phone.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

            public override void OperationStarted() => Begin();

            public override void OperationCompleted() => Done();

            public override SynchronizationContext CreateCopy() => this;
        }
        #endregion

        #region Start and stop
        /// <summary>
        /// The permissions the app's manifest asks for. Normal ones are granted at once, the
        /// others when the user allows a request for them.
        /// </summary>
        public static void DeclarePermissions(params string[] permissions)
        {
            Run(() =>
            {
                _declared.UnionWith(permissions);
                _granted.UnionWith(permissions.Except(DangerousPermissions));
            });
        }

        /// <summary>
        /// Creates the app: runs the application's OnCreate and launches its main activity.
        /// </summary>
        public static void Start(Application application)
        {
            Run(application.OnCreate);
            // The first type marked MainLauncher is launched; with none, Start runs the
            // application's OnCreate and opens no screen.
            var launcher = application.GetType().Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher != null)
            {
                Launch(new Intent(application, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher));
            }
        }

        /// <summary>
        /// Starts an activity of the app as the launcher or another app would, in a new task.
        /// </summary>
        public static void Launch(Intent intent) => Run(() => StartActivity(Application.Context, intent.AddFlags(ActivityFlags.NewTask), -1));

        /// <summary>
        /// Ends every activity and forgets the phone's state, the declared permissions included.
        /// </summary>
        public static void Stop()
        {
            WaitIdle();
            Run(() =>
            {
                foreach (var activity in Enumerable.Reverse(_stack.ToList()))
                {
                    Hide(activity, true);
                }
                _stack.Clear();
                Dialogs.Clear();
                Receivers.Clear();
                LocationListeners.Clear();
                Toasts.Clear();
                Intents.Clear();
                _granted.Clear();
                _declared.Clear();
                _targets.Clear();
                _outside = null;
                _permissionRequest = null;
                Snackbar = null;
                Location = null;
            });
            WaitIdle();
            lock (Crashes)
            {
                Crashes.Clear();
                _reportedCrashes = 0;
            }
        }
        #endregion

        #region Activities
        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            var caller = from as Activity;
            var type = intent.Component?.Type ?? (intent.Component == null ? OwnActivityFor(intent) : null);
            if (type != null)
            {
                Post(() => Open(type, intent, requestCode >= 0 ? caller : null, requestCode));
            }
            else if (intent.Action == Intent.ActionChooser || AppsFor(intent).Any())
            {
                Post(() => OpenOutside(intent, requestCode >= 0 ? caller : null, requestCode));
            }
            else
            {
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
        }

        /// <summary>
        /// An activity of the app whose intent filter takes the intent's action and type.
        /// </summary>
        private static Type OwnActivityFor(Intent intent)
        {
            return Application.Context?.GetType().Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f =>
                f.Actions.Contains(intent.Action) && (f.DataMimeType == null || intent.Type?.StartsWith(f.DataMimeType.TrimEnd('*')) == true)));
        }

        internal static IEnumerable<(string Package, string Activity, string Action, string Data)> AppsFor(Intent intent)
        {
            if (intent.Component != null)
            {
                return Apps.Where(a => a.Package == intent.Component.PackageName && a.Activity == intent.Component.ClassName).Take(1);
            }
            // An app matches when its data entry is null or begins the intent's MIME type or data
            // URI: a View intent for an https link matches the browser's http entry. An intent
            // that no listed app takes makes StartActivity throw, unless it is a chooser.
            return Apps.Where(a => a.Action == intent.Action && (a.Data == null || intent.Type?.StartsWith(a.Data) == true || intent.Data?.ToString().StartsWith(a.Data) == true));
        }

        private static void Open(Type type, Intent intent, Activity caller, int requestCode)
        {
            // There is a single stack for the app, so NewTask alone changes nothing; with
            // ClearTask every activity on the stack is closed before the new one opens.
            if (intent.Flags.HasFlag(ActivityFlags.NewTask) && intent.Flags.HasFlag(ActivityFlags.ClearTask))
            {
                Close(_stack.ToList(), false);
            }
            else if (intent.Flags.HasFlag(ActivityFlags.ClearTop) && _stack.Any(a => a.GetType() == type))
            {
                Close(_stack.Skip(_stack.FindLastIndex(a => a.GetType() == type)).ToList(), false);
            }
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            var previous = Top;
            Pause(previous);
            _stack.Add(activity);
            Show(activity);
            if (previous != null)
            {
                Hide(previous, false);
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    Close(new List<Activity> { previous }, false);
                }
            }
        }

        internal static void Finish(Activity activity, bool withTask)
        {
            activity.IsFinishing = true;
            Post(() =>
            {
                var index = _stack.IndexOf(activity);
                if (index >= 0)
                {
                    Close(withTask ? _stack.Take(index + 1).ToList() : new List<Activity> { activity }, true);
                }
            });
        }

        /// <summary>
        /// Takes the activities off the stack and, when asked, resumes the one that is then on top.
        /// A result waits for its caller, which gets it right before it resumes.
        /// </summary>
        private static void Close(List<Activity> activities, bool showTop)
        {
            foreach (var activity in activities)
            {
                activity.IsFinishing = true;
                Pause(activity);
                _stack.Remove(activity);
                if (activity.Caller != null && _stack.Contains(activity.Caller))
                {
                    activity.Caller.PendingResults.Add(() => activity.Caller.DoActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData));
                }
            }
            // While an outside app or a permission request is up, the new top is left stopped;
            // CloseOutside or Answer resumes it later.
            if (showTop && Top != null && _outside == null && _permissionRequest == null)
            {
                Show(Top);
            }
            activities.ForEach(a => Hide(a, true));
        }

        private static void Show(Activity activity)
        {
            if (activity.State == LifeState.None)
            {
                activity.State = LifeState.Created;
                activity.DoCreate();
            }
            if (activity.State == LifeState.Created && !activity.IsFinishing)
            {
                if (activity.WasStopped)
                {
                    activity.DoRestart();
                }
                activity.State = LifeState.Started;
                activity.DoStart();
            }
            if (activity.State == LifeState.Started && !activity.IsFinishing)
            {
                foreach (var result in activity.PendingResults.ToList())
                {
                    activity.PendingResults.Remove(result);
                    result();
                }
                activity.State = LifeState.Resumed;
                activity.DoResume();
            }
        }

        private static void Pause(Activity activity)
        {
            if (activity?.State == LifeState.Resumed)
            {
                activity.State = LifeState.Started;
                activity.DoPause();
            }
        }

        private static void Hide(Activity activity, bool destroy)
        {
            Pause(activity);
            if (activity.State == LifeState.Started)
            {
                activity.State = LifeState.Created;
                activity.WasStopped = true;
                activity.DoStop();
            }
            if (destroy && activity.State == LifeState.Created)
            {
                activity.State = LifeState.Destroyed;
                Dialogs.RemoveAll(d => d.Context == activity);
                activity.DoDestroy();
            }
        }
        #endregion

        #region Outside apps
        private static void OpenOutside(Intent intent, Activity caller, int requestCode)
        {
            Intents.Add(intent);
            if (Top != null)
            {
                Hide(Top, false);
            }
            _outside = (intent, caller, requestCode);
        }

        private static void CloseOutside(Result result, Intent data)
        {
            var (_, caller, requestCode) = _outside.Value;
            _outside = null;
            if (caller != null && _stack.Contains(caller))
            {
                caller.PendingResults.Add(() => caller.DoActivityResult(requestCode, result, data));
            }
            if (Top != null)
            {
                Show(Top);
            }
        }

        /// <summary>
        /// Answers the open camera or gallery with a picture file: the camera writes it where the
        /// app asked, the gallery hands back its URI.
        /// </summary>
        public static void Pick(string file)
        {
            Run(() =>
            {
                var intent = _outside?.Intent ?? throw new InvalidOperationException("No camera or gallery is open.");
                var offered = new[] { intent.Action == Intent.ActionChooser ? intent.GetParcelableExtra(Intent.ExtraIntent) as Intent : intent }
                    .Concat(intent.GetParcelableArrayExtra(Intent.ExtraInitialIntents)?.OfType<Intent>() ?? Enumerable.Empty<Intent>()).ToList();
                var camera = offered.FirstOrDefault(i => i?.Action == MediaStore.ActionImageCapture);
                // When a chooser offers both gallery and camera, the gallery answer wins.
                if (offered.Any(i => i?.Action == Intent.ActionPick || i?.Action == Intent.ActionGetContent))
                {
                    // The gallery hands back a file URI for the picture, where a real gallery
                    // gives a content URI.
                    CloseOutside(Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(file))));
                }
                else if (camera != null)
                {
                    File.Copy(file, ((Android.Net.Uri)camera.GetParcelableExtra(MediaStore.ExtraOutput)).Path, true);
                    CloseOutside(Result.Ok, null);
                }
                else
                {
                    throw new InvalidOperationException("The open app takes no picture.");
                }
            });
        }
        #endregion

        #region Permissions
        internal static Permission CheckPermission(string permission) => _granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        /// <summary>
        /// Asks the user only for declared permissions that are not granted yet; the answer comes
        /// in OnRequestPermissionsResult.
        /// </summary>
        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Post(() =>
            {
                _permissionRequest = (activity, permissions, requestCode);
                if (permissions.All(p => _granted.Contains(p) || !_declared.Contains(p)))
                {
                    Answer(false);
                }
                else
                {
                    Pause(activity);
                }
            });
        }

        public static void Allow() => Run(() => Answer(true));

        public static void Deny() => Run(() => Answer(false));

        private static void Answer(bool allow)
        {
            var (activity, permissions, requestCode) = _permissionRequest ?? throw new InvalidOperationException("No permission is asked for.");
            _permissionRequest = null;
            if (allow)
            {
                _granted.UnionWith(permissions.Where(_declared.Contains));
            }
            activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(CheckPermission).ToArray());
            if (activity == Top && _outside == null)
            {
                Show(activity);
            }
        }
        #endregion

        #region Services
        internal static Java.IO.File Folder(string name)
        {
            // Files live under a folder in the host user's home, which Stop leaves in place, so
            // they survive from one run to the next.
            var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".vissengids", name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case Context.WindowService:
                    // Each call makes a new manager rather than returning one shared service; any
                    // other name gives null.
                    return new WindowManager();
                case Context.LocationService:
                    return new Locations.LocationManager();
                case Context.InputMethodService:
                    return new Views.InputMethods.InputMethodManager();
                case Context.PrintService:
                    return new Android.Print.PrintManager();
                default:
                    return null;
            }
        }

        internal static void SendBroadcast(Context context, Intent intent)
        {
            // Receivers match on the action alone; unlike Android's filter matching, the filter's
            // categories and data play no part.
            foreach (var (receiver, _) in Receivers.Where(r => r.Filter.Action == intent.Action).ToList())
            {
                Post(() => receiver.OnReceive(context, intent));
            }
        }

        /// <summary>
        /// The name of a resource id, from the nested class of the app's generated Resource class
        /// (Drawable, String ...).
        /// </summary>
        internal static string ResourceName(string kind, int id)
        {
            var holder = Application.Context?.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == kind && t.DeclaringType?.Name == "Resource");
            return holder?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;
        }

        /// <summary>
        /// A GPS fix, heard by every location listener.
        /// </summary>
        public static void SetLocation(double latitude, double longitude, float accuracy = 5)
        {
            Run(() =>
            {
                // Every registered listener hears the fix at once, whatever it registered with.
                Location = new Locations.Location(Locations.LocationManager.GpsProvider) { Latitude = latitude, Longitude = longitude, Accuracy = accuracy };
                foreach (var listener in LocationListeners.ToList())
                {
                    listener.OnLocationChanged(Location);
                }
            });
        }
        #endregion

        #region Screen
        /// <summary>
        /// The top screen as text: the activity, then what is on top of it (a permission request,
        /// an outside app, a dialog) or else its visible views. Each view that can be tapped gets
        /// a number for Tap and Type.
        /// </summary>
        public static string Describe()
        {
            return Run(() =>
            {
                var text = new StringBuilder();
                _targets.Clear();
                text.AppendLine(Top == null ? "(no screen: the app is closed)" : "screen: " + Top.GetType().Name);
                lock (Crashes)
                {
                    foreach (var crash in Crashes.Skip(_reportedCrashes))
                    {
                        text.AppendLine($"crash: {crash.GetType().Name}: {crash.Message}");
                    }
                    _reportedCrashes = Crashes.Count;
                }
                foreach (var toast in Toasts)
                {
                    text.AppendLine("toast: " + toast);
                }
                // A toast shows here only until the next Describe, not for its duration; a
                // snackbar that is not indefinite likewise goes after one report.
                Toasts.Clear();
                // A dialog whose context is not an activity shows over whichever activity is on
                // top.
                var dialog = Dialogs.LastOrDefault(d => d.Context == Top || !(d.Context is Activity));
                if (_permissionRequest != null)
                {
                    text.AppendLine("permission request: " + string.Join(", ", _permissionRequest.Value.Permissions.Select(p => p.Replace("android.permission.", ""))) + " (allow or deny)");
                }
                else if (_outside != null)
                {
                    var intent = _outside.Value.Intent;
                    var apps = intent.Action == Intent.ActionChooser
                        ? new[] { intent.GetParcelableExtra(Intent.ExtraIntent) as Intent }.Concat(intent.GetParcelableArrayExtra(Intent.ExtraInitialIntents)?.OfType<Intent>() ?? Enumerable.Empty<Intent>()).SelectMany(AppsFor)
                        : AppsFor(intent);
                    text.AppendLine($"outside app ({string.Join(", ", apps.Select(a => a.Package).Distinct())}): {intent}");
                }
                else if (dialog != null)
                {
                    text.AppendLine("dialog:");
                    Write(text, dialog.Window.DecorView, 1);
                }
                else if (Top != null)
                {
                    Write(text, Top.Window.DecorView, 0);
                    if (Snackbar != null)
                    {
                        text.AppendLine("snackbar:");
                        Write(text, Snackbar.View, 1);
                        if (Snackbar.Duration != Snackbar.LengthIndefinite)
                        {
                            Snackbar = null;
                        }
                    }
                }
                return text.ToString();
            });
        }

        private static void Write(StringBuilder text, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            var indent = new string(' ', 2 * depth);
            if (IsTarget(view))
            {
                var parts = new List<string>();
                var inner = new List<View>();
                Collect(view, parts, inner);
                _targets.Add((view, () => Tap(view)));
                text.AppendLine($"{indent}[{_targets.Count}] {string.Join(" | ", parts)}{(view.Enabled ? "" : " (disabled)")}");
                inner.ForEach(v => Write(text, v, depth + 1));
                return;
            }
            var label = Label(view);
            if (label != null)
            {
                text.AppendLine(indent + label);
            }
            if (view is WebView web && web.Html != null)
            {
                foreach (Match link in Regex.Matches(web.Html, "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                {
                    var url = WebUtility.HtmlDecode(link.Groups[1].Value);
                    _targets.Add((web, () => web.Follow(url)));
                    text.AppendLine($"{indent}[{_targets.Count}] link: {PlainText(link.Groups[2].Value)} -> {url}");
                }
            }
            if (view is ViewGroup group)
            {
                foreach (var child in group.Children.ToList())
                {
                    Write(text, child, depth);
                }
            }
        }

        /// <summary>
        /// Gathers the labels of a tappable view's plain descendants, and its tappable ones.
        /// </summary>
        private static void Collect(View view, List<string> parts, List<View> inner)
        {
            var label = Label(view);
            if (label != null)
            {
                parts.Add(label);
            }
            foreach (var child in (view as ViewGroup)?.Children.Where(c => c.Visibility == ViewStates.Visible).ToList() ?? new List<View>())
            {
                if (IsTarget(child))
                {
                    inner.Add(child);
                }
                else
                {
                    Collect(child, parts, inner);
                }
            }
        }

        private static bool IsTarget(View view) => view.IsClickTarget || view.TouchListener != null || view is EditText || view is CompoundButton;

        private static string Label(View view)
        {
            switch (view)
            {
                case EditText edit:
                    return $"edit \"{edit.Text}\"" + (string.IsNullOrEmpty(edit.Text) && !string.IsNullOrEmpty(edit.Hint) ? $" ({edit.Hint})" : "");
                case CompoundButton button:
                    return $"[{(button.Checked ? "x" : " ")}] {button.Text}".TrimEnd();
                case TextView textView:
                    return string.IsNullOrWhiteSpace(textView.Text) ? null : textView.Text.Trim();
                case ImageView image:
                    return image.Source == null ? null : "image " + image.Source;
                case WebView web:
                    return "web: " + (web.Html == null ? web.Url : PlainText(web.Html));
                default:
                    return null;
            }
        }

        private static string PlainText(string html)
        {
            var text = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]+>", " "));
            return Regex.Replace(text, "\\s+", " ").Trim();
        }

        private static void Tap(View view)
        {
            if (view.Enabled)
            {
                // Clicking is tried first and touch events are sent only when PerformClick returns
                // false, whereas on Android the touch listener sees the press first and can stop
                // the click; both events carry one pointer at 0,0.
                if (!view.PerformClick() && view.TouchListener != null)
                {
                    view.TouchListener.OnTouch(view, new MotionEvent(MotionEventActions.Down, new[] { 0f }, new[] { 0f }));
                    view.TouchListener.OnTouch(view, new MotionEvent(MotionEventActions.Up, new[] { 0f }, new[] { 0f }));
                }
            }
        }

        /// <summary>
        /// Taps the view numbered so by the last Describe.
        /// </summary>
        public static void Tap(int number) => Run(() => Target(number).Tap());

        /// <summary>
        /// Types text into the edit field numbered so by the last Describe, in place of its text.
        /// </summary>
        public static void Type(int number, string text)
        {
            Run(() =>
            {
                var edit = Target(number).View as EditText ?? throw new InvalidOperationException($"{number} is no edit field.");
                // The whole text is set in one step, not key by key as a keyboard would enter it.
                edit.Text = text;
            });
        }

        private static (View View, Action Tap) Target(int number)
        {
            if (number < 1 || number > _targets.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(number), $"There is no {number} on the screen.");
            }
            return _targets[number - 1];
        }

        /// <summary>
        /// The back key: it denies a permission request, leaves an outside app, goes to the open
        /// dialog (which closes if it can be cancelled) or else to the top activity.
        /// </summary>
        public static void Back()
        {
            Run(() =>
            {
                var dialog = Dialogs.LastOrDefault(d => d.Context == Top || !(d.Context is Activity));
                if (_permissionRequest != null)
                {
                    Answer(false);
                }
                else if (_outside != null)
                {
                    CloseOutside(Result.Canceled, null);
                }
                else if (dialog != null)
                {
                    // As on the phone, the release of back reaches OnBackPressed only when its
                    // press was tracked.
                    var down = new KeyEvent(KeyEventActions.Down, Keycode.Back);
                    dialog.OnKeyDown(Keycode.Back, down);
                    if (down.IsTracking)
                    {
                        dialog.OnBackPressed();
                    }
                }
                else
                {
                    Top?.OnBackPressed();
                }
            });
        }
        #endregion
    }
}
