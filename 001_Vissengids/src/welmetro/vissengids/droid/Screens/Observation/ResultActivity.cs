/*
 * Shows the outcome of a scan: a top bar, a 160dp image with an optional overlay, then either a
 * list of candidate FishObservation rows or an error block, and a footer with new-observation and
 * report buttons. The list and the error block take the same weighted slot, and DataLoaded makes
 * exactly one of them visible based on PositiveObservation. Tapping a row passes the matching item
 * to C_ItemTapped. The close control and the system back button both go to C_GoBack.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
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
        /// <summary>
        /// A half-transparent white layer over the image, shown only for a negative result.
        /// </summary>
        private View _overlay;
        #endregion

        #region UI
        //UI
        private BaseRecyclerView _list;
        #endregion

        #region ERROR
        /// <summary>
        /// The error block container: height 0 with weight 1, the same as the list, so whichever
        /// one is visible fills the free space.
        /// </summary>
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

        /// <summary>
        /// Adds top bar, image, list, error block and footer in that order. A Gone view takes no
        /// space, so the visible one of list and error block gets all the weighted height.
        /// </summary>
        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };

                _topBar = new AppNavigationBar(this);
                // The close control calls OnBackPressed, which executes C_GoBack.
                _topBar.SetCloseNavigation(OnBackPressed);

            _view.AddView(_topBar);

                var image = new RelativeLayout(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 160.DpToPx())
                };

                    #region IMAGE
                    _image = new ImageView(this)
                    {
                        LayoutParameters = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent)
                    };

                    _image.SetScaleType(ImageView.ScaleType.CenterCrop);

                    // Added after the image, so it is drawn on top and dims the picture by half
                    // when visible.
                    _overlay = new View(this)
                    {
                        LayoutParameters = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                        Alpha = 0.5f,
                        Visibility = ViewStates.Gone
                    };

                    _overlay.SetBackgroundColor(Color.White);

                    image.AddView(_image);
                    image.AddView(_overlay);
                    #endregion

            _view.AddView(image);

                #region UI
                _list = new BaseRecyclerView(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 1),
                    OverScrollMode = OverScrollMode.Never
                };

                _list.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
                #endregion

            _view.AddView(_list);

                #region ERROR
                _content = new LinearLayout(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 1),
                    Orientation = Orientation.Vertical
                };

                // The rows of the error block are built through ViewBuilder with _content passed
                // as their parent: a 55dp red score banner, a title, a subtitle and the tips web
                // view.
                _noScore = ViewBuilder.CreateView<TextView>(this, ViewBuilder.Match, 55.DpToPx(), _content);
                _noScore.Gravity = GravityFlags.Center;
                _noScore.SetBackgroundColor(Colors.Red);
                _noScore.SetTextColor(Color.White);

                _title = ViewBuilder.CreateView<TextView>(this, ViewBuilder.Match, ViewBuilder.Wrap, _content);
                _title.SetFont(Fonts.Bold);
                _title.SetTextColor(Colors.Blue);

                _subTitle = ViewBuilder.CreateView<TextView>(this, ViewBuilder.Match, ViewBuilder.Wrap, _content);
                _subTitle.SetTextColor(Colors.Grey);

                _tips = ViewBuilder.CreateView<WebView>(this, ViewBuilder.Match, ViewBuilder.Wrap, _content);
                #endregion

            _view.AddView(_content);

                #region FOOTER
                _footer = new LinearLayout(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent),
                    Orientation = Orientation.Vertical
                };

                _footer.SetBackgroundColor(Colors.Blue);

                _new = new AppButton(this);

                _report = new AppIconButton(this, null);
                _report.Click -= OnReportClick;
                _report.Click += OnReportClick;

                _footer.AddView(_new);
                _footer.AddView(_report);
                #endregion

            _view.AddView(_footer);

            SetStatusBarColor(Colors.StatusBar);

            SetContentView(_view);
        }

        /// <summary>
        /// Sets the title and image, switches between list and error block, fills whichever one is
        /// shown, and then binds the footer.
        /// </summary>
        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel.Title;
            
            //IMAGE
            Drawables.FromImageService(_image, ViewModel.CurrentItem.DisplayImage);

            //UI
            _list.Visibility = ViewModel.PositiveObservation ? ViewStates.Visible : ViewStates.Gone;
            // PositiveObservation makes exactly one of the list and the error block visible.
            _content.Visibility = ViewModel.PositiveObservation ? ViewStates.Gone : ViewStates.Visible;

            //MAIN UI
            if (ViewModel.PositiveObservation)
            {
                // The adapter is built straight over Items with no header rows, so a tapped
                // position is also an index into Items.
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
                // The negative case dims the image and fills the error block with the score, the
                // uncertain-result text, the retry hint and the tips HTML.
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
            // e indexes the same Items list the adapter was built from.
            ViewModel.C_ItemTapped?.Execute(ViewModel.Items[e]);
        }

        /// <summary>
        /// The base implementation is not called, so leaving this screen depends entirely on
        /// C_GoBack.
        /// </summary>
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
