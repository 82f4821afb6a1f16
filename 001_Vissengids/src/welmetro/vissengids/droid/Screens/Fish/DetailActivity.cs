/*
 * Shows the detail page for one fish. In portrait this is a scrolling page with the photo, names,
 * length rows, legislation and link buttons, HTML info sections, an optional detail photo and a
 * footer action. In landscape it is a full-screen zoomable photo. CreateUI builds the whole view
 * tree once through Content, with the data-dependent parts hidden, and DataLoaded then fills it
 * from DetailViewModel.CurrentItem and reveals the parts whose flags are set. Taps are forwarded
 * to view-model commands, and because the activity handles rotation itself, OnConfigurationChanged
 * swaps between the page and the zoom view instead of rebuilding the screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using welmetro.vissengids.droid.UI.Elements;
using welmetro.vissengids.droid.UI.Helpers;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.BL;
using Vissengids.Core.ViewModels.Fishes;
using Orientation = Android.Widget.Orientation;

namespace welmetro.vissengids.droid.Screens.Fish
{
    /// <summary>
    /// Orientation and ScreenSize are listed in ConfigurationChanges and there is no
    /// ScreenOrientation lock, so Android delivers rotations to OnConfigurationChanged and keeps
    /// this instance and its loaded views.
    /// </summary>
    [Activity(Theme = "@style/MyTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.ScreenLayout | ConfigChanges.Navigation | ConfigChanges.KeyboardHidden)]
    [ViewType(ViewType.FishDetail)]
    public class DetailActivity : BaseActivity<DetailViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;
        private AppZoomView _zoomView;
        private Android.Support.V4.Widget.NestedScrollView _scroll;
        private LinearLayout _imageHolder;
        private ImageView _image;
        private TextView _enlarge;

        private TextView _title;
        private TextView _subTitle;

        private InfoItem _length;
        private InfoItem _maxLength;
        private InfoItem _minLength;
        private InfoItem _recordLength;

        private LinearLayout _buttons;
        private FishButton _legislation;
        private FishButton _url;

        private InfoBlock _recognition;
        private InfoBlock _habitat;
        private InfoBlock _food;
        private InfoBlock _extra;

        private LinearLayout _detailImage;
        private AppHeader _imageHeader;
        private ImageView _detailPhoto;

        private LinearLayout _vismaat;
        private TextView _report;
        /// <summary>
        /// Base spacing used for horizontal text padding and the footer; the button panel and the
        /// gap between its buttons use half of it.
        /// </summary>
        private int _padding = ViewExtensions.DpToPx(16);

        /// <summary>
        /// The stack is the top bar, then the scroll view taking the remaining height (height 0,
        /// weight 1), then the zoom view, which starts Gone and only appears in landscape.
        /// </summary>
        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new LinearLayout(this) {LayoutParameters = new LinearLayout.LayoutParams(-1, -1), Orientation = Orientation.Vertical};

            _topBar = new AppNavigationBar(this) {LayoutParameters = new LinearLayout.LayoutParams(-1, -2)};
            _topBar.SetBackNavigation(OnBackPressed);
            _scroll = new Android.Support.V4.Widget.NestedScrollView(this) {LayoutParameters = new LinearLayout.LayoutParams(-1, 0, 1)};
            _scroll.AddView(Content());
            _zoomView = new AppZoomView(this) {Visibility = ViewStates.Gone};

            _view.AddView(_topBar);
            _view.AddView(_scroll);
            _view.AddView(_zoomView);

            SetStatusBarColor(Colors.StatusBar);
            SetContentView(_view);
        }

        /// <summary>
        /// Builds the scrolling page in display order and stores every view that DataLoaded fills
        /// later. The length rows, info blocks, legislation letters and detail-image section are
        /// created Gone.
        /// </summary>
        private LinearLayout Content()
        {
            // A white background behind the whole page, so sections without their own colour sit
            // on white.
            var view = new LinearLayout(this) {LayoutParameters = new LinearLayout.LayoutParams(-1, -1), Orientation = Orientation.Vertical};
            view.SetBackgroundColor(Color.White);

            // Image
            _imageHolder = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2),
                Orientation = Orientation.Vertical
            };
            // The click is on the holder that contains both the photo and the enlarge caption, so
            // tapping either one runs the enlarge command.
            _imageHolder.Click -= OnImageClick;
            _imageHolder.Click += OnImageClick;

            _image = new ImageView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, ViewExtensions.DpToPx(200)),
                FocusableInTouchMode = true
            };
            
            _enlarge = new TextView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2),
                Gravity = GravityFlags.Center
            };
            (_enlarge.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, ViewExtensions.DpToPx(3), 0, ViewExtensions.DpToPx(3));
            _enlarge.SetSize(13);
            _enlarge.SetFont(Fonts.Regular);
            _enlarge.SetTextColor(Colors.BlueLight);
            _enlarge.PaintFlags = PaintFlags.UnderlineText;

            _imageHolder.AddView(_image);
            _imageHolder.AddView(_enlarge);
            view.AddView(_imageHolder);

            // Title
            _title = new TextView(this) {LayoutParameters = new LinearLayout.LayoutParams(-1, -2)};
            _title.SetPadding(_padding, 0, _padding, 0);
            (_title.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, ViewExtensions.DpToPx(8), 0, 0);
            _title.SetSize(20);
            _title.SetFont(Fonts.Bold);
            _title.SetTextColor(Colors.Blue);

            // Sub title
            _subTitle = new TextView(this) {LayoutParameters = new LinearLayout.LayoutParams(-1, -2)};
            _subTitle.SetSize(13);
            _subTitle.SetTextColor(Colors.Grey);
            _subTitle.SetFont(Fonts.Regular);
            _subTitle.SetPadding(_padding, 0, _padding, 0);
            (_subTitle.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 0, 0, ViewExtensions.DpToPx(16));

            view.AddView(_title);
            view.AddView(_subTitle);

            // Length blocks
            _length = new InfoItem(this);
            _maxLength = new InfoItem(this);
            _minLength = new InfoItem(this);
            _recordLength = new InfoItem(this);
            // Rows appear in length, maximum, minimum, record order; each InfoItem stays hidden
            // until DataLoaded sets it Visible.
            view.AddView(_length);
            view.AddView(_maxLength);
            view.AddView(_minLength);
            view.AddView(_recordLength);

            // Buttons
            _buttons = new LinearLayout(this) {LayoutParameters = new LinearLayout.LayoutParams(-1, -2), Orientation = Orientation.Vertical};
            // The panel gets half-padding on all sides, and the URL button's top margin of the
            // same size separates the two buttons.
            _buttons.SetPadding(_padding / 2, _padding / 2, _padding / 2, _padding / 2);
            _buttons.SetBackgroundColor(Colors.BlueLight);

            _legislation = new FishButton(this);
            _legislation.Click -= OnLegislationClick;
            _legislation.Click += OnLegislationClick;
            _url = new FishButton(this);
            (_url.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, _padding / 2, 0, 0);
            _url.Click -= OnUrlClick;
            _url.Click += OnUrlClick;
            _buttons.AddView(_legislation);
            _buttons.AddView(_url);

            view.AddView(_buttons);

            // Infoblocks
            _recognition = new InfoBlock(this);
            _habitat = new InfoBlock(this);
            _food = new InfoBlock(this);
            _extra = new InfoBlock(this);
            view.AddView(_recognition);
            view.AddView(_habitat);
            view.AddView(_food);
            view.AddView(_extra);

            // Image detail
            _detailImage = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2), 
                Orientation = Orientation.Vertical,
                Visibility = ViewStates.Gone
            };

            // This header and the image below it form the detail-photo section, whose container
            // starts Gone and is shown only when the fish has an image detail.
            _imageHeader = new AppHeader(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2)
            };

            _detailPhoto = new ImageView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2)
            };

            _detailImage.AddView(_imageHeader);
            _detailImage.AddView(_detailPhoto);
            view.AddView(_detailImage);

            // Footer
            var footer = new LinearLayout(this) {LayoutParameters = new LinearLayout.LayoutParams(-1, -2)};
            footer.SetPadding(_padding, _padding, _padding, _padding);
            footer.SetBackgroundColor(Colors.BlueLight);

            // Footer action row with a fixed 32dp height; the whole row is the click target wired
            // in DataLoaded.
            _vismaat = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, Zaldenia.Android.UI.ViewExtensions.DpToPx(32)),
                Orientation = Orientation.Horizontal,
                Background = Drawables.BgVismaat
            };
            // Vertical centring lines up the label and icon inside the fixed height. The left
            // padding (16dp) is larger than the right (4dp).
            _vismaat.SetGravity(GravityFlags.CenterVertical);
            _vismaat.SetPadding(ViewExtensions.DpToPx(16), 0, ViewExtensions.DpToPx(4), 0);
            // Width 0 with weight 1 lets the label fill the row and pushes the 24dp icon to the
            // right end.
            _report = new TextView(this) {LayoutParameters = new LinearLayout.LayoutParams(0, -2, 1)};
            _report.SetSize(16);
            _report.SetTextColor(Color.White);
            _report.SetFont(Fonts.SemiBold);

            var icon = new ImageView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewExtensions.DpToPx(24), ViewExtensions.DpToPx(24))
            };
            icon.SetImageDrawable(Drawables.IconVismaat);

            _vismaat.AddView(_report);
            _vismaat.AddView(icon);
            footer.AddView(_vismaat);
            view.AddView(footer);

            return view;
        }

        /// <summary>
        /// Fills the page from CurrentItem and the view model's T_ texts and needs CreateUI's views
        /// to exist. The length rows and detail section are only ever switched to Visible here, so
        /// their hidden state comes from construction. The URL button and info blocks are set both
        /// ways.
        /// </summary>
        protected override void DataLoaded()
        {
            _topBar.Title = ViewModel.CurrentItem.ListDisplayTitle;

            // The portrait page shows DisplayImage2Url, while the landscape zoom view uses
            // DisplayImage1Url.
            Drawables.FromImageService(_image, ViewModel.CurrentItem.DisplayImage2Url);
            _enlarge.Text = ViewModel.T_EnlargePicture;

            _title.Text = ViewModel.CurrentItem.ListDisplayTitle;
            _subTitle.Text = ViewModel.CurrentItem.DisplaySubTitle;

            // Length
            if (ViewModel.CurrentItem.HasLengthImage)
            {
                // Each length row is filled and shown only when its Has flag is true. For example,
                // a fish with only HasMaxLength set shows a single row with the maximum length.
                _length.Title = ViewModel.T_FishLength;
                _length.Value = ViewModel.CurrentItem.DisplayLengthImage;
                _length.Visibility = ViewStates.Visible;
            }

            if (ViewModel.CurrentItem.HasMaxLength)
            {
                _maxLength.Title = ViewModel.T_MaxLength;
                _maxLength.Value = ViewModel.CurrentItem.DisplayMaxLength;
                _maxLength.Visibility = ViewStates.Visible;
            }

            if (ViewModel.CurrentItem.HasMinLength)
            {
                _minLength.Title = ViewModel.T_MinLengthLegislation;
                _minLength.Value = ViewModel.CurrentItem.DisplayMinLength;
                _minLength.Visibility = ViewStates.Visible;
            }

            if (ViewModel.CurrentItem.HasRecordLength)
            {
                _recordLength.Title = ViewModel.T_RecordLength;
                _recordLength.Value = ViewModel.CurrentItem.DisplayRecordLength;
                _recordLength.Visibility = ViewStates.Visible;
            }

            _legislation.Title = ViewModel.T_Legislation;
            // Adds a coloured marker per legislation flag; see FishButton.SetLetters.
            _legislation.SetLetters(ViewModel.CurrentItem);

            _url.Title = ViewModel.T_Url;
            // The URL button is shown only when the fish has a record URL, and is hidden
            // otherwise.
            _url.Visibility = ViewModel.CurrentItem.HasRecordUrl ? ViewStates.Visible : ViewStates.Gone;

            // Information
            _recognition.SetInfo(ViewModel.ShowRecognition, ViewModel.T_Description, ViewModel.RecognitionHtml);
            // Each section's visibility follows its Show flag, and its HTML is loaded even when
            // the section stays hidden.
            _habitat.SetInfo(ViewModel.ShowHabitat, ViewModel.T_Habitat, ViewModel.HabitatHtml);
            _food.SetInfo(ViewModel.ShowFood, ViewModel.T_Food, ViewModel.FoodHtml);
            _extra.SetInfo(ViewModel.ShowExtraInformation, ViewModel.T_ExtraInformation, ViewModel.ExtraInformationHtml);

            // Image detail
            if (ViewModel.CurrentItem.HasImageDetail)
            {
                // The detail photo is requested only when HasImageDetail is true, and only then is
                // its section shown.
                _imageHeader.Text = ViewModel.T_DetailImage;
                Drawables.FromImageService(_detailPhoto, ViewModel.CurrentItem.DisplayImageDetailUrl);
                _detailImage.Visibility = ViewStates.Visible;
            }

            // Footer
            _vismaat.Click -= OnVismaatClick;
            // Together with the removal just above, this leaves a single subscription on the
            // footer row even if DataLoaded runs more than once.
            _vismaat.Click += OnVismaatClick;
            _report.Text = ViewModel.T_SignupFish;
        }

        /// <summary>
        /// Landscape hides the bar and the page and shows the zoom view loaded with
        /// DisplayImage1Url, read through null-conditional access. Any other orientation restores
        /// the bar and page and hides the zoom view without clearing its image.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // A null configuration leaves all visibility unchanged.
            if (newConfig != null)
            {
                // Image
                if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape)
                {
                    _zoomView.Visibility = ViewStates.Visible;
                    _zoomView.SetImage(ViewModel?.CurrentItem?.DisplayImage1Url);
                    _scroll.Visibility = ViewStates.Gone;
                    _topBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    _topBar.Visibility = ViewStates.Visible;
                    _scroll.Visibility = ViewStates.Visible;
                    _zoomView.Visibility = ViewStates.Gone;
                }
            }

        }

        #region Events

        /// <summary>
        /// Each handler below runs one view-model command and does nothing when that command is
        /// null.
        /// </summary>
        private void OnVismaatClick(object sender, EventArgs e)
        {
            ViewModel.C_OpenMijnVisMaat?.Execute();
        }

        private void OnImageClick(object sender, EventArgs e)
        {
            ViewModel.C_EnlargePicture?.Execute();
        }

        private void OnLegislationClick(object sender, EventArgs e)
        {
            ViewModel.C_OpenLegislation?.Execute();
        }

        private void OnUrlClick(object sender, EventArgs e)
        {
            ViewModel.C_UrlTapped?.Execute();
        }

        #endregion

        #region Custom

        /// <summary>
        /// One labelled row: a thin divider on top, then a 34dp row with the title filling the left
        /// (width 0, weight 1) and the value sized to its text on the right. It starts Gone, and
        /// DetailActivity shows it.
        /// </summary>
        private class InfoItem : LinearLayout
        {
            private Context _context;
            TextView _title, _value;

            public InfoItem(Context context) : base(context)
            {
                Init(context);
            }

            private void Init(Context context)
            {
                _context = context;

                LayoutParameters = new LinearLayout.LayoutParams(-1, -2);
                Orientation = Orientation.Vertical;
                Visibility = ViewStates.Gone;

                // The divider above each row separates consecutive length rows from each other and
                // from the subtitle.
                AddView(new AppDivider(_context, Colors.BlueLight, 2));

                var content = new LinearLayout(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(-1, ViewExtensions.DpToPx(34)),
                    Orientation = Orientation.Horizontal
                };

                _title = new TextView(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(0, -1, 1),
                    Gravity = GravityFlags.CenterVertical
                };
                _title.SetSize(13);
                _title.SetTextColor(Colors.BlueDark);
                _title.SetFont(Fonts.SemiBold);
                _title.SetPadding(ViewExtensions.DpToPx(16), 0, ViewExtensions.DpToPx(16), 0);

                _value = new TextView(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(-2, -1),
                    Gravity = GravityFlags.CenterVertical
                };
                _value.SetSize(13);
                _value.SetTextColor(Colors.Blue);
                _value.SetFont(Fonts.SemiBold);
                _value.SetPadding(ViewExtensions.DpToPx(16), 0, ViewExtensions.DpToPx(16), 0);

                content.AddView(_title);
                content.AddView(_value);

                AddView(content);
            }

            /// <summary>
            /// Title and Value read and write the two text views directly.
            /// </summary>
            public string Title { get => _title.Text; set => _title.Text = value; }
            public string Value { get => _value.Text; set => _value.Text = value; }
        }

        /// <summary>
        /// A 34dp white row with the title on the left, then the optional legislation letters, then
        /// a right-arrow icon; the whole row is the click target.
        /// </summary>
        private class FishButton : LinearLayout
        {
            private Context _context;
            private TextView _title, _letters;

            public FishButton(Context context) : base(context)
            {
                Init(context);
            }

            private void Init(Context context)
            {
                _context = context;

                LayoutParameters = new LinearLayout.LayoutParams(-1, ViewExtensions.DpToPx(34));
                Orientation = Orientation.Horizontal;
                SetBackgroundColor(Color.White);
                SetGravity(GravityFlags.CenterVertical);
                SetPadding(ViewExtensions.DpToPx(8), 0, ViewExtensions.DpToPx(8), 0);

                _title = new TextView(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(0, -2, 1)
                };
                _title.SetSize(13);
                _title.SetTextColor(Colors.BlueDark);
                _title.SetFont(Fonts.SemiBold);

                _letters = new TextView(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(-2, -2),
                    Visibility = ViewStates.Gone
                };
                _letters.SetSize(16);
                _letters.SetFont(Fonts.SemiBold);

                var imgArrow = new ImageView(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(ViewExtensions.DpToPx(16), ViewExtensions.DpToPx(16))
                };
                imgArrow.SetColorFilter(Colors.Blue);
                imgArrow.SetImageDrawable(Drawables.ArrowRight);

                AddView(_title);
                AddView(_letters);
                AddView(imgArrow);
            }

            public string Title { get => _title.Text; set => _title.Text = value; }

            /// <summary>
            /// Builds the letters in fixed order, each bold: "NB " in black for the flora-fauna
            /// flag, "R " in red for the red list and "V" in green for fishery. For example,
            /// RedList and Visserij set gives "R V", and with no flags the text is empty.
            /// </summary>
            public void SetLetters(Vissengids.Core.BL.Fish fish)
            {
                var textBuilder = new TextBuilder(_letters);

                if (fish.Legislation_Fauna)
                    textBuilder.AddText("NB ", Fonts.Bold, Color.Black);

                if (fish.Legislation_RedList)
                    textBuilder.AddText("R ", Fonts.Bold, Color.Red);

                if (fish.Legislation_Visserij)
                    textBuilder.AddText("V", Fonts.Bold, Colors.Green);

                _letters.TextFormatted = textBuilder;

                // The letters start Gone and become visible only when NoLegislation is false;
                // otherwise they keep their current visibility.
                if(!fish.NoLegislation)
                    _letters.Visibility = ViewStates.Visible;

            }
        }

        /// <summary>
        /// A section holding a header and an HTML web view, created Gone. SetInfo sets both and
        /// then shows or hides the section by its show flag, so it can also hide a section that was
        /// shown earlier.
        /// </summary>
        private class InfoBlock : LinearLayout
        {
            private Context _context;
            private AppHeader _header;
            private Android.Webkit.WebView _html;

            public InfoBlock(Context context) : base(context)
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

                _html = new Android.Webkit.WebView(_context)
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
