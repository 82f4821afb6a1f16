/*
 * Shows the terms as HTML and requires the user to accept them before continuing. The checkbox
 * starts from the current account's AcceptedTerms, and each toggle re-evaluates the Continue
 * command. Continue stores acceptance on the account and saves it, then goes back. When a
 * CameraHelper was passed as the parameter, it then runs that helper's file observation command.
 */
using System.Threading.Tasks;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.Commands;
using Vissengids.Core.Common;
using Vissengids.Core.Controllers;

namespace Vissengids.Core.ViewModels.Observations
{
    [ViewType(ViewType.AcceptTerms)]
    public class AcceptTermsViewModel : AppViewModel
    {
        private CameraHelper CameraHelper { get; set; }

        private bool _termsAccepted;

        public bool TermsAccepted
        {
            get => _termsAccepted;
            set
            {
                _termsAccepted = value;
                NotifyPropertyChanged("TermsAccepted");
                // This re-evaluates Continue whenever acceptance changes. The null check skips it
                // while the command has not been created.
                C_Continue?.CanExecute(null);
            }
        }

        /// <summary>
        /// Rebuilt on every read from DetailTemplate.html and the translated body text.
        /// </summary>
        public string DisplayHtml => Utils.GenerateHtml("DetailTemplate.html", null, T_Html_Body);

        protected override void SetParameter(object parameter)
        {
            base.SetParameter(parameter);

            // A parameter that is not a CameraHelper is ignored, but acceptance is still read from
            // the account below.
            if (parameter is CameraHelper v) {
                CameraHelper = v;
            }

            TermsAccepted = AccountController.Instance.CurrentAccount.AcceptedTerms;
        }

        public ZaldeniaCommand C_ReadPrivacy { get; private set; }
        public ZaldeniaCommand C_ToggleTermsAccepted { get; private set; }
        public ZaldeniaCommand C_Continue { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_ReadPrivacy = new Command(DoReadPrivacy) {
                Text = T_ReadPrivacy,
            };
            C_ToggleTermsAccepted = new Command(DoToggleTermsAccepted) {
                Text = T_AcceptTerms,
            };
            C_Continue = new Command(DoContinue, CanDoContinue) {
                Text = T_Continue,
            };
        }

        private void DoReadPrivacy(object obj) =>
            Navigate(ViewType.Html, HtmlPages.Privacy, NavigationSourceType.Popup);

        private void DoToggleTermsAccepted(object obj) => TermsAccepted = !TermsAccepted;

        /// <summary>
        /// Continue is enabled only while the terms are ticked.
        /// </summary>
        private bool CanDoContinue(object arg) => TermsAccepted;

        private async void DoContinue(object obj)
        {
            AccountController.Instance.CurrentAccount.AcceptedTerms = true;
            AccountController.Instance.CurrentAccount.Save();

            // Going back comes before the 100 ms delay, so the back navigation gets a moment
            // before the helper's command runs. Without a helper, the method ends after going
            // back.
            GoBack();

            if (CameraHelper == null) {
                return;
            }

            await Task.Delay(100);

            CameraHelper.C_TryOpenFileObservation?.Execute();
        }

        public string T_ReadPrivacy { get; private set; }

        public string T_AcceptTerms { get; private set; }

        public string T_Html_Body { get; private set; }

        public string T_Continue { get; private set; }
    }
}
