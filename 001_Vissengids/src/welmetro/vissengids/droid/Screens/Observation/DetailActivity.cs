/*
 * Shows a single observation: an image with an optional dimming overlay, a score banner, a title
 * and subtitle, an about link, tips as HTML, a score, and a footer with save, new and report
 * buttons. CreateUI and Scroll build the layout with every optional part Gone. DataLoaded fills in
 * the shared texts and commands, then chooses the positive or negative presentation from
 * PositiveObservation. Buttons reach the view model through SetCommand or click handlers, and back
 * navigation goes to C_GoBack.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Support.V4.Widget;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Observations;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Core.Controllers;

namespace welmetro.vissengids.droid.Screens.Observation
{
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    [ViewType(ViewType.ObservationDetail)]
    public class DetailActivity : BaseActivity<DetailViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;
        
        #region IMAGE
        private ImageView _image;
        /// <summary>
        /// A half-transparent white layer over the image, made visible only for a negative
        /// observation.
        /// </summary>
        private View _overlay;
        /// <summary>
        /// A red banner, made visible only for a negative observation.
        /// </summary>
        private TextView _noScore;
        #endregion
        
        #region INFO
        private TextView _title;
        private TextView _subTitle;
        /// <summary>
        /// An underlined text link, shown only for a positive observation; tapping it executes
        /// C_About.
        /// </summary>
        private TextView _about;
        #endregion

        #region TIPS
        /// <summary>
        /// Receives the T_Tips_Body HTML in the negative case.
        /// </summary>
        private WebView _tips;
        /// <summary>
        /// Score text for a positive observation.
        /// </summary>
        private TextView _score;
        #endregion

        #region FOOTER
        private LinearLayout _footer;
        /// <summary>
        /// Starts Gone and is made visible only for a positive observation.
        /// </summary>
        private AppButton _save;
        private AppButton _new;
        private AppIconButton _report;
        #endregion
        
        /// <summary>
        /// Arranges a vertical column: top bar, scrolling body with weight 1, and the footer held
        /// at the bottom.
        /// </summary>
        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };

            _topBar = new AppNavigationBar(this);
            // The back arrow calls OnBackPressed, which is overridden below to execute C_GoBack.
            _topBar.SetBackNavigation(OnBackPressed);

            #region FOOTER
            // The footer stacks save, new and report vertically on a blue background.
            _footer = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };

            _footer.SetBackgroundColor(Colors.Blue);

            _save = new AppButton(this)
            {
                Visibility = ViewStates.Gone
            };

            _new = new AppButton(this);

            _report = new AppIconButton(this, null);
            _report.Click -= OnReportClick;
            _report.Click += OnReportClick;

            _footer.AddView(_save);
            _footer.AddView(_new);
            _footer.AddView(_report);
            #endregion

            _view.AddView(_topBar);
            // Scroll() creates and assigns the image, info and tips fields, so it must run here,
            // before DataLoaded uses them.
            _view.AddView(Scroll());
            _view.AddView(_footer);

            SetStatusBarColor(Colors.StatusBar);

            SetContentView(_view);
        }

        /// <summary>
        /// Returns a NestedScrollView with weight 1 wrapping one vertical column: image block,
        /// no-score banner, info row, divider, tips, then score. The column uses WrapContent height
        /// so it can grow past the screen and scroll.
        /// </summary>
        private NestedScrollView Scroll()
        {
            var scroll = new NestedScrollView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,0,1)
            };

            var parent = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.WrapContent)
                ,Orientation = Orientation.Vertical
            };
            
                // Fixed at 160dp tall. A RelativeLayout is used so the overlay can sit over the
                // image.
                var image = new RelativeLayout(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 160.DpToPx())
                };

                    #region IMAGE
                    _image = new ImageView(this)
                    {
                        LayoutParameters = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.MatchParent)
                    };

                    _image.SetAdjustViewBounds(true);
                    // CenterCrop fills the whole 160dp box and trims whatever overflows.
                    _image.SetScaleType(ImageView.ScaleType.CenterCrop);

                    // Added after the image, so it is drawn on top; an alpha of 0.5 dims the
                    // picture by half.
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

            parent.AddView(image);

                // A fixed 55dp-tall red strip under the image.
                _noScore = new TextView(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,55.DpToPx()),
                    Gravity = GravityFlags.Center,
                    Visibility = ViewStates.Gone
                };

                _noScore.SetBackgroundColor(Color.Red);

                _noScore.SetSize(40);
                _noScore.SetTextColor(Color.White);
                _noScore.SetFont(Fonts.Regular);

            parent.AddView(_noScore);                        

            // A horizontal row: infoWrapper has width 0 and weight 1, so it takes the remaining
            // width, and the about link keeps its own width at the right.
            var info = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.WrapContent),
                Orientation = Orientation.Horizontal
            };

                var infoWrapper = new LinearLayout(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(0,LinearLayout.LayoutParams.WrapContent,1),
                    Orientation = Orientation.Vertical
                };

                    #region INFO
                    _title = new TextView(this)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.WrapContent),
                    };

                    // Margins are set through a cast of the layout params; the ?. skips the call
                    // if the params are not LinearLayout.LayoutParams.
                    _title.SetPadding(16.DpToPx(), 0, 16.DpToPx(), 0);
                    (_title.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 8.DpToPx(), 0, 0);
                    _title.SetSize(20);
                    _title.SetFont(Fonts.Bold);
                    _title.SetTextColor(Colors.Blue);

                    _subTitle = new TextView(this)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.WrapContent),
                    };

                    _subTitle.SetSize(13);
                    _subTitle.SetTextColor(Colors.Grey);
                    _subTitle.SetFont(Fonts.Regular);
                    _subTitle.SetPadding(16.DpToPx(), 0, 16.DpToPx(), 0);
                    (_subTitle.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 0, 0, 16.DpToPx());

                    infoWrapper.AddView(_title);
                    infoWrapper.AddView(_subTitle);

                    // A MatchParent height with CenterVertical gravity centres the link against
                    // the title block beside it.
                    _about = new TextView(this)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,LinearLayout.LayoutParams.MatchParent),
                        Gravity = GravityFlags.CenterVertical,
                        Visibility = ViewStates.Gone
                    };

                    (_about.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 0, 16.DpToPx(), 0);

                    _about.SetSize(12);
                    _about.SetTextColor(Colors.Blue);
                    _about.SetFont(Fonts.SemiBold);
                    // This assignment replaces the view's other paint flags instead of adding to
                    // them.
                    _about.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                    _about.Click -= OnAboutClick;
                    _about.Click += OnAboutClick;
                    #endregion

                info.AddView(infoWrapper);
                info.AddView(_about);

            parent.AddView(info);
            parent.AddView(new AppDivider(this, Colors.BlueLight, 1));
            
            #region TIPS
            _tips = new WebView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.WrapContent),
                Visibility = ViewStates.Gone
            };

            // 32dp of top padding separates the score from the content above it.
            _score = new TextView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.WrapContent),
                Gravity = GravityFlags.CenterHorizontal,
                Visibility = ViewStates.Gone
            };

            _score.SetPadding(0, 32.DpToPx(), 0, 0);
            _score.SetTextColor(Colors.Green);
            _score.SetSize(40);
            _score.SetFont(Fonts.Regular);

            parent.AddView(_tips);
            parent.AddView(_score);
            #endregion

            scroll.AddView(parent);

            return scroll;
        }

        private void OnAboutClick(object sender, EventArgs e)
        {
            ViewModel.C_About?.Execute();
        }

        /// <summary>
        /// The base implementation is not called, so leaving this screen depends entirely on
        /// C_GoBack.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.C_GoBack?.Execute();
        }

        private void OnReportClick(object sender, EventArgs e)
        {
            ViewModel.C_ReportObservation?.Execute();
        }

        /// <summary>
        /// Sets the parts common to both outcomes first, then the branch shows only the views for
        /// that outcome.
        /// </summary>
        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel.Title;

            // Loads the current item's DisplayImage into _image through the image service.
            Drawables.FromImageService(_image, ViewModel.CurrentItem.DisplayImage);
            // _noScore and _score both receive T_Score; visibility decides which one appears.
            _noScore.Text = ViewModel.T_Score;
            _title.Text = ViewModel.DisplayTitle;
            _subTitle.Text = ViewModel.DisplaySubTitle;
            
            _save.SetCommand(ViewModel.C_Save, null);
            _new.SetCommand(ViewModel.C_NewObservation, null);
            _report.SetInfo(Drawables.IconWarning, ViewModel.T_ReportObservation);
      
            // Positive: the about link, score and save button are shown. Negative: the overlay,
            // red banner and tips HTML are used.
            if (ViewModel.PositiveObservation)
            {
                _about.Text = ViewModel.T_AboutFish;
                _about.Visibility = ViewStates.Visible;

                _score.Text = ViewModel.T_Score;
                _score.Visibility = ViewStates.Visible;
                _save.Visibility = ViewStates.Visible;
            }
            else
            {
                _overlay.Visibility = ViewStates.Visible;
                _noScore.Visibility = ViewStates.Visible;
                _tips.LoadHtml(ViewModel.T_Tips_Body);
            }
        }
    }
}
