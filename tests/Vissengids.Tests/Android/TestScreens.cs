/*
 * Holds the Android-side fixtures: view models, activities and a fragment tagged with the same
 * TestScreen values, an alert dialog built from plain views, and a session that runs a test
 * application on the phone. PhoneSession takes a FrameworkState snapshot of the framework's static
 * delegate fields before anything starts. It then points HOME at a new temporary folder and starts
 * the application. On Dispose it stops the phone, writes the saved fields back, restores HOME and
 * deletes the folder. Do and Tap drive the UI thread and fail the test if the phone does not reach
 * idle afterwards.
 */
using Xunit;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Device;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Attributes;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;

namespace Vissengids.Tests.Android
{
    /// <summary>
    /// Each value is put as the ViewType on a view model and on the activity or fragment for the
    /// same screen, for example Detail on DetailViewModel, DetailActivity and DetailFragment.
    /// </summary>
    public enum TestScreen { Home = 10, Detail = 11 }

    [ViewType(TestScreen.Home)]
    public class HomeViewModel : ViewModel
    {
        /// <summary>
        /// The empty async body completes at once, so loading these view models never waits.
        /// </summary>
        protected override async Task Load() { }
    }

    [ViewType(TestScreen.Detail)]
    public class DetailViewModel : ViewModel
    {
        protected override async Task Load() { }
    }

    public class TestApplication : BaseApplication
    {
        /// <summary>
        /// A zero handle with DoNotTransfer hands the base class no existing Java object to wrap or
        /// take ownership of.
        /// </summary>
        public TestApplication() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
        protected override string AppCenterKey => "test";
        /// <summary>
        /// Navigation events that reach the application are ignored here.
        /// </summary>
        public override void OnNavigation(object sender, NavigationEventArgs e) { }
    }

    /// <summary>
    /// Plays the screen base class: it registers as the current activity, shows alerts and keeps
    /// what it was asked.
    /// </summary>
    public abstract class TestActivity : AppCompatActivity, IBaseActivity
    {
        /// <summary>
        /// Records close and back requests as text, for example Close(11) for the Detail view type
        /// or OnBackPressed(True), since a bool prints as True or False.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();
        /// <summary>
        /// Every result delivered to OnActivityResult is added in arrival order, with the data
        /// intent kept as given, which may be null.
        /// </summary>
        public List<(int Code, Result Result, Intent Data)> Results { get; } = new List<(int, Result, Intent)>();

        /// <summary>
        /// Each screen's content is an empty LinearLayout.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState) => SetContentView(new LinearLayout(this));
        /// <summary>
        /// The screen last resumed becomes BaseApplication's current activity;
        /// FrameworkState.Restore sets it back to null.
        /// </summary>
        protected override void OnResume() => BaseApplication.CurrentActivity = this;
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) => Results.Add((requestCode, resultCode, data));

        /// <summary>
        /// Only this overload finishes the activity; the overloads that take a view type just
        /// record the request in Calls.
        /// </summary>
        public void Close() => Finish();
        public void Close(int viewType) => Calls.Add($"Close({viewType})");
        public void Close(object viewType) => Calls.Add($"Close({viewType})");
        public void OnBackPressed(bool isRootState) => Calls.Add($"OnBackPressed({isRootState})");
        /// <summary>
        /// The alert comes from BaseApplication.GetAlert, is filled from the request with SetData,
        /// and only then shown.
        /// </summary>
        public void ShowAlert(DialogRequestEventArgs args)
        {
            var alert = BaseApplication.GetAlert();
            alert.SetData(args);
            alert.Show();
        }
        /// <summary>
        /// Permission requests and loader changes are dropped: nothing is answered or shown.
        /// </summary>
        public void RequestPermissions(RequestPermissionEventArgs args) { }
        public void ShowLoader(OnIsLoadingChangedEventArgs e) { }
        public void DismissLoader() { }
    }

    [Activity(MainLauncher = true)]
    [ViewType(TestScreen.Home)]
    public class HomeActivity : TestActivity, IMenuActivity
    {
        public IBaseFragment CurrentFragment { get; set; }
        public string NavigatedTitle { get; private set; }
        /// <summary>
        /// Only the title is kept; the fragment argument is not stored, so CurrentFragment changes
        /// only when something sets it directly.
        /// </summary>
        public void OnNavigation(IBaseFragment fragment, string title) => NavigatedTitle = title;
    }

    /// <summary>
    /// Shares the Detail view type with DetailViewModel and names TestAlert as its dialog type.
    /// </summary>
    [ViewType(TestScreen.Detail)]
    [DialogType(typeof(TestAlert))]
    public class DetailActivity : TestActivity { }

    [ViewType(TestScreen.Detail)]
    public class DetailFragment : Fragment, IBaseFragment
    {
        public Guid NavigationGuid { get; set; }
    }

    [Default]
    public class TestAlert : CoreAlertDialog
    {
        /// <summary>
        /// Created in ConfigureView, so ConfigureList needs ConfigureView to have run first or
        /// _list is null.
        /// </summary>
        private LinearLayout _list;

        public TestAlert(Context context) : base(context) { }

        /// <summary>
        /// Adds the message view, the command list, the negative button and the positive button to
        /// the given view in that order; the width and height arguments are not used.
        /// </summary>
        public override void ConfigureView(Context context, ViewGroup view, int dialogWidth, int dialogHeight)
        {
            MessageView = new TextView(context);
            _list = new LinearLayout(context);
            var negative = new Button(context);
            var positive = new Button(context);
            // The callbacks copy the text of the command they receive onto the matching button.
            SetCustomNegativeButton(negative, command => negative.Text = command.Text);
            SetCustomPositiveButton(positive, command => positive.Text = command.Text);
            foreach (var child in new View[] { MessageView, _list, negative, positive })
                view.AddView(child);
        }

        /// <summary>
        /// Adds one button per entry in ButtonCommands, in order; an empty list adds none.
        /// </summary>
        public override void ConfigureList(DialogRequestEventArgs args)
        {
            foreach (var command in args.ButtonCommands)
            {
                var button = new Button(Context) { Text = command.Text };
                // The command runs before Dismiss, so it runs while the dialog is still open.
                button.Click += (sender, e) => { command.Execute(); Dismiss(); };
                _list.AddView(button);
            }
        }
    }

    /// <summary>
    /// The framework's static handlers (and the GPS controller's) and its navigation controller,
    /// put back when the phone stops, so that an application started on the phone leaves none of
    /// its handlers behind.
    /// </summary>
    public sealed class FrameworkState
    {
        /// <summary>
        /// Every static delegate-typed field of these types is saved, public or not, because a
        /// field-like event keeps its handlers in a non-public field of the same name.
        /// </summary>
        private static readonly Type[] EventHolders = { typeof(BaseNavigationController), typeof(DialogController), typeof(InteractionController), typeof(LoadingStatusController), typeof(Zaldenia.Core.Common.Debug) };
        /// <summary>
        /// One entry per saved field: the field, the object it sits on (null for static fields) and
        /// its value when the state was taken.
        /// </summary>
        private readonly List<(FieldInfo Field, object Target, object Value)> _saved;
        /// <summary>
        /// The navigation controller that was Instance when the snapshot was taken.
        /// </summary>
        private readonly BaseNavigationController _navigation = BaseNavigationController.Instance;

        public FrameworkState()
        {
            // OnRequest is looked up as a non-public instance field on the current
            // GpsController.Instance, so it is saved together with that object as its target.
            var gps = typeof(GpsController).GetField(nameof(GpsController.OnRequest), BindingFlags.Instance | BindingFlags.NonPublic);
            // A saved value can be null when nothing had subscribed; restoring it then drops
            // handlers added later, such as those CoreApp.StartAsync adds to
            // BaseNavigationController.
            _saved = EventHolders.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)).Select(f => (f, (object)null, f.GetValue(null)))
                .Append((gps, GpsController.Instance, gps.GetValue(GpsController.Instance))).ToList();
        }

        public void Restore()
        {
            // The phone is stopped first, and the current activity set by OnResume is cleared
            // next, so the stopped app is no longer reachable through BaseApplication.
            Phone.Stop();
            BaseApplication.CurrentActivity = null;
            // Each delegate is written back to its field on its target; calling Restore again
            // writes the same values again.
            _saved.ForEach(s => s.Field.SetValue(s.Target, s.Value));
            // The app's navigation controller stays once made (the app makes it once); one a test made goes.
            BaseNavigationController.Instance = BaseNavigationController.Instance as Vissengids.Core.Controllers.NavigationController ?? _navigation;
        }
    }

    /// <summary>
    /// The test application on the phone, in a home folder of its own. Disposing ends it and
    /// restores the framework's static handlers and navigation controller.
    /// </summary>
    public sealed class PhoneSession : IDisposable
    {
        /// <summary>
        /// As a field initializer this runs before the constructor body, so the snapshot is taken
        /// before the navigation controller is made and the application starts.
        /// </summary>
        private readonly FrameworkState _state = new FrameworkState();
        /// <summary>
        /// HOME as it was before the session, possibly null; Dispose writes it back.
        /// </summary>
        private readonly string _home = System.Environment.GetEnvironmentVariable("HOME");

        public PhoneSession(params string[] permissions)
        {
            // Each session gets a new, uniquely named folder with the prefix phone, which then
            // serves as HOME.
            Home = Directory.CreateTempSubdirectory("phone").FullName;
            System.Environment.SetEnvironmentVariable("HOME", Home);
            // Made before the application starts; Restore later puts the captured controller back
            // in place of this one.
            Navigation = new DefaultNavigationController();
            // Permissions are declared before the application starts.
            Phone.DeclarePermissions(permissions);
            Phone.Start(new TestApplication());
            // Unlike Do and Tap, the constructor does not assert that idle was reached.
            Phone.WaitIdle();
        }

        public string Home { get; }
        public BaseNavigationController Navigation { get; }

        public void Dispose()
        {
            // Handlers and HOME are restored before the folder is deleted with everything in it.
            _state.Restore();
            System.Environment.SetEnvironmentVariable("HOME", _home);
            Directory.Delete(Home, true);
        }

        /// <summary>
        /// Runs the action on the UI thread and waits until the phone is idle.
        /// </summary>
        public void Do(Action action)
        {
            Phone.Run(action);
            // WaitIdle returning false fails the test here.
            Assert.True(Phone.WaitIdle());
        }

        /// <summary>
        /// Taps the first view whose line on the screen holds the text.
        /// </summary>
        public void Tap(string text)
        {
            // A line qualifies when it contains "] " and the text; First throws if none does.
            var line = Phone.Describe().Split('\n').First(l => l.Contains("] ") && l.Contains(text));
            // For a line such as "[7] button OK", IndexOf(']') is 2, so Substring(1, 1) gives "7"
            // as the view number to tap.
            Phone.Tap(int.Parse(line.Trim().Substring(1, line.Trim().IndexOf(']') - 1)));
            Assert.True(Phone.WaitIdle());
        }
    }
}
