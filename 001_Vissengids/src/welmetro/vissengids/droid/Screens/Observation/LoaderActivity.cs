/*
 * Shows a waiting screen while an observation is being scanned: a dark background, a top bar, and
 * a centred frame icon with a spinner above a status text. The title and status text are read from
 * the view model inside CreateUI, so they are in place before DataLoaded runs. The nested Loader
 * composes the frame icon and a small circular progress view into one square.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.OS;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.Location.Base;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Observations;

namespace welmetro.vissengids.droid.Screens.Observation
{
    /// <summary>
    /// Locks the screen to portrait, and declares the listed configuration changes as handled so
    /// they do not restart the activity.
    /// </summary>
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    [ViewType(ViewType.ObservationLoader)]
    public class LoaderActivity : BaseLocationActivity<LoaderViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;
        private Loader _loader;
        private TextView _text;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new LinearLayout(this)
            {
               LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
               Orientation = Orientation.Vertical
            };

            _view.SetBackgroundColor(Colors.BlueDark);

                _topBar = new AppNavigationBar(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
                };

            _view.AddView(_topBar);

                // Weight 1 fills the space under the top bar, and centre gravity places the loader
                // and text in its middle.
                var loader = new LinearLayout(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 1),
                    Orientation = Orientation.Vertical
                };

                loader.SetGravity(GravityFlags.Center);

                    // Draws the loader as a 70dp square.
                    _loader = new Loader(this)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(70.DpToPx(), 70.DpToPx())
                    };

                    (_loader.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 0, 0, 32.DpToPx());

                    _text = new TextView(this)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
                    };

                    _text.SetSize(14);
                    _text.SetFont(Fonts.Regular);
                    _text.SetTextColor(Color.White);

                loader.AddView(_loader);
                loader.AddView(_text);

            _view.AddView(loader);
            
            // The view model is read during CreateUI, so it must already be set when the layout is
            // built.
            _topBar.Title = ViewModel.Title;
            _text.Text = ViewModel.T_Scanning;
            
            SetStatusBarColor(Colors.StatusBar);
            
            SetContentView(_view);
        }

        protected override void DataLoaded()
        {

        }

        /// <summary>
        /// A RelativeLayout that draws a full-size tinted frame icon with a 32dp spinner centred on
        /// top of it.
        /// </summary>
        private class Loader : RelativeLayout
        {
            private Context _context;

            public Loader(Context context) : base(context)
            {
                Init(context);
            }

            private void Init(Context context)
            {
                _context = context;
                // The creator's object initializer runs after this constructor, so the 70dp params
                // set by the caller replace these MatchParent ones.
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

                var icon = new ImageView(_context)
                {
                    LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent)
                };

                // Tints the frame drawable white to match the dark background.
                icon.SetColorFilter(Color.White);
                icon.SetImageDrawable(Drawables.CropperFrame);

                // Added after the icon, so the spinner is drawn over it; CenterInParent places it
                // in the middle of the frame.
                var progress = new CircleProgressView(_context)
                {
                    LayoutParameters = new LayoutParams(32.DpToPx(), 32.DpToPx())
                };

                (progress.LayoutParameters as RelativeLayout.LayoutParams)?.AddRule(LayoutRules.CenterInParent);

                progress.SetThickness(2);
                progress.SetColor(Color.White);
                
                AddView(icon);
                AddView(progress);
            }
        }
    }
}
