/*
 * A 48dp blue bar with a square left button, a stretching middle area and a square right button.
 * The left and right buttons run whichever Action a Set... method last stored, and each of those
 * methods also swaps the button's icon. The middle area stacks a title over an Abc/Family sort
 * toggle. On the main bar the toggle shows and the title starts invisible; on other bars the
 * toggle is gone and the title is shown. Toggle taps go through HandleClick, which restyles both
 * options and raises OnTypeClicked only for a real change. LeftMenuAnimation swaps the title with
 * the toggle and right icon while the side menu is open, and blocks sort taps meanwhile.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;

using welmetro.vissengids.droid.Screens.Fragments;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using System.Threading.Tasks;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppNavigationBar : LinearLayout
    {
        Context _context;

        bool _isMain;
        Action _leftAction;
        Action _rightAction;

        /// <summary>
        /// Recomputed on every read as 48dp in pixels. It sets the bar height and both the width
        /// and height of the left and right slots.
        /// </summary>
        int _height => 48.DpToPx();
        /// <summary>
        /// Fade length in milliseconds. The Task.Delay(200) pauses below match it, so one fade ends
        /// before the next starts.
        /// </summary>
        long _animationDuration = 200;

        /// <summary>
        /// A single-argument call resolves to this overload rather than the optional-parameter one,
        /// so that path always builds a non-main bar.
        /// </summary>
        public AppNavigationBar(Context context) : base(context)
        {
            _isMain = false;
            Init(context);
        }

        public AppNavigationBar(Context context, bool isMain = false) : base(context)
        {
            _isMain = isMain;
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            // -1 is MatchParent, so the bar spans the full width of its parent.
            this.LayoutParameters                   = new LayoutParams(-1, _height);
            
            this.SetBackgroundColor(Colors.Blue);

            AddView(Left());
            AddView(Middle());
            AddView(Right());
        }

        LinearLayout _left;
        ImageView _leftIcon;

        LinearLayout Left()
        {
            _left = new LinearLayout(_context)
            {
                LayoutParameters                     = new LayoutParams(_height, _height)
            };

            _left.SetGravity(GravityFlags.Center);
            // Removing the handler before adding it keeps it from being attached twice.
            _left.Click                              -= OnLeftClick;
            _left.Click                              += OnLeftClick;

            _leftIcon = new ImageView(_context)
            {
                LayoutParameters                     = new LayoutParams(18.DpToPx(), 18.DpToPx())
            };
            // Only the left icon is tinted white; the right icon keeps its drawable's own colours.
            _leftIcon.SetColorFilter(Color.White);

            _left.AddView(_leftIcon);

            return _left;
        }

        LinearLayout _middle;
        TextView _title;

        LinearLayout _sort;
        TextView _abc;
        TextView _family;

        LinearLayout _right;
        ImageView _rightIcon;

        LinearLayout Middle()
        {
            // Width 0 with weight 1 makes the middle area fill whatever space the two 48dp slots
            // leave.
            _middle = new LinearLayout(_context)
            {
                LayoutParameters                     = new LayoutParams(0, -1, 1f)
            };

            // A RelativeLayout lets the title and the sort toggle overlap at the same centre
            // point; their alpha and visibility decide which one shows.
            RelativeLayout bottomWrapper = new RelativeLayout(_context)
            {
                LayoutParameters                     = new LayoutParams(-1, -1)
            };

            // -2 is WrapContent. At alpha 0 the title is invisible on the main bar until
            // LeftMenuAnimation or AnimateTitle fades it in.
            _title = new TextView(_context)
            {
                LayoutParameters                     = new RelativeLayout.LayoutParams(-2, -2),
                Alpha                                = 0,
                Gravity                              = GravityFlags.Center
            };
            (_title.LayoutParameters as RelativeLayout.LayoutParams)?.AddRule(LayoutRules.CenterInParent);
            _title.SetTextColor(Color.White);
            _title.SetSize(16f);
            _title.SetFont(Fonts.SemiBold);

            bottomWrapper.AddView(_title);

            //sort
            bottomWrapper.AddView(Sort());

            // Non-main bars drop the toggle from the layout and show the title at full opacity.
            if (!_isMain)
            {
                _sort.Visibility = ViewStates.Gone;
                _title.Alpha = 1;
            }

            _middle.AddView(bottomWrapper);

            return _middle;
        }

        public string Title
        {
            get {
                return _title.Text;
            }

            set
            {
                _title.Text = value;
            }
        }
        
        /// <summary>
        /// Raised only when the user picks a different sort type. The sender is the tapped
        /// TextView.
        /// </summary>
        public event EventHandler<Vissengids.Core.SortType> OnTypeClicked;

        LinearLayout Sort()
        {
            // A 24dp-high bordered pill. The 1dp padding below keeps the options' fill colours
            // inside the border.
            _sort = new LinearLayout(_context)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(-2, 24.DpToPx()),
                Orientation = Orientation.Horizontal,
                Background = Drawables.WhiteBordered
            };
            (_sort.LayoutParameters as RelativeLayout.LayoutParams)?.AddRule(LayoutRules.CenterInParent);

            int px = 1.DpToPx();
            _sort.SetPadding(px, px, px, px);

            _abc = new TextView(_context)
            {
                LayoutParameters        = new LayoutParams(100.DpToPx(), -1),
                Gravity                 = GravityFlags.Center
            };
            _abc.SetSize(16f);
            _abc.SetTextColor(Color.White);
            _abc.SetFont(Fonts.SemiBold);
            _abc.Click              -= OnAbcClick;
            _abc.Click              += OnAbcClick;

            _family = new TextView(_context)
            {
                LayoutParameters        = new LayoutParams(100.DpToPx(), -1),
                Gravity                 = GravityFlags.Center
            };
            _family.SetSize(16f);
            _family.SetTextColor(Color.White);
            _family.SetFont(Fonts.SemiBold);
            _family.Click              -= OnFamilyClick;
            _family.Click              += OnFamilyClick;

            _sort.AddView(_abc);
            _sort.AddView(_family);

            // Sets the initial Abc styling. The null sender means OnTypeClicked is never raised by
            // this call, whatever _currentType held before.
            HandleClick(null, Vissengids.Core.SortType.Abc);

            return _sort;
        }

        void OnAbcClick(object sender, EventArgs e)
        {
            HandleClick(sender, Vissengids.Core.SortType.Abc);
        }

        void OnFamilyClick(object sender, EventArgs e)
        {
            HandleClick(sender, Vissengids.Core.SortType.Family);
        }

        /// <summary>
        /// The last selected sort type. It starts at the enum's default value.
        /// </summary>
        Vissengids.Core.SortType _currentType;

        /// <summary>
        /// Set by LeftMenuAnimation. While true, toggle taps are ignored completely, including the
        /// restyling.
        /// </summary>
        bool _leftMenuOut = false;
        void HandleClick(object sender, Vissengids.Core.SortType type)
        {
            if (_leftMenuOut)
            {
                return;
            }

            // The selected option gets a white fill with blue text and the other gets a blue fill
            // with white text. Restyling happens before the equality check, so repeated taps still
            // repaint.
            _abc.SetBackgroundColor(type == Vissengids.Core.SortType.Abc ? Color.White : Colors.Blue);
            _abc.SetTextColor(type == Vissengids.Core.SortType.Abc ? Colors.Blue : Color.White);

            _family.SetBackgroundColor(type == Vissengids.Core.SortType.Family ? Color.White : Colors.Blue);
            _family.SetTextColor(type == Vissengids.Core.SortType.Family ? Colors.Blue : Color.White);

            // For example, with Abc selected, a Family tap restyles, stores Family and raises the
            // event. A second Family tap stops here.
            if (_currentType == type)
            {
                return;
            }

            _currentType = type;

            // A null sender records the type without notifying subscribers.
            if (sender == null)
            {
                return;
            }

            OnTypeClicked?.Invoke(sender, type);
        }

        public string AbcText
        {
            get {
                return _abc.Text;
            }

            set
            {
                _abc.Text = value;
            }
        }

        public string FamilyText
        {
            get {
                return _family.Text;
            }

            set
            {
                _family.Text = value;
            }
        }

        /// <summary>
        /// The right slot's icon is 24dp, larger than the 18dp left icon.
        /// </summary>
        LinearLayout Right()
        {
            _right = new LinearLayout(_context)
            {
                LayoutParameters  = new LayoutParams(_height, _height)
            };

            _right.SetGravity(GravityFlags.Center);
            _right.Click -= OnRightClick;
            _right.Click += OnRightClick;

            _rightIcon = new ImageView(_context)
            {
                LayoutParameters = new LayoutParams(24.DpToPx(), 24.DpToPx())
            };

            _right.AddView(_rightIcon);

            return _right;
        }

        void OnLeftClick(object sender, EventArgs e)
        {
            // Does nothing until one of the Set...Navigation methods has stored an action.
            _leftAction?.Invoke();
        }

        void OnRightClick(object sender, EventArgs e)
        {
             _rightAction?.Invoke();
        }

        /// <summary>
        /// Each left-side setter replaces both the icon and the previous action, so only one left
        /// action exists at a time.
        /// </summary>
        public void SetMenuNavigation(Action action)
        {
            _leftIcon.SetImageDrawable(Drawables.IconMenu);
            _leftAction = action;
        }

        public void SetBackNavigation(Action action)
        {
            _leftIcon.SetImageDrawable(Drawables.ArrowLeft);
            _leftAction = action;
        }
        public void SetCloseNavigation(Action action)
        {
            _leftIcon.SetImageDrawable(Drawables.IconClose);
            _leftAction = action;
        }

        /// <summary>
        /// The right-side setters share _rightAction, so the last one called decides what a tap
        /// does.
        /// </summary>
        public void SetScanner(Action action)
        {
            _rightIcon.SetImageDrawable(Drawables.IconScanner);
            _rightAction = action;
        }

        public void SetDelete(Action action)
        {
            _rightIcon.SetImageDrawable(Drawables.IconBin);
            _rightAction = action;
        }

        /// <summary>
        /// Only dims the icon to half opacity. A tap still runs _rightAction.
        /// </summary>
        public void CanDelete(bool canExecute)
        {
            _rightIcon.Alpha = canExecute ? 1f : 0.5f;
        }

        public void SetVismaat(Action action)
        {
            _rightIcon.SetImageDrawable(Drawables.IconVismaat);
            _rightAction = action;
        }


        /// <summary>
        /// Async void, so callers cannot await it. The fragment type is compared exactly, so
        /// subclasses match neither branch. For any other fragment only _leftMenuOut changes.
        /// </summary>
        public async void LeftMenuAnimation(bool leftMenuOut, IBaseFragment fragment)
        {
            _leftMenuOut = leftMenuOut;

            if (fragment.GetType() == typeof(HomeFragment))
            {
                if (_leftMenuOut)
                {
                    _sort.Animate().SetDuration(_animationDuration).Alpha(0);
                    _rightIcon.Animate().SetDuration(_animationDuration).Alpha(0);

                    // Waiting out the fade keeps the title from appearing while the toggle is
                    // still visible.
                    await Task.Delay(200);

                    _title.Animate().SetDuration(_animationDuration).Alpha(1);
                }
                else
                {
                    _title.Animate().SetDuration(_animationDuration).Alpha(0);
                    await Task.Delay(200);

                    _sort.Animate().SetDuration(_animationDuration).Alpha(1);
                    _rightIcon.Animate().SetDuration(_animationDuration).Alpha(1);
                }
            }

            // On the scan screen only the right icon fades; the title and toggle are left alone.
            if (fragment.GetType() == typeof(ScanFragment))
            {
                if (_leftMenuOut)
                {
                    _rightIcon.Animate().SetDuration(_animationDuration).Alpha(0);
                }
                else
                {
                    _rightIcon.Animate().SetDuration(_animationDuration).Alpha(1);
                }
            }
        }

        /// <summary>
        /// Awaitable; it completes after 200ms, when the fade has had time to finish.
        /// </summary>
        public async Task AnimateTitle(float alpha)
        {
            _title.Animate().SetDuration(_animationDuration).Alpha(alpha);
            await Task.Delay(200);
        }
    }
}
