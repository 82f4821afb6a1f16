/*
 * Shows a terms screen with a web view holding the terms text between a navigation bar and three
 * stacked controls: a privacy button, an acceptance checkbox and a continue button. CreateUI
 * builds the views and DataLoaded fills them from AcceptTermsViewModel, so DataLoaded needs
 * CreateUI's fields to exist. Button taps go through view-model commands. After each toggle the
 * checkbox state is copied back from the view model.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Observations;

namespace welmetro.vissengids.droid.Screens.Common
{
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    [ViewType(ViewType.AcceptTerms)]
    public class AcceptTermsActivity : BaseActivity<AcceptTermsViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;
        private Android.Webkit.WebView _html;
        private AppButton _read;
        private AppCheckbox _check;
        private AppButton _next;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -1),
                Orientation = Orientation.Vertical
            };

            _topBar = new AppNavigationBar(this);
            _topBar.SetBackNavigation(OnBackPressed);

            // Height 0 with weight 1 makes the web view take all the vertical space left over by
            // the bar and the three controls below it.
            _html = new Android.Webkit.WebView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, 0, 1f)
            };

            _read = new AppButton(this, ButtonType.Cancel);

            _check = new AppCheckbox(this);
            // Removing the handler before adding it keeps it attached at most once.
            _check.CheckedChange -= OnCheckedChanged;
            _check.CheckedChange += OnCheckedChanged;

            _next = new AppButton(this);

            _view.AddView(_topBar);
            _view.AddView(_html);
            _view.AddView(_read);
            _view.AddView(_check);
            _view.AddView(_next);

            SetStatusBarColor(Colors.StatusBar);
            SetContentView(_view);
        }

        /// <summary>
        /// Runs the toggle command, then overwrites the checkbox with ViewModel.TermsAccepted, so
        /// the view model decides what is shown. For example, if the command is null or leaves
        /// TermsAccepted unchanged, the box snaps back to the view model's value instead of keeping
        /// the user's tap.
        /// </summary>
        private void OnCheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.C_ToggleTermsAccepted?.Execute();
            _check.Checked = ViewModel.TermsAccepted;
        }

        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel.Title;
            _html.LoadHtml(ViewModel.DisplayHtml);
            _read.SetCommand(ViewModel.C_ReadPrivacy, null);
            _check.Text = ViewModel.C_ToggleTermsAccepted.Text;
            _check.Checked = ViewModel.TermsAccepted;
            _next.SetCommand(ViewModel.C_Continue, null);
        }
    }
}
