using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Common;

namespace welmetro.vissengids.droid.Screens.Common
{
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges =
            ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    [ViewType(ViewType.Html)]
    public class HtmlActivity : BaseActivity<HtmlViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;
        private WebView _html;

        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel.Title;
            _html.LoadHtml(ViewModel.Html);
        }
    }
}
