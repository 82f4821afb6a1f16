/*
 * Drives the Android UI layer through a PhoneSession and checks the phone's resulting state. Each
 * test opens a session with `using`, runs UI work inside session.Do, and then reads Phone (Top,
 * Describe, Outside, Results) to assert on the outcome. The tests cover navigation, dialogs, media
 * picking, back requests, the slide menu, the time picker, the loader and core elements. Values
 * produced inside Do, such as navigation arguments or created views, are captured in locals so
 * they can be asserted on afterwards.
 */
using Xunit;
using Android;
using Android.App;
using Android.Device;
using Android.Provider;
using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Android.Base.UI.SlideMenu;
using Zaldenia.Android.Base.UI.Time;
using Zaldenia.Android.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Vissengids.Core.BL.Sections;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.CoreElements.SectionItems;
using Constants = Zaldenia.Android.Base.Constants;

namespace Vissengids.Tests.Android
{
    public class AndroidTests
    {
        /// <summary>
        /// Navigating from home to Detail must put a DetailActivity on top whose intent carries the
        /// navigation ID as a string extra. After that activity is finished, a ClearBackStack
        /// navigation must leave home on top instead.
        /// </summary>
        [Fact]
        public void NavigationStartsTheScreenOfTheViewTypeWithTheNavigationId()
        {
            using var session = new PhoneSession();
            var home = Assert.IsType<HomeActivity>(Phone.Top);

            NavigationEventArgs e = null;
            // The returned NavigationEventArgs is captured inside Do so its ID can be compared
            // afterwards; the comparison uses ToString because the extra is read back with
            // GetStringExtra.
            session.Do(() => e = session.Navigation.Navigate(null, TestScreen.Detail));
            var detail = Assert.IsType<DetailActivity>(Phone.Top);
            Assert.Equal(e.NavigationParameters.ID.ToString(), detail.Intent.GetStringExtra(Constants.NAVIGATIONGUID));

            // On a menu activity a back-stack-clearing navigation shows the fragment instead.
            session.Do(() => detail.Finish());
            session.Do(() => e = session.Navigation.Navigate(null, TestScreen.Detail, "other", NavigationSourceType.ClearBackStack));
            Assert.Same(home, Phone.Top);
            // The fragment shown on home must carry the same ID the navigation returned, and home
            // must record the view model's title as the navigated title.
            Assert.Equal(e.NavigationParameters.ID, Assert.IsType<DetailFragment>(home.CurrentFragment).NavigationGuid);
            Assert.Equal(e.NavigationParameters.BaseViewModel.Title, home.NavigatedTitle);
        }

        [Fact]
        public void DialogRequestShowsAnAlertWhoseButtonsRunTheirCommands()
        {
            using var session = new PhoneSession();
            var confirmed = 0;

            session.Do(() => DialogController.RaiseDialog("Title", "Delete it?", new ZaldeniaCommand(p => confirmed++) { Text = "Yes" }, new DialogCancelCommand { Text = "No" }));
            var screen = Phone.Describe();
            Assert.Contains("dialog:", screen);
            Assert.Contains("Delete it?", screen);

            // No is a DialogCancelCommand, so tapping it must close the dialog and leave confirmed
            // at 0.
            session.Tap("No");
            Assert.Equal(0, confirmed);
            Assert.DoesNotContain("dialog:", Phone.Describe());

            // An empty title with a single button must still give a dialog; tapping Ok runs its
            // command once, so confirmed goes from 0 to 1.
            session.Do(() => DialogController.RaiseDialog("", "Saved", new ZaldeniaCommand(p => confirmed++) { Text = "Ok" }));
            session.Tap("Ok");
            Assert.Equal(1, confirmed);
            Assert.DoesNotContain("dialog:", Phone.Describe());
        }

        [Fact]
        public void MediaPickGoesToTheCameraTheGalleryOrAChoiceAsItsFlagsSay()
        {
            using var session = new PhoneSession(Manifest.Permission.Camera, Manifest.Permission.WriteExternalStorage);
            var home = (HomeActivity)Phone.Top;
            // Both permissions are requested and then granted with Phone.Allow, so every pick
            // below runs with camera and storage access already given.
            session.Do(() => home.RequestPermissions(new[] { Manifest.Permission.Camera, Manifest.Permission.WriteExternalStorage }, 1));
            Phone.Allow();
            var photo = Path.Combine(session.Home, "fish.jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 1, 2, 3 });
            void Pick(MediaPickType types) => session.Do(() => InteractionController.PickMedia(null, "", "Pick a photo", null, types, p => { }));

            Pick(MediaPickType.Camera);
            Assert.Equal(MediaStore.ActionImageCapture, Phone.Outside.Action);
            Phone.Pick(photo);
            Assert.True(Phone.WaitIdle());
            // A camera pick must come back to home with request code 101 and Result.Ok, and the
            // bytes written to the picked file must appear at ImageUtils.Photo.Path.
            Assert.Equal((101, Result.Ok), (home.Results[^1].Code, home.Results[^1].Result));
            Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(ImageUtils.Photo.Path));

            Pick(MediaPickType.Library);
            Assert.Equal(Intent.ActionGetContent, ((Intent)Phone.Outside.GetParcelableExtra(Intent.ExtraIntent)).Action);
            Phone.Pick(photo);
            Assert.True(Phone.WaitIdle());
            // A library pick goes through an intent wrapped in ExtraIntent and must come back with
            // request code 100 and the picked file's path in the result data.
            Assert.Equal((100, photo), (home.Results[^1].Code, home.Results[^1].Data.Data.Path));

            // With both flags set, nothing is started outside until the entry whose text is
            // T_Library is tapped, and that tap must start a chooser.
            Pick(MediaPickType.Camera | MediaPickType.Library);
            Assert.Null(Phone.Outside);
            session.Tap(new MediaInteractionRequestEventArgs().T_Library);
            Assert.Equal(Intent.ActionChooser, Phone.Outside.Action);
        }

        [Fact]
        public void BackRequestClosesOrReturnsAsItsTypeSays()
        {
            using var session = new PhoneSession();
            var home = (HomeActivity)Phone.Top;

            session.Do(() => session.Navigation.Navigate(null, TestScreen.Detail));
            Assert.IsType<DetailActivity>(Phone.Top);
            // A PopupClose back request from Detail must return to the same home activity.
            session.Do(() => session.Navigation.GoBack(BackRequestType.PopupClose));
            Assert.Same(home, Phone.Top);

            // The three calls run in one Do, and home.Calls must list them in order: GoBack with a
            // screen type gives Close(10), and BackToMain and System each give
            // OnBackPressed(True).
            session.Do(() =>
            {
                session.Navigation.GoBack(TestScreen.Home);
                session.Navigation.GoBack(BackRequestType.BackToMain);
                session.Navigation.GoBack(BackRequestType.System);
            });
            Assert.Equal(new[] { "Close(10)", "OnBackPressed(True)", "OnBackPressed(True)" }, home.Calls);

            // A Default back request on the only activity left must finish it, so nothing is on
            // top afterwards.
            session.Do(() => session.Navigation.GoBack(BackRequestType.Default));
            Assert.Null(Phone.Top);
        }

        [Fact]
        public void SlideMenuShowsOneMenuAndAToggleInsideTheSlideKeepsIt()
        {
            using var session = new PhoneSession();
            SlideMenuView menu = null;
            var left = new LinearLayout(Phone.Top);
            session.Do(() =>
            {
                menu = new SlideMenuView(Phone.Top);
                menu.SetContent(new LinearLayout(Phone.Top), left, new LinearLayout(Phone.Top));
                menu.ToggleRightMenu();
            });
            // The right menu is already out, so toggling the left one must leave only the left
            // menu out.
            session.Do(() => menu.ToggleLeftMenu());
            Assert.Equal((true, false), (menu.LeftMenuOut, menu.RightMenuOut));

            // Closed and opened again before the slide ends.
            session.Do(() => { menu.ToggleLeftMenu(); menu.ToggleLeftMenu(); });
            // The second toggle must win, so the left panel is still visible when both toggles
            // finish.
            Assert.Equal(ViewStates.Visible, left.Visibility);
        }

        [Fact]
        public void TimePickerHoldsToTheMinimumOnlyOnItsDay()
        {
            using var session = new PhoneSession();
            var tomorrow = DateTime.Today.AddDays(1).AddHours(10);
            TimeView picker = null;
            session.Do(() =>
            {
                picker = new TimeView(Phone.Top);
                // The minimum is 14:00 today, while the selected time is 10:00 tomorrow. Because
                // the minimum holds only on its own day, 10:00 must stay as selected rather than
                // being raised to 14:00.
                picker.SetMinTime(DateTime.Today.AddHours(14));
                picker.SelectTime(tomorrow);
            });
            Assert.Equal(tomorrow, picker.SelectedTime);
        }

        [Fact]
        public void LoaderComesFromItsOwnClassAndBackCancelsACancelableOverlay()
        {
            using var session = new PhoneSession();
            session.Do(() => session.Navigation.Navigate(null, TestScreen.Detail));
            CoreLoaderDialog loader = null;
            session.Do(() => loader = BaseApplication.GetLoader());
            Assert.NotNull(loader);

            // The loader is made cancelable before it is shown, so Phone.Back must dismiss it once
            // the phone is idle.
            session.Do(() => { loader.IsCancelable = true; loader.Show(); });
            Phone.Back();
            Assert.True(Phone.WaitIdle());
            Assert.False(loader.IsShowing);
        }

        [Fact]
        public void CoreElementsTakeATapOnAnUnsetItemAndCheckACommandWithItsParameter()
        {
            using var session = new PhoneSession();
            var ran = new List<object>();
            session.Do(() =>
            {
                var button = new AppButton(Phone.Top);
                // The command can run only for a non-null parameter, so the click succeeds only if
                // SetCommand passes "baars" through to both the check and the action.
                button.SetCommand(new ZaldeniaCommand(p => p != null, p => ran.Add(p)), "baars");
                button.PerformClick();

                foreach (var (type, view) in new (SectionItemType, View)[] { (SectionItemType.Checkbox, new CoreCheckBox(Phone.Top)), (SectionItemType.Radio, new CoreRadioButton(Phone.Top)) })
                {
                    var group = new LinearLayout(Phone.Top);
                    group.AddView(view);
                    // item.Value is never set before the click, so for both the checkbox and the
                    // radio button the click alone must turn it true.
                    var item = new SectionItem { Type = type };
                    new CoreSectionItem(group, item);
                    view.PerformClick();
                    Assert.Equal(true, item.Value);
                }
            });
            // ran must hold exactly one entry, which shows the button's command ran once with its
            // parameter.
            Assert.Equal(new object[] { "baars" }, ran);
        }
    }
}
