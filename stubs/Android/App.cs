/*
 * Stand-in for Android.App (application, activities, dialogs, manifest attributes) and the support
 * library's activity, fragment and dialog classes. The phone in Phone.cs runs the lifecycles:
 * activities and fragments here only hold their state and call back into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Device;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    internal enum LifeState
    {
        None,
        Destroyed,
        Created,
        Started,
        Resumed
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataMimeType { get; set; }
    }

    public class Application : ContextWrapper
    {
        public Application()
        {
            Context = this;
        }

        public Application(IntPtr handle, JniHandleOwnership transfer) : this()
        {
        }

        public static Context Context { get; private set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : ContextWrapper
    {
        public Activity()
        {
            Window = new Window(this);
        }

        public Intent Intent { get; set; }

        public Window Window { get; }

        public bool IsFinishing { get; internal set; }

        internal LifeState State { get; set; }

        internal bool WasStopped { get; set; }

        internal Activity Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        internal List<Action> PendingResults { get; } = new List<Action>();

        public virtual void SetContentView(View view) => Window.SetContentView(view);

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Phone.StartActivity(this, intent, requestCode);

        public virtual void Finish() => Phone.Finish(this, false);

        public virtual void FinishAffinity() => Phone.Finish(this, true);

        public void RunOnUiThread(Action action) => Phone.RunOnUiThread(action);

        public void RequestPermissions(string[] permissions, int requestCode) => Phone.RequestPermissions(this, permissions, requestCode);

        public virtual void OnBackPressed() => Finish();

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// Passes null as savedInstanceState on every create, so unlike Android a recreated
        /// activity never receives its saved Bundle.
        /// </summary>
        internal void DoCreate() => OnCreate(null);

        internal void DoStart() => OnStart();

        internal void DoRestart() => OnRestart();

        internal void DoResume() => OnResume();

        internal void DoPause() => OnPause();

        internal void DoStop() => OnStop();

        internal void DoDestroy() => OnDestroy();

        internal void DoActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
            Window = new Window(context);
        }

        public Context Context { get; }

        public Window Window { get; }

        public bool IsShowing => Phone.Dialogs.Contains(this);

        internal bool Cancelable { get; private set; } = true;

        /// <summary>
        /// Always returns true and records nothing, whereas Android returns false for a feature it
        /// does not support.
        /// </summary>
        public bool RequestWindowFeature(int featureId) => true;

        public virtual void SetContentView(View view) => Window.SetContentView(view);

        public virtual void SetCancelable(bool flag) => Cancelable = flag;

        /// <summary>
        /// The flag is ignored here because no touch outside a dialog is modelled, while Android
        /// cancels the dialog on such a touch when the flag is true.
        /// </summary>
        public virtual void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public void SetTitle(string title) => SetTitle(title == null ? null : new Java.Lang.String(title));

        /// <summary>
        /// The title is dropped; this stub keeps no dialog title, unlike Android, which shows it.
        /// </summary>
        public virtual void SetTitle(Java.Lang.ICharSequence title)
        {
        }

        public virtual void Show()
        {
            if (!IsShowing)
            {
                Phone.Dialogs.Add(this);
            }
        }

        public virtual void Dismiss()
        {
            Phone.Dialogs.Remove(this);
        }

        public virtual void Cancel() => Dismiss();

        public virtual void OnBackPressed()
        {
            if (Cancelable)
            {
                Cancel();
            }
        }

        /// <summary>
        /// Tracks back, so that its release goes to OnBackPressed.
        /// </summary>
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                e.StartTracking();
                return true;
            }
            return false;
        }
    }
}

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _fragmentManager;

        public FragmentManager SupportFragmentManager => _fragmentManager ?? (_fragmentManager = new FragmentManager(this));
    }

    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public Android.Views.View View { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }

    /// <summary>
    /// Holds one fragment per container view and runs its lifecycle on the UI thread.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;
        private readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

        internal FragmentManager(FragmentActivity activity)
        {
            _activity = activity;
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal void Replace(int containerViewId, Fragment fragment)
        {
            var container = _activity.FindViewById<ViewGroup>(containerViewId) ?? throw new ArgumentException($"No view found for id 0x{containerViewId:x}");
            if (_fragments.TryGetValue(containerViewId, out var old))
            {
                old.OnPause();
                old.OnStop();
                old.OnDestroyView();
                container.RemoveView(old.View);
                old.OnDestroy();
                old.Activity = null;
            }
            _fragments[containerViewId] = fragment;
            fragment.Activity = _activity;
            // No OnAttach or OnActivityCreated step runs here, unlike Android's fragment
            // lifecycle.
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(LayoutInflater.From(_activity), container, null);
            if (fragment.View != null)
            {
                container.AddView(fragment.View);
                fragment.OnViewCreated(fragment.View, null);
            }
            // The fragment is started and resumed whatever state the activity is in, whereas
            // Android brings a fragment only up to its host activity's current state.
            fragment.OnStart();
            fragment.OnResume();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<Action> _steps = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _steps.Add(() => _manager.Replace(containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            Phone.Post(() => _steps.ForEach(step => step()));
            // Returns 0, while Android returns a negative number for a transaction that was not
            // added to the back stack.
            return 0;
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
    }

    public class AppCompatDialog : Android.App.Dialog
    {
        public AppCompatDialog(Context context) : base(context)
        {
        }
    }

    public class AlertDialog : AppCompatDialog
    {
        protected AlertDialog(Context context) : base(context)
        {
        }

        public void SetMessage(string message) => SetMessage(message == null ? null : new Java.Lang.String(message));

        /// <summary>
        /// The message, like the title below, is discarded in this stub, so an alert shows neither,
        /// unlike Android.
        /// </summary>
        public virtual void SetMessage(Java.Lang.ICharSequence message)
        {
        }

        public override void SetTitle(Java.Lang.ICharSequence title)
        {
        }

        public void SetView(View view) => SetContentView(view);
    }
}
