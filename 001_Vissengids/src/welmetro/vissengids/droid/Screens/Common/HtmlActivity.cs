/*
 * Portrait screen that shows the view model's HTML below a navigation bar whose back button calls
 * OnBackPressed. CreateUI builds the layout, and DataLoaded then fills in the title and HTML.
 * DataLoaded uses fields that CreateUI sets, so it must run after it. The WebView sits at
 * wrap-content height inside a ScrollView.
 */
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

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            // In these LayoutParams, -1 is MatchParent and -2 is WrapContent.
            _view = new LinearLayout(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, -1), Orientation = Orientation.Vertical };

            _topBar = new AppNavigationBar(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, -2) };
            _topBar.SetBackNavigation(OnBackPressed);
            // Height 0 with weight 1 lets the scroll view take all the height the bar leaves free.
            var scroll = new ScrollView(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, 0, 1) };
            _html = new WebView(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, -2) };
            scroll.AddView(_html);

            _view.AddView(_topBar);
            _view.AddView(scroll);

            SetStatusBarColor(Colors.StatusBar);
            SetContentView(_view);
        }

        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel.Title;
            // Title and HTML come from the view model only once data has loaded.
            _html.LoadHtml(ViewModel.Html);
        }
    }
}
