/*
 * Shows one stored observation and offers actions on it. SetParameter first lets the base set
 * CurrentItem. It then decides from the top score whether the result counts as positive and picks
 * the title, subtitle and score text to match. CreateCommands builds the buttons, and some of them
 * read CurrentItem, so it must be set by then. Saving writes the item to the cache, returns to the
 * main view and then opens the observation list. Reporting sends a denial to the server and shows
 * a dialog either way. A new observation returns to the main view and then runs the camera
 * helper's file command.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.ViewModels.Contracts;
using System;
using System.Threading.Tasks;
using Vissengids.Core.BL;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.Commands;
using Vissengids.Core.SAL;

namespace Vissengids.Core.ViewModels.Observations
{
    /// <summary>
    /// View model for the details of a single observation
    /// </summary>
    [ViewType(ViewType.ObservationDetail)]
    public class DetailViewModel : DetailViewModel<Observation>
    {
        /// <summary>
        /// Gets a value indicating whether the observation went positively.
        /// </summary>
        public bool PositiveObservation { get; private set; }
        public string DisplayTitle { get; private set; }
        public string DisplaySubTitle { get; private set; }
        
        /// <summary>
        /// Gets the camera helper.
        /// </summary>
        /// <value>The camera helper.</value>
        public CameraHelper CameraHelper { get; }

        public DetailViewModel()
        {
            IsCacheable = false;
            CameraHelper = new CameraHelper(this);
        }

        protected override void SetParameter(object parameter)
        {
            base.SetParameter(parameter);

            // Score1 at or above the shared threshold makes the observation positive, and this
            // flag chooses each of the three texts below.
            PositiveObservation = CurrentItem.Score1 >= Constants.PositiveObservation;
            DisplayTitle = PositiveObservation ? CurrentItem.FishName : T_ObservationUncertain;
            DisplaySubTitle = PositiveObservation ? CurrentItem.FishLatinName : T_TryAgain;
            // T_Score is a format string that is replaced by its own formatted result. When
            // positive, a Score1 of 0.873 gives 87.3, shown as "87". Otherwise the literal text "<
            // 40" is inserted.
            T_Score = string.Format(T_Score, PositiveObservation ? (CurrentItem.Score1 * 100).ToString("N0") : string.Format("< {0:N0}", 40));
        }

        public ZaldeniaCommand C_About { get; private set; }
        public ZaldeniaCommand C_Save { get; private set; }
        public ZaldeniaCommand C_NewObservation { get; private set; }
        public ZaldeniaCommand C_ReportObservation { get; private set; }
        public ZaldeniaCommand C_GoBack { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_Save = new Command(DoSave)
            {
                Text = T_Save
            };

            // Opens the fish detail for CurrentItem.Fish, so CurrentItem must already be set when
            // the commands are created.
            C_About = new NavigateCommand(this, ViewType.FishDetail, CurrentItem.Fish)
            {
                Text = T_AboutFish
            };

            C_NewObservation = new Command(DoNewObservation)
            {
                Text = T_NewObservation
            };

            C_ReportObservation = new Command(DoReportObservation)
            {
                Text = T_ReportObservation
            };

            C_GoBack = new Command(p => GoBack(ViewType.Main));
        }

        private async void DoNewObservation(object obj)
        {
            // Goes back to the main view first, and the 300 ms wait separates that navigation from
            // the camera helper's command.
            C_GoBack?.Execute();
            await Task.Delay(300);
            CameraHelper.C_TryOpenFileObservation?.Execute();
        }

        private async void DoReportObservation(object obj)
        {
            IsLoading = true;

            try
            {
                // On success the dialog offers a close button that returns to the main view. Any
                // exception shows an error dialog whose button only dismisses it, and the finally
                // block clears IsLoading in every case.
                await ApiParser.Instance.DenyObservation(CurrentItem.Id);
                RaiseDialog(string.Empty, T_ReportSuccess, new Command(p => GoBack(ViewType.Main))
                {
                    Text = T_Close
                });
            }
            catch (Exception)
            {
                RaiseDialog(string.Empty, T_ReportError, new DialogCancelCommand()
                {
                    Text = T_Close
                });
            }
            finally
            {
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }

        private async void DoSave(object obj)
        {
            // Stores the item, goes back to the main view and, after 50 ms, navigates to the
            // observation list.
            Zaldenia.Core.DL.Cache.SaveItem(CurrentItem);
            C_GoBack?.Execute();
            await Task.Delay(50);
            Navigate(ViewType.ObservationList);
        }

        public string T_ObservationUncertain { get; private set; }

        public string T_TryAgain { get; private set; }

        public string T_Tips_Title { get; private set; }

        public string T_Tips_Body { get; private set; }

        public string T_Score { get; private set; }

        public string T_ReportObservation { get; private set; }

        public string T_AboutFish { get; private set; }

        public string T_Save { get; private set; }

        public string T_ReportSuccess { get; private set; }

        public string T_ReportError { get; private set; }

        [Translate("Common_NewScan")]
        public string T_NewObservation { get; private set; }

        protected override void SetTranslations()
        {
            base.SetTranslations();
            // Runs after the base fills the translated texts. It wraps the tips title and body
            // into HTML built from TipsTemplate.html, so afterwards T_Tips_Body holds HTML rather
            // than the plain translation.
            T_Tips_Body = Vissengids.Core.Common.Utils.GenerateHtml("TipsTemplate.html", T_Tips_Title, T_Tips_Body);
        }
    }
}
