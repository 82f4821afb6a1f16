using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using welmetro.vissengids.droid.UI.Elements;
using welmetro.vissengids.droid.UI.ViewHolders;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.Lists.UI;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.ViewModels.Observations;

namespace welmetro.vissengids.droid.Screens.Observation
{
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    [ViewType(ViewType.ObservationResult)]
    public class ResultActivity : BaseActivity<ResultViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;

        #region IMAGE
        private ImageView _image;
        private View _overlay;
        #endregion

        #region UI
        //UI
        private BaseRecyclerView _list;
        #endregion

        #region ERROR
        private LinearLayout _content;
        private TextView _noScore;
        private TextView _title;
        private TextView _subTitle;
        private WebView _tips;
        #endregion

        #region FOOTER
        private LinearLayout _footer;
        private AppButton _new;
        private AppIconButton _report;
        #endregion


        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel.Title;
            
            //IMAGE
            Drawables.FromImageService(_image, ViewModel.CurrentItem.DisplayImage);

            //UI
            _list.Visibility = ViewModel.PositiveObservation ? ViewStates.Visible : ViewStates.Gone;
            _content.Visibility = ViewModel.PositiveObservation ? ViewStates.Gone : ViewStates.Visible;

            //MAIN UI
            if (ViewModel.PositiveObservation)
            {
                var adapter = new GenericRecyclerViewAdapter<FishObservation, FishObservationViewHolder>(ViewModel.Items, (x) =>
                {
                    return new FishObservationViewHolder(x);         
                });
                
                adapter.ItemClick -= OnItemClick;
                adapter.ItemClick += OnItemClick;

                _list.SetAdapter(adapter);
            }
            else
            {
                _overlay.Visibility = ViewStates.Visible;

                _noScore.Text = ViewModel.DisplayScore;
                _title.Text = ViewModel.T_ObservationUncertain;
                _subTitle.Text = ViewModel.T_TryAgain;
                _tips.LoadHtml(ViewModel.DisplayTips);
            }

            //FOOTER
            _new.SetCommand(ViewModel.C_NewObservation, null);
            _report.SetInfo(Drawables.IconWarning, ViewModel.T_ReportObservation);
        }

        private void OnItemClick(object sender, int e)
        {
            ViewModel.C_ItemTapped?.Execute(ViewModel.Items[e]);
        }

        public override void OnBackPressed()
        {
            ViewModel.C_GoBack?.Execute();
        }

        private void OnReportClick(object sender, System.EventArgs e)
        {
            ViewModel.C_ReportObservation?.Execute();
        }
    }
}
