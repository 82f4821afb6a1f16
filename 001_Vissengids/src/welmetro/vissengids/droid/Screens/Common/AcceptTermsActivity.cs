using Android.App;
using Android.Content.PM;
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
