/*
 * Shows the legislation details for one fish as up to four stacked sections: flora and fauna, red
 * list, fishery and no legislation. Each section is a header and an HTML block inside a scroll
 * view under the navigation bar. CreateUI builds all four hidden sections through Content, and
 * DataLoaded fills each from LegislationViewModel and shows it only when the matching flag of
 * CurrentItem is true. The screen is locked to portrait.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using Java.Lang;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Fishes;

namespace welmetro.vissengids.droid.Screens.Fish
{
    /// <summary>
    /// The ConfigurationChanges flags keep this instance alive when those settings change instead
    /// of recreating it.
    /// </summary>
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    [ViewType(ViewType.Legislation)]
    public class LegislationActivity : BaseActivity<LegislationViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;
        private Android.Support.V4.Widget.NestedScrollView _scroll;
        private Legislation _floraFauna, _redList, _fishery, _none;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new LinearLayout(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, -1), Orientation = Orientation.Vertical };

            _topBar = new AppNavigationBar(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, -2) };
            _topBar.SetBackNavigation(OnBackPressed);
            _scroll = new Android.Support.V4.Widget.NestedScrollView(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, 0, 1) };
            _scroll.AddView(Content());

            _view.AddView(_topBar);
            _view.AddView(_scroll);

            SetStatusBarColor(Colors.StatusBar);
            SetContentView(_view);
        }

        private LinearLayout Content()
        {
            // The inner layout wraps its height so the NestedScrollView can scroll it when the
            // visible sections are taller than the screen.
            var view = new LinearLayout(this) { LayoutParameters = new LinearLayout.LayoutParams(-1, -2), Orientation = Orientation.Vertical };

            _floraFauna = new Legislation(this);
            _redList = new Legislation(this);
            _fishery = new Legislation(this);
            _none = new Legislation(this);
            view.AddView(_floraFauna);
            view.AddView(_redList);
            view.AddView(_fishery);
            view.AddView(_none);

            return view;
        }

        protected override void DataLoaded()
        {
            // The title uses null-conditional access, but the following lines read
            // ViewModel.CurrentItem directly and need both to be non-null.
            _topBar.Title = ViewModel?.CurrentItem?.ListDisplayTitle;
            // Each flag picks its section. For example, a fish with only Legislation_RedList true
            // shows just the red-list section, and one with NoLegislation true shows the fourth.
            // On-screen order comes from Content, not from this call order.
            _floraFauna.SetInfo(ViewModel.CurrentItem.Legislation_Fauna, ViewModel.T_FloraAndFaunaTitle, ViewModel.FloraFaunaHtml);
            _redList.SetInfo(ViewModel.CurrentItem.Legislation_RedList, ViewModel.T_RedlistTitle, ViewModel.RedListHtml);
            _fishery.SetInfo(ViewModel.CurrentItem.Legislation_Visserij, ViewModel.T_FisheryTitle, ViewModel.FisheryHtml);
            _none.SetInfo(ViewModel.CurrentItem.NoLegislation, ViewModel.T_NoLegislationTitle, ViewModel.NoLegislationHtml);
        }

        #region Custom

        /// <summary>
        /// Header-plus-HTML section that starts Gone. SetInfo always sets the header and loads the
        /// HTML, then sets visibility both ways from show.
        /// </summary>
        private class Legislation : LinearLayout
        {
            private Context _context;
            private AppHeader _header;
            private WebView _html;

            public Legislation(Context context) : base(context)
            {
                Init(context);
            }

            private void Init(Context context)
            {
                _context = context;

                LayoutParameters = new LinearLayout.LayoutParams(-1, -2);
                Orientation = Orientation.Vertical;
                Visibility = ViewStates.Gone;

                _header = new AppHeader(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(-1, -2)
                };

                AddView(_header);

                _html = new WebView(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(-1, -2)
                };

                AddView(_html);
            }

            public void SetInfo(bool show, string header, string html)
            {
                _header.Text = header;
                _html.LoadHtml(html);
                Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        #endregion
    }
}
