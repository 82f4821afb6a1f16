/*
 * Launcher activity whose layout is an empty vertical LinearLayout. While CreateUI runs, it reads
 * a shared image path and an optional location from the launching Intent and passes them to
 * AppUrlController. The location extra is JSON parsed into LocationHelper; if parsing fails, the
 * error goes to crash tracking and the image is still forwarded without a location. The view model
 * comes from the base class, or from AppData for the current language when the base returns null.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.UI;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.Common;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using welmetro.vissengids.droid.Helpers.ShareWithApp;
using Vissengids.Core;
using Vissengids.Core.Controllers;
using Vissengids.Core.DAL;
using Vissengids.Core.ViewModels.Common;

namespace welmetro.vissengids.droid.Screens.Common
{
    [Activity(Theme = "@style/MyTheme.BrandedLaunch", ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = true,
            NoHistory = true, ConfigurationChanges =
            ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize,
            Label = "@string/app_name")]
    [ViewType(ViewType.Splash)]
    public class SplashActivity : BaseSplashActivity<SplashViewModel>
    {
        private LinearLayout _view;

        protected override void CreateUI(Bundle savedInstanceState)
        {
            _view = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -1),
                Orientation = Orientation.Vertical,
            };

            // It is called without awaiting, so SetContentView runs as soon as HandleSharedImage
            // reaches its first await or returns.
            HandleSharedImage();

            SetContentView(_view);
        }

        protected override void DataLoaded()
        {
        }

        private async void HandleSharedImage()
        {
            var fileName = Intent.GetStringExtra(Vissengids.Core.Constants.ImagePath);

            Location location = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(Intent.GetStringExtra(Vissengids.Core.Constants.ImageLocation)))
                {
                    var shareLocation = JsonConvert.DeserializeObject<LocationHelper>(Intent.GetStringExtra(Vissengids.Core.Constants.ImageLocation));

                    // Only latitude and longitude come from the extra; the other three Location
                    // arguments are zero.
                    location = new Location(shareLocation.Lat, shareLocation.Lon, 0, 0, 0);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            // The path is checked after the location parse, so a missing path drops the request
            // even when a location was sent.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            await AppUrlController.Instance.OnRequestReceived(fileName, location);
        }

        protected override SplashViewModel GetViewModel()
        {
            // It falls back to AppData only when the base class supplies no view model.
            return base.GetViewModel() ?? AppData.GetSplashViewModel(LanguageCode);
        }
    }
}
