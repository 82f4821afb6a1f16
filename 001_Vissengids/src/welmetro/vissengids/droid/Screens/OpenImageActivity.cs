using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Widget;
using Android.OS;

using welmetro.vissengids.droid.Helpers.ShareWithApp;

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
        }
    }
}
