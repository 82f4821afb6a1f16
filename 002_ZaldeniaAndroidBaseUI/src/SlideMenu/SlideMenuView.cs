/*
 * Shows a content view with a left and a right menu, revealed by animation or by dragging from a
 * screen edge, in one of two modes. In Default mode the menus lie beneath the content, the content
 * view itself is translated, and the unused menu is Gone. In Slide mode the three views sit side
 * by side in one wide RelativeLayout inside a FrameLayout, and that whole strip is translated.
 * SetContent must run first, because it builds every view the other methods use. Edge touches are
 * claimed in OnInterceptTouchEvent, tracked in OnTouchEvent, and settled through ShowLeftMenu or
 * ShowRightMenu, which drive the shared animator and raise OnPositionChanged.
 */
using System;
using Android.App;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.Base.UI.SlideMenu
{
    public class SlideMenuView : RelativeLayout
    {
        private Context _context = null;
        private LayoutInflater _inflater = null;

        #region Layout

        /// <summary>
        /// Duration in milliseconds of every menu animation, passed to AnimateLayout as speed.
        /// </summary>
        public const int _layoutSpeed = 250;

        /// <summary>
        /// Left has the same value as Default, so it selects the stacked layout and is matched by
        /// every Default case.
        /// </summary>
        public enum SlideMode
        {
            Default,
            Slide,
            Left = Default
        }

        private SlideMode _mode = SlideMode.Default;

        /// <summary>
        /// Set only while CloseAll runs, so a nested CloseAll call does nothing.
        /// </summary>
        private bool _isClosing = false;

        /// <summary>
        /// Menu widths are the screen width minus the offsets, so a strip of content stays visible
        /// beside an open menu. With a 1080 px screen at density 3 and the 50 dp default, each is
        /// 1080 - 150 = 930 px.
        /// </summary>
        private int _leftMenuWidth;
        private int _rightMenuWidth;

        private int _leftOffset;
        private int _rightOffset;

        private int _contentWidth;
        private int _parentWidth;

        private RelativeLayout _parentView;
        private ViewGroup _contentView;
        private ViewGroup _leftMenuView;
        private ViewGroup _rightMenuView;
        /// <summary>
        /// Empty view the size of the content. It is shown over the content while a menu is out and
        /// is moved to the content's X by ShowOverlay.
        /// </summary>
        private ViewGroup _contentOverlay;

        private FrameLayout _wrapper;

		/// <summary>
		/// Set when an animation starts, not when it ends, so toggles and touch logic already see
		/// the target state while the menu is still moving.
		/// </summary>
		public bool LeftMenuOut { get; private set; } = false;
		public bool RightMenuOut { get; private set; } = false;


        #endregion Layout


        #region Actions

        /// <summary>
        /// While a side is disabled, its Show method does nothing, so that side can neither open
        /// nor close. CaptureMovementCheck reads these flags only when no menu is out.
        /// </summary>
        private bool _leftEnabled = true;
        private bool _rightEnabled = true;

        /// <summary>
        /// A field that hides the inherited View property within this type. Only
        /// OnInterceptTouchEvent reads it, so false stops edge drags from being claimed but leaves
        /// toggles and CloseAll working.
        /// </summary>
        public bool Enabled = true;
        
		/// <summary>
		/// Raised with a null sender and the percentage computed in OnPositionChange.
		/// </summary>
		public event EventHandler<float> OnPositionChanged;

        #endregion Actions


        #region Animations

        private class SmoothInterpolator : Java.Lang.Object, ITimeInterpolator
        {
            /// <summary>
            /// Quintic ease-out: 0 maps to 0, 1 maps to 1, and 0.5 maps to 1 - 0.5^5 = 0.96875.
            /// Most of the travel therefore happens early, and the motion slows into its end.
            /// </summary>
            public float GetInterpolation(float input)
            {
                return (float)Math.Pow(input - 1, 5) + 1;
            }
        }

        #endregion Animations
        
        public SlideMenuView(Context context) : base(context)
        {
            _context = context;
            _inflater = LayoutInflater.FromContext(_context);
        }

		/// <summary>
		/// Changes only the mode read by the touch and show methods. Views already laid out by
		/// SetContent keep the arrangement of the mode they were built with.
		/// </summary>
		public void SetSlideMode(SlideMode mode)
        {

            _mode = mode;
        }

        /// <summary>
        /// Call once before any toggle or touch. It computes every width, attaches the views and
        /// sets their starting positions. Offsets are given in dp.
        /// </summary>
        public void SetContent(ViewGroup content, ViewGroup leftMenu, ViewGroup rightMenu, int leftOffsetDP = 50, int rightOffsetDP = 50, SlideMode mode = SlideMode.Default)
        {
            _mode = mode;
            _leftOffset = DpToPx(leftOffsetDP);
            _rightOffset = DpToPx(rightOffsetDP);

            _leftMenuWidth = GetScreenWidth() - _leftOffset;
            _rightMenuWidth = GetScreenWidth() - _rightOffset;
            _contentWidth = GetScreenWidth();

            _parentView = new RelativeLayout(_context);

            RelativeLayout.LayoutParams pParams = new RelativeLayout.LayoutParams(_contentWidth, ViewGroup.LayoutParams.MatchParent);
            RelativeLayout.LayoutParams cParams = new RelativeLayout.LayoutParams(_contentWidth, ViewGroup.LayoutParams.MatchParent);
            RelativeLayout.LayoutParams lParams = new RelativeLayout.LayoutParams(_leftMenuWidth, ViewGroup.LayoutParams.MatchParent);
            RelativeLayout.LayoutParams rParams = new RelativeLayout.LayoutParams(_rightMenuWidth, ViewGroup.LayoutParams.MatchParent);

            switch (mode)
            {
                case SlideMode.Default:

                    // In Default mode the right menu is pinned to the parent's right edge, so
                    // moving the content left uncovers it. The left menu stays at the left edge.
                    rParams.AddRule(LayoutRules.AlignParentRight);

                    break;

                case  SlideMode.Slide:
                    _wrapper = new FrameLayout(_context);
                    _wrapper.LayoutParameters = new ViewGroup.LayoutParams(_contentWidth + _leftMenuWidth + _rightMenuWidth, ViewGroup.LayoutParams.MatchParent);

                    // In the example the strip is 930 + 1080 + 930 = 2940 px wide, and the wrapper
                    // is given the same width.
                    _parentWidth = _leftMenuWidth + _rightMenuWidth + _contentWidth;

                    pParams = new RelativeLayout.LayoutParams(_parentWidth, ViewGroup.LayoutParams.MatchParent);
                    break;
            }

            _parentView.LayoutParameters = pParams;

            _leftMenuView = leftMenu;
            _leftMenuView.LayoutParameters = lParams;

            _rightMenuView = rightMenu;
            _rightMenuView.LayoutParameters = rParams;

            _contentView = content;
            _contentView.LayoutParameters = cParams;
            _contentOverlay = new LinearLayout(Context)
            {

                LayoutParameters = cParams,

                Visibility = ViewStates.Gone
            };

            if (mode == SlideMode.Slide)
            {
                AddView(_wrapper);
                _wrapper.AddView(_parentView);
            }
            else
                AddView(_parentView);

            // The order of adding sets drawing order. The menus go first so the content covers
            // them in Default mode, and the overlay goes last so it lies above the content.
            _parentView.AddView(_rightMenuView);
            _parentView.AddView(_leftMenuView);
            _parentView.AddView(_contentView);
            _parentView.AddView(_contentOverlay);

            if (mode == SlideMode.Slide)
            {
                // In the example the left menu starts at 0, the content at 930 and the right menu
                // at 2010. Moving the strip to -930 puts the content on screen, and
                // OnPositionChange reports that starting point.
                _leftMenuView.SetX(0);
                _contentView.SetX(_leftMenuWidth);
                _contentOverlay.SetX(_leftMenuWidth);
                _rightMenuView.SetX(_leftMenuWidth + _contentWidth);
                _parentView.SetX(-_leftMenuWidth);
                OnPositionChange();
            }
			else
			{
				// Both menus start hidden. ShowLeftMenu, ShowRightMenu and DefaultTouch make the
				// needed one visible.
				_leftMenuView.Visibility = ViewStates.Gone;
				_rightMenuView.Visibility = ViewStates.Gone;
			}
        }

        public void SetLeftEnabled(bool enable)
        {
            _leftEnabled = enable;
        }

        public void SetRightEnabled(bool enable)
        {
            _rightEnabled = enable;
        }

        public void ToggleLeftMenu()
        {
            ShowLeftMenu(!LeftMenuOut);
        }

        public void ToggleRightMenu()
        {

            ShowRightMenu(!RightMenuOut);
        }

        /// <summary>
        /// Closes the right menu, then the left. Each call restarts the shared animator, so if both
        /// flags are set, only the second animation keeps running, though each call clears its own
        /// flag.
        /// </summary>
        public void CloseAll()
        {
            if (_isClosing == false)
            {
                _isClosing = true;
                if (RightMenuOut)
                    ShowRightMenu(false);

                if (LeftMenuOut)
                    ShowLeftMenu(false);
                _isClosing = false;
            }
        }

        /// <summary>
        /// The target is the content's X in Default mode (930 open, 0 closed) or the strip's X in
        /// Slide mode (0 open, -930 closed). Animations start from the view's current X, so a
        /// release in mid-drag continues from where the finger stopped.
        /// </summary>
        private void ShowLeftMenu(bool show)
        {
            if (_leftEnabled)
            {
                switch (_mode)
                {
                    case SlideMode.Default:
                        // Default mode keeps one menu visible beneath the content, so this hides
                        // the right menu and clears its flag.
                        _leftMenuView.Visibility = ViewStates.Visible;
                        _rightMenuView.Visibility = ViewStates.Gone;
                        RightMenuOut = false;
                        if (show)
                        {
                            AnimateLayout(_contentView, _contentView.GetX(), _leftMenuWidth, _layoutSpeed, "translationX", null,
                                () =>
                                {
                                    ShowOverlay(true);
                                });
                            LeftMenuOut = true;
                        }
                        else
                        {

                            AnimateLayout(_contentView, _contentView.GetX(), 0, _layoutSpeed, "translationX", null,
                                () =>
                                {
                                    ShowOverlay(false);
                                    // The menu is hidden only after the content has covered it
                                    // again.
                                    _leftMenuView.Visibility = ViewStates.Gone;
                                });
                            LeftMenuOut = false;
                        }
                        break;

                    case SlideMode.Slide:
                        if (show)
                        {
                            AnimateLayout(_parentView, _parentView.GetX(), 0, _layoutSpeed, "translationX", null,
                                () =>
                                {
                                    ShowOverlay(true);
                                });
                            LeftMenuOut = true;
                        }
                        else
                        {
                            AnimateLayout(_parentView, _parentView.GetX(), -_leftMenuWidth, _layoutSpeed, "translationX", null,
                                () =>
                                {
                                    ShowOverlay(false);
                                });
                            LeftMenuOut = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors ShowLeftMenu. In Slide mode the open position is -(930 + 1080 - 150) = -1860.
        /// That puts the right menu at 150..1080 on screen and leaves a 150 px strip of content at
        /// the left.
        /// </summary>
        private void ShowRightMenu(bool show)
        {
            if (_rightEnabled)
            {
                switch (_mode)
                {
                    case SlideMode.Default:
                        if (show)
                        {
                            _leftMenuView.Visibility = ViewStates.Gone;
                            _rightMenuView.Visibility = ViewStates.Visible;
                            LeftMenuOut = false;
                            AnimateLayout(_contentView, _contentView.GetX(), -_rightMenuWidth, _layoutSpeed, "translationX", null,
                                () =>
                                {
                                    ShowOverlay(true);
                                });
                            RightMenuOut = true;
                        }
                        else
                        {

                            AnimateLayout(_contentView, _contentView.GetX(), 0, _layoutSpeed, "translationX", null,
                                () =>
                                {
                                    ShowOverlay(false);
                                    _rightMenuView.Visibility = ViewStates.Gone;
                                });
                            RightMenuOut = false;
                        }
                        break;

                    case SlideMode.Slide:
                        if (show)
                        {
                            AnimateLayout(_parentView, _parentView.GetX(), -(_leftMenuWidth + _contentWidth - _rightOffset), _layoutSpeed, "translationX", null,
                                () =>
                                {
                                    ShowOverlay(true);
                                });
                            RightMenuOut = true;
                        }
                        else
                        {
                            AnimateLayout(_parentView, _parentView.GetX(), -_leftMenuWidth, _layoutSpeed, "translationX", null,
                                () =>
                                {
                                    ShowOverlay(false);
                                });
                            RightMenuOut = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Moves the overlay to the content's current X before showing or hiding it. The animation
        /// end callbacks call it, after the content has stopped.
        /// </summary>
        private void ShowOverlay(bool enabled)
        {
            if (_contentView != null && _contentOverlay != null)
            {
                _contentOverlay.SetX(_contentView.GetX());
                _contentOverlay.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Claims the gesture only for a single-pointer Down that CaptureMovementCheck accepts.
        /// Returning true routes the rest of the gesture to OnTouchEvent; false leaves it to the
        /// children.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (Enabled)
            {
                if (ev.PointerCount == 1)
                {
                    return CaptureMovementCheck(ev);
                }
            }

            return false;
        }

        private enum Direction
        {
            Idle = -1,
            Left = 0,
            Right = 1
        }

        /// <summary>
        /// Multiplies by the application's display density and truncates, so 15 dp at density 2.625
        /// gives 39 px.
        /// </summary>
        private static int DpToPx(int dp)
        {
            return (int)(dp * Application.Context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// Width of the edge strip in which a drag may start, fixed when the view is created.
        /// </summary>
        private int _bezelArea = DpToPx(15);
        private Direction _dir = Direction.Idle;


        /// <summary>
        /// Gesture state shared by CaptureMovementCheck, SlideTouch and DefaultTouch: the Down X,
        /// the latest X, and the translation applied during the drag.
        /// </summary>
        private float startpos;
        private float move;
        private float dif;
        /// <summary>
        /// Signed travel since Down, in pixels; positive means rightward.
        /// </summary>
        private int _traveledDistance = 0;

        /// <summary>
        /// Release threshold in raw pixels, not dp.
        /// </summary>
        private const int _maxX = 80;

        /// <summary>
        /// Width in pixels of the default display. It is read again on every call, including the
        /// right-bezel check on each Down.
        /// </summary>
        private static int GetScreenWidth()
        {
            Display d = Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay;
            Point p = new Point();
            d.GetSize(p);

            return p.X;
        }

        /// <summary>
        /// On Down, decides which drag may start and stores it in _dir; other actions return false
        /// without changing state. With no menu out, either bezel starts a drag if its side is
        /// enabled. With one menu out, only the opposite bezel counts, because dragging from it
        /// closes that menu. For example, with the left menu out, a Down at X 1050 on a 1080 px
        /// screen with a 45 px bezel gives Direction.Right.
        /// </summary>
        private bool CaptureMovementCheck(MotionEvent ev)
        {
            if (ev.Action == MotionEventActions.Down)
            {
                startpos = ev.GetX();
                dif = 0f;
                move = 0f;

                if (LeftMenuOut == false && RightMenuOut == false)
                {
                    if (startpos <= _bezelArea)
                    {
                        if (_leftEnabled)
                        {
                            _dir = Direction.Left;
                            return true;
                        }
                        else
                            return false;
                    }
                    else if (startpos >= GetScreenWidth() - _bezelArea)
                    {
                        if (_rightEnabled)
                        {
                            _dir = Direction.Right;
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else if (LeftMenuOut && RightMenuOut == false)
                {
                    if (startpos >= GetScreenWidth() - _bezelArea)
                    {
                        _dir = Direction.Right;
                        return true;
                    }
                    else
                        return false;
                }
                else if (RightMenuOut && LeftMenuOut == false)
                {
                    if (startpos <= _bezelArea)
                    {
                        _dir = Direction.Left;
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    // Reached only when both flags are set; no drag may start then.
                    _dir = Direction.Idle;
                    return false;
                }
            }

            return false;
        }


        #region Animation
        
        /// <summary>
        /// One animator serves all views, so starting any animation stops the previous one.
        /// </summary>
        private ObjectAnimator _animator;

        /// <summary>
        /// Animates the named float property of layout from moveFrom to moveTo over speed ms with
        /// the ease-out interpolator. It raises OnPositionChanged on each frame and at the end,
        /// then calls the optional callbacks.
        /// </summary>
        private void AnimateLayout(Java.Lang.Object layout, float moveFrom, float moveTo, int speed,
            string name = "translationX", System.Action update = null, System.Action complete = null)
        {
            if (_animator != null)
            {
                // Without its listeners, so that the cancelled animation's end does not undo the new one.
                _animator.RemoveAllListeners();
                _animator.Cancel();
                _animator = null;
            }
            _animator = ObjectAnimator.OfFloat(layout, name, moveFrom, moveTo);

            _animator.SetInterpolator(_interpolator);
            _animator.SetDuration(speed);
            _animator.Update += (sender, e) =>
            {
                OnPositionChange();
                update?.Invoke();
            };
            _animator.AnimationEnd += (sender, e) =>
            {
                OnPositionChange();
                complete?.Invoke();
            };
            _animator.Start();
        }

        private ITimeInterpolator _interpolator = new SmoothInterpolator();

        #region Moving logic

        /// <summary>
        /// Slide-mode drag handler that moves the whole strip. Returning true on Down keeps the
        /// gesture coming here. After that, the result is true only while a direction is active, so
        /// it turns false on Up.
        /// </summary>
        private bool SlideTouch(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                CaptureMovementCheck(e);
                return true;
            }
            else if (e.Action == MotionEventActions.Move)
            {
                move = e.GetX();
                _traveledDistance = (int)Math.Round(move - startpos);


                if (_dir == Direction.Left)
                {
                    if (LeftMenuOut == false && RightMenuOut == false)
                    {
                        // Dragging right from closed: 300 px of travel moves the strip from -930
                        // to -630. The cap at 0 stops the left menu at fully open.
                        dif = (-_leftMenuWidth) + _traveledDistance;
                        if (dif > 0) dif = 0;
                    }
                    else if (RightMenuOut && LeftMenuOut == false)
                    {
                        // Starts from the right-open position, -1860 in the example, with no cap.
                        dif = (-(_leftMenuWidth + _contentWidth - _rightOffset)) + _traveledDistance;
                    }
                }
                else if (_dir == Direction.Right)
                {
                    if (LeftMenuOut == false && RightMenuOut == false)
                    {
                        dif = (-_leftMenuWidth) + _traveledDistance;
                    }
                    else if (LeftMenuOut && RightMenuOut == false)
                    {
                        dif = _traveledDistance;
                    }

                    // Whatever the starting state, the strip may not pass left of the right-open
                    // position.
                    if (dif < -(_leftMenuWidth + _contentWidth - _rightOffset))
                    {
                        dif = -(_leftMenuWidth + _contentWidth - _rightOffset);
                    }
                }

                if (_dir == Direction.Left || _dir == Direction.Right)
                {
                    _parentView.TranslationX = dif;
                    OnPositionChange();
                }
            }
            else if (e.Action == MotionEventActions.Up)
            {
                if (_dir == Direction.Left)
                {
                    if (LeftMenuOut == false && RightMenuOut == false)
                    {
                        // A drag must pass 80 px toward the other state to switch; otherwise the
                        // menu animates back. Here 120 px of travel opens the left menu, while 60
                        // px closes it again.
                        ShowLeftMenu(_traveledDistance > _maxX);
                    }
                    else if (RightMenuOut && LeftMenuOut == false)
                    {
                        ShowRightMenu(_traveledDistance <= _maxX);
                    }
                }
                else if (_dir == Direction.Right)
                {
                    if (LeftMenuOut == false && RightMenuOut == false)
                    {
                        // Leftward travel is negative, so the right menu opens only after more
                        // than 80 px to the left.
                        ShowRightMenu(_traveledDistance < -_maxX);
                    }
                    else if (LeftMenuOut && RightMenuOut == false)
                    {
                        ShowLeftMenu(_traveledDistance >= -_maxX);
                    }
                }
                _dir = Direction.Idle;
            }
            return _dir == Direction.Left || _dir == Direction.Right;
        }

        /// <summary>
        /// Default-mode counterpart of SlideTouch. It moves only the content view and makes visible
        /// the menu the content is uncovering.
        /// </summary>
        private bool DefaultTouch(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                CaptureMovementCheck(e);
                return true;
            }
            else if (e.Action == MotionEventActions.Move)
            {
                move = e.GetX();
                _traveledDistance = (int)Math.Round(move - startpos);


                if (_dir == Direction.Left)
                {
                    if (LeftMenuOut == false && RightMenuOut == false)
                    {
                        _leftMenuView.Visibility = ViewStates.Visible;
                        _rightMenuView.Visibility = ViewStates.Gone;
                        dif = _traveledDistance;
                        if (dif < 0) dif = 0;
                        // Clamped between closed (0) and left-open (930 in the example).
                        if (dif > _leftMenuWidth) dif = _leftMenuWidth;
                    }
                    else if (RightMenuOut && LeftMenuOut == false)
                    {
                        _leftMenuView.Visibility = ViewStates.Gone;
                        _rightMenuView.Visibility = ViewStates.Visible;
                        // Starts from the right-open offset, -930, moving right, and is capped at
                        // 0 so the content cannot pass closed.
                        dif = -_rightMenuWidth + _traveledDistance;
                        if (dif > 0) dif = 0;
                    }
                }
                else if (_dir == Direction.Right)
                {
                    if (RightMenuOut == false && LeftMenuOut == false)
                    {
                        _leftMenuView.Visibility = ViewStates.Gone;
                        _rightMenuView.Visibility = ViewStates.Visible;
                        dif = _traveledDistance;
                        // The floor is the right-open offset; no upper bound applies here.
                        if (dif < -_rightMenuWidth) dif = -_rightMenuWidth;
                    }
                    else if (LeftMenuOut && RightMenuOut == false)
                    {
                        _leftMenuView.Visibility = ViewStates.Visible;
                        _rightMenuView.Visibility = ViewStates.Gone;
                        // Starts from the left-open offset moving left, clamped to
                        // 0..leftMenuWidth.
                        dif = _leftMenuWidth + _traveledDistance;
                        if (dif < 0) dif = 0;
                        if (dif > _leftMenuWidth) dif = _leftMenuWidth;
                    }
                }

                if (_dir == Direction.Left || _dir == Direction.Right)
                {
                    _contentView.TranslationX = dif;
                }
            }
            else if (e.Action == MotionEventActions.Up)
            {
                if (_dir == Direction.Left)
                {
                    if (LeftMenuOut == false && RightMenuOut == false)
                    {
                        ShowLeftMenu(_traveledDistance > _maxX);
                    }
                    else if (RightMenuOut && LeftMenuOut == false)
                    {
                        ShowRightMenu(_traveledDistance <= _maxX);
                    }
                }
                else if (_dir == Direction.Right)
                {
                    if (LeftMenuOut == false && RightMenuOut == false)
                    {
                        ShowRightMenu(_traveledDistance < -_maxX);
                    }
                    else if (LeftMenuOut && RightMenuOut == false)
                    {
                        ShowLeftMenu(_traveledDistance >= -_maxX);
                    }
                }
                _dir = Direction.Idle;
            }
            return _dir == Direction.Left || _dir == Direction.Right;
        }

        #endregion Moving logic

        #endregion Animation

        /// <summary>
        /// Reports X as a percentage of -(leftMenuWidth + contentWidth), using the strip in Slide
        /// mode and the content otherwise. With a divisor of -2010, Slide mode gives about 46.3
        /// when closed, 0 with the left menu out and about 92.5 with the right menu out. Default
        /// mode gives 0 when closed, about -46.3 with the left out and about 46.3 with the right
        /// out.
        /// </summary>
        private void OnPositionChange()
        {
            int maxX = 0;

            if (_mode == SlideMode.Slide)
            {
                float posX = _parentView.GetX();
                maxX = -(_leftMenuWidth + _contentWidth);

                float toR = (posX / maxX) * 100.0f;
                

                OnPositionChanged?.Invoke(null, toR);
            }
            else
            {
                float posX = _contentView.GetX();
                maxX = -(_leftMenuWidth + _contentWidth);

                float toR = (posX / maxX) * 100.0f;
                
                OnPositionChanged?.Invoke(null, toR);
            }
        }

        /// <summary>
        /// Receives the gesture after OnInterceptTouchEvent returns true, or when no child consumes
        /// the events, and passes it to the handler for the current mode.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (_mode)
            {
                case SlideMode.Default:
                    return DefaultTouch(e);
                case SlideMode.Slide:
                    return SlideTouch(e);
            }

            return false;
        }
    }
}
