/*
 * Shows one fish picture in a zoomable view beneath a navigation bar, with the title and image URL
 * taken from FishPictureViewModel in DataLoaded. Rotation is handled in place: landscape hides the
 * bar so the picture gets the whole screen, and portrait brings it back.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Android.Base.Base;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Fishes;

namespace welmetro.vissengids.droid.Screens.Fish
{
    [Activity(Theme = "@style/MyTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.ScreenLayout | ConfigChanges.Navigation | ConfigChanges.KeyboardHidden)]
    [ViewType(ViewType.FishPicture)]
    public class PhotoActivity : BaseActivity<FishPictureViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;
        private AppZoomView _zoomView;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new LinearLayout(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, -1), Orientation = Android.Widget.Orientation.Vertical };

            _topBar = new AppNavigationBar(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, -2) };
            _topBar.SetBackNavigation(OnBackPressed);
            _zoomView = new AppZoomView(this);

            _view.AddView(_topBar);
            _view.AddView(_zoomView);

            SetStatusBarColor(Colors.StatusBar);
            SetContentView(_view);
        }

        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel?.Title;

            // A null, empty or whitespace URL skips loading and leaves the zoom view without an
            // image.
            if (!string.IsNullOrWhiteSpace(ViewModel?.ImgUrl))
            {
                _zoomView.SetImage(ViewModel.ImgUrl);
            }
        }

        /// <summary>
        /// Orientation is listed in ConfigurationChanges, so rotation arrives here instead of
        /// recreating the activity and reloading the picture.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            if (newConfig != null)
            {
                // Any orientation other than landscape, including an undefined one, shows the bar.
                _topBar.Visibility = newConfig.Orientation == Android.Content.Res.Orientation.Landscape ? ViewStates.Gone : ViewStates.Visible;
            }

        }
    }
}
