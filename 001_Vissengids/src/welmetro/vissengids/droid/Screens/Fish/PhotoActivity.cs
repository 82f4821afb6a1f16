using Android.App;
using Android.Content.PM;
using Android.Content.Res;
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

        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel?.Title;

            if (!string.IsNullOrWhiteSpace(ViewModel?.ImgUrl))
            {
                _zoomView.SetImage(ViewModel.ImgUrl);
            }
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            if (newConfig != null)
            {
                _topBar.Visibility = newConfig.Orientation == Android.Content.Res.Orientation.Landscape ? ViewStates.Gone : ViewStates.Visible;
            }

        }
    }
}
