/*
 * Receives an image shared from another app, passes its stream URI to ShareHelper.HandleImageUri,
 * and forwards the resulting path and optional location to SplashActivity before closing.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Widget;
using Android.OS;
using Newtonsoft.Json;

using welmetro.vissengids.droid.Helpers.ShareWithApp;
using welmetro.vissengids.droid.Screens.Common;

namespace welmetro.vissengids.droid.Screens
{
    // opens image through share intent

    [Activity(Label = "@string/app_name", Theme = "@style/MyTheme")]
    [IntentFilter(new[] { Intent.ActionSend }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataMimeType = "image/*")]
    public class OpenImageActivity : AppCompatActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The extra is cast with "as", so a missing or non-Uri stream reaches HandleImageUri
            // as null. Because OnCreate is async void, everything below runs only after that call
            // completes.
            var data = await ShareHelper.HandleImageUri(this, Intent.GetParcelableExtra(Intent.ExtraStream) as Android.Net.Uri);

            var intent = new Intent(this, typeof(SplashActivity));
            intent.PutExtra(Vissengids.Core.Constants.ImagePath, data.Path);
            if (data.Location != null)
            {
                // The location travels as a JSON string extra. The extra is left out entirely when
                // no location came back.
                intent.PutExtra(Vissengids.Core.Constants.ImageLocation, JsonConvert.SerializeObject(new LocationHelper { Lat = data.Location.Lat, Lon = data.Location.Lon }));
            }

            StartActivity(intent);
            // Finishing removes this activity from the back stack, so pressing back from the
            // splash screen does not return here.
            Finish();
        }
    }
}
