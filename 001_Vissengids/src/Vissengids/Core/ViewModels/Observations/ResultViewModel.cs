/*
 * Lists the candidate fish of one observation, ranked by score. SetParameter lets the base set
 * CurrentItem, then converts it into fish observations and sorts them highest score first. It tags
 * each row by its rank, publishes the list as Items and decides whether any score reaches the
 * positive threshold. That flag drives DisplayScore and is raised as a property change. Tapping a
 * row opens that fish's detail. The other commands go back to the main view, start a new
 * observation through the camera helper, or report the observation to the server.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using System;
using System.Linq;
using System.Threading.Tasks;
using Vissengids.Core.BL;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.Commands;
using Vissengids.Core.Common;
using Vissengids.Core.SAL;
using Utils = Vissengids.Core.Common.Utils;

namespace Vissengids.Core.ViewModels.Observations
{
    /// <summary>
    /// List-detail view model for the observations result
    /// </summary>
    [ViewType(ViewType.ObservationResult)]
    public class ResultViewModel : ListDetailViewModel<FishObservation, Observation>
    {
        #region Properties

        private bool _positiveObservation;
        /// <summary>
        /// Gets a value indicating whether the observation went positively.
        /// </summary>
        public bool PositiveObservation 
        {
            get => _positiveObservation;
            private set
            {
                _positiveObservation = value;
                // Raises a change notification so bindings on the flag, and on anything read from
                // it, update after SetParameter sets it.
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the camera helper.
        /// </summary>
        /// <value>The camera helper.</value>
        public CameraHelper CameraHelper { get; }

        #endregion

        #region Constructor

        public ResultViewModel()
        {
            IsCacheable = false;
            CameraHelper = new CameraHelper(this);
        }

        #endregion

        #region Lifecycle

        protected override void SetParameter(object parameter)
        {
            base.SetParameter(parameter);

            // With no item, Items and PositiveObservation are left as they were.
            if (CurrentItem == null)
            {
                return;
            }

            // OrderByDescending is stable, so equal scores keep the order that ToFishObservations
            // produced.
            var list = CurrentItem.ToFishObservations()
                .OrderByDescending((q) => q.Score)
                .ToList();

            // Rank decides the tag, not the score: scores 0.91, 0.06 and 0.02 become Positive,
            // Neutral and Negative. The top row is Positive even when no score reaches the
            // threshold.
            for (int i = 0; i < list.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        list[i].ScoreType = ScoreType.Positive;
                        break;

                    case 1:
                        list[i].ScoreType = ScoreType.Neutral;
                        break;

                    default:
                        list[i].ScoreType = ScoreType.Negative;
                        break;
                }
            }
            
            // Any row at or above the threshold counts, and after the sort this is decided by the
            // first row alone.
            PositiveObservation = list.Any(q => q.Score >= Constants.PositiveObservation);

            Items = list.ToObservableCollection();
        }

        #endregion

        #region Commands

        public ZaldeniaCommand C_NewObservation { get; private set; }
        public ZaldeniaCommand C_ReportObservation { get; private set; }
        public ZaldeniaCommand C_GoBack { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            // Assigned after the base call, so this handler replaces any tap command the base set.
            C_ItemTapped = new Command(DoItemTapped);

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

        #endregion

        #region Command implementations

        private void DoItemTapped(object obj)
        {
            var q = obj as FishObservation;
            // Taps on anything other than a FishObservation, or on a row without a fish, are
            // ignored.
            if (q == null)
            {
                return;
            }

            if (q.Fish == null)
            {
                return;
            }

            // Navigate to selected observation
            Navigate(ViewType.FishDetail, q.Fish);
        }

        private async void DoNewObservation(object obj)
        {
            // Goes back to the main view, and after 300 ms runs the camera helper's file command.
            C_GoBack?.Execute();
            await Task.Delay(300);
            CameraHelper.C_TryOpenFileObservation?.Execute();
        }

        private async void DoReportObservation(object obj)
        {
            IsLoading = true;

            try
            {
                // Sends a denial for this observation. On success the dialog offers a close that
                // returns to the main view, any exception shows a dismiss-only error dialog, and
                // IsLoading is cleared either way.
                await ApiParser.Instance.DenyObservation(CurrentItem.Id);
                RaiseDialog(string.Empty, T_ReportSuccess, new Command(p => GoBack(ViewType.Main))
                {
                    Text = T_Close
                });
            }
            catch (Exception)
            {
                RaiseDialog(string.Empty, T_ReportError, new Zaldenia.Core.Commands.DialogCancelCommand()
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

        #endregion

        #region Translations

        [Translate("Common_NewScan")]
        public string T_NewObservation { get; private set; }

        [Translate("Observations_Detail_ReportObservation")]
        public string T_ReportObservation { get; private set; }

        [Translate("Observations_Detail_ReportSuccess")]
        public string T_ReportSuccess { get; private set; }

        [Translate("Observations_Detail_ReportError")]
        public string T_ReportError { get; private set; }

        [Translate("Observations_Detail_ObservationUncertain")]
        public string T_ObservationUncertain { get; private set; }

        [Translate("Observations_Detail_TryAgain")]
        public string T_TryAgain { get; private set; }

        [Translate("Observations_Detail_Tips_Title")]
        public string T_Tips_Title { get; private set; }

        [Translate("Observations_Detail_Tips_Body")]
        public string T_Tips_Body { get; private set; }

        [Translate("Observations_Detail_Score")]
        public string T_Score { get; private set; }

        /// <summary>
        /// Rebuilt from the template on every read, using the current translated title and body.
        /// </summary>
        public string DisplayTips =>
            Utils.GenerateHtml("TipsTemplate.html", T_Tips_Title, T_Tips_Body);

        public string DisplayScore
        {
            get
            {
                if (PositiveObservation)
                {
                    // Null when the observation is positive. Otherwise T_Score is filled with the
                    // literal text "< 40".
                    return null;
                }
                return string.Format(T_Score, string.Format("< {0:N0}", 40));
            }
        }

        #endregion
    }
}
