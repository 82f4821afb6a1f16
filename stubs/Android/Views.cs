/*
 * Stand-in for Android.Views (views, view groups, layout params, windows, touch and key events),
 * Android.Views.Animations/InputMethods and Android.Animation. Views keep their state (children,
 * visibility, enabled, padding, layout params, click and touch handlers); nothing is measured or
 * drawn, and animations end at once with their final values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Animation;
using Android.Content;
using Android.Device;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        Start = 8388611,
        End = 8388613
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 1,
        HideNavigation = 2,
        Fullscreen = 4
    }

    public enum DescendantFocusability
    {
        BeforeDescendants = 131072,
        AfterDescendants = 262144,
        BlocksDescendants = 393216
    }

    [Flags]
    public enum SoftInput
    {
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum WindowManagerFlags
    {
        NotFocusable = 8,
        Fullscreen = 1024,
        TranslucentStatus = 67108864,
        DrawsSystemBarBackgrounds = int.MinValue
    }

    public enum Keycode
    {
        Back = 4
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        Pointer1Down = 5,
        Pointer1Up = 6,
        Pointer2Down = 261,
        Pointer2Up = 262
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }

        public bool IsTracking { get; private set; }

        public void StartTracking() => IsTracking = true;
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private readonly float[] _x;
        private readonly float[] _y;

        public MotionEvent(MotionEventActions action, float[] x, float[] y)
        {
            Action = action;
            _x = x;
            _y = y;
        }

        public MotionEventActions Action { get; set; }

        public int PointerCount => _x.Length;

        public float GetX() => _x[0];

        public float GetX(int pointerIndex) => _x[pointerIndex];

        public float GetY() => _y[0];

        public float GetY(int pointerIndex) => _y[pointerIndex];
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => From(context);
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private static int _lastId;
        private IOnClickListener _clickListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
        }

        public event EventHandler Click;

        public Context Context { get; }

        public ViewGroup Parent { get; internal set; }

        public virtual int Id { get; set; } = NoId;

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public virtual bool Clickable { get; set; }

        public virtual bool Focusable { get; set; }

        public virtual bool FocusableInTouchMode { get; set; }

        public virtual float Alpha { get; set; } = 1;

        public virtual float TranslationX { get; set; }

        public virtual float TranslationY { get; set; }

        public virtual Drawable Background { get; set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual OverScrollMode OverScrollMode { get; set; }

        public virtual SystemUiFlags SystemUiVisibility { get; set; }

        public virtual bool HorizontalFadingEdgeEnabled { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public int MinimumWidth { get; private set; }

        public int MinimumHeight { get; private set; }

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        /// <summary>
        /// Nothing is laid out: a view is as wide and high as its layout params say in pixels.
        /// </summary>
        public int Width => Math.Max(LayoutParameters?.Width ?? 0, 0);

        /// <summary>
        /// Like Width, this comes only from the layout params, so MatchParent, WrapContent or
        /// missing params give 0, where Android gives the size from the last layout pass.
        /// </summary>
        public int Height => Math.Max(LayoutParameters?.Height ?? 0, 0);

        public bool IsInEditMode => false;

        public View RootView => Parent == null ? this : Parent.RootView;

        public IBinder WindowToken => RootView.Window?.Token;

        /// <summary>
        /// Set on the root view of a window.
        /// </summary>
        internal Window Window { get; set; }

        internal IOnTouchListener TouchListener { get; private set; }

        internal bool IsClickTarget => Click != null || _clickListener != null;

        public static int GenerateViewId() => Interlocked.Increment(ref _lastId);

        /// <summary>
        /// Android returns left plus translationX; with no layout there is no left here, so this is
        /// TranslationX alone, and SetX writes it straight through.
        /// </summary>
        public float GetX() => TranslationX;

        public void SetX(float x) => TranslationX = x;

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;

        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetFadingEdgeLength(int length)
        {
        }

        public void Invalidate()
        {
        }

        public void ClearFocus()
        {
        }

        /// <summary>
        /// Android leaves out the area covered by the status bar and other window decor. This stub
        /// fills the whole display, so a keyboard or status bar height worked out from the
        /// difference comes to 0.
        /// </summary>
        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            var metrics = Phone.Resources.DisplayMetrics;
            outRect.Set(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        public bool Post(Action action)
        {
            Phone.Post(action);
            return true;
        }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public void SetOnClickListener(IOnClickListener l) => _clickListener = l;

        public void SetOnTouchListener(IOnTouchListener l) => TouchListener = l;

        /// <summary>
        /// Both the Click event and the listener run here and are stored separately. In
        /// Xamarin.Android, the Click event is wired through the same single click listener, so
        /// setting one replaces the other.
        /// </summary>
        public virtual bool PerformClick()
        {
            if (!IsClickTarget)
            {
                return false;
            }
            Click?.Invoke(this, EventArgs.Empty);
            _clickListener?.OnClick(this);
            return true;
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>
        /// Android's findViewById returns null for NoId. Here a lookup of NoId matches the first
        /// view, depth first, that still has the default Id.
        /// </summary>
        public T FindViewById<T>(int id) where T : View => Find(id) as T;

        internal virtual View Find(int id) => Id == id ? this : null;

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }
    }

    public abstract class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        public int ChildCount => _children.Count;

        public DescendantFocusability DescendantFocusability { get; set; }

        internal IReadOnlyList<View> Children => _children;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            // Android throws IllegalStateException here, not InvalidOperationException.
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            }
            // An index above ChildCount is clamped to the end, whereas Android throws
            // IndexOutOfBoundsException; a negative index appends in both.
            _children.Insert(index < 0 || index > _children.Count ? _children.Count : index, child);
            child.Parent = this;
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child);
        }

        public virtual void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children.ToList())
            {
                RemoveView(child);
            }
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        internal override View Find(int id) => base.Find(id) ?? _children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerFlags Flags { get; set; }

        public GravityFlags Gravity { get; set; }

        public float HorizontalMargin { get; set; }

        public float VerticalMargin { get; set; }
    }

    /// <summary>
    /// The window of an activity or dialog: a decor view that holds the content view.
    /// </summary>
    public sealed class Window : Java.Lang.Object
    {
        private readonly FrameLayout _decor;

        internal Window(Context context)
        {
            _decor = new FrameLayout(context) { Window = this };
        }

        public View DecorView => _decor;

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public Color StatusBarColor { get; private set; }

        internal IBinder Token { get; } = new Binder();

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetBackgroundDrawable(Drawable drawable) => _decor.Background = drawable;

        public void SetStatusBarColor(Color color) => StatusBarColor = color;

        internal void SetContentView(View view)
        {
            _decor.RemoveAllViews();
            _decor.AddView(view);
        }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        public void GetSize(Point outSize)
        {
            var metrics = Phone.Resources.DisplayMetrics;
            outSize.Set(metrics.WidthPixels, metrics.HeightPixels);
        }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    /// <summary>
    /// Sets the values at once.
    /// </summary>
    public sealed class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;

        internal ViewPropertyAnimator(View view)
        {
            _view = view;
        }

        /// <summary>
        /// The duration is ignored, since each property change is applied at once.
        /// </summary>
        public ViewPropertyAnimator SetDuration(long duration) => this;

        public ViewPropertyAnimator Alpha(float value)
        {
            _view.Alpha = value;
            return this;
        }
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : ITimeInterpolator
    {
    }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => input;
    }

    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        private readonly float _factor;

        public DecelerateInterpolator(float factor)
        {
            _factor = factor;
        }

        public float GetInterpolation(float input) => (float)(1 - Math.Pow(1 - input, 2 * _factor));
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        Go = 2,
        Search = 3,
        Next = 5,
        Done = 6
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    /// <summary>
    /// There is no soft keyboard: hiding it always succeeds.
    /// </summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}

namespace Android.Animation
{
    public interface ITimeInterpolator : IJavaObject
    {
        float GetInterpolation(float input);
    }

    /// <summary>
    /// An animation ends on the next frame after it starts, as the UI thread's next message:
    /// listeners hear start, then the final value and end.
    /// </summary>
    public abstract class Animator : Java.Lang.Object
    {
        private readonly List<IAnimatorListener> _listeners = new List<IAnimatorListener>();

        public interface IAnimatorListener : IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }

        public event EventHandler AnimationEnd;

        public bool IsRunning { get; private set; }

        public long Duration { get; protected set; }

        public ITimeInterpolator Interpolator { get; private set; }

        public void AddListener(IAnimatorListener listener) => _listeners.Add(listener);

        /// <summary>
        /// Drops every listener, the AnimationEnd handlers among them.
        /// </summary>
        public void RemoveAllListeners()
        {
            _listeners.Clear();
            AnimationEnd = null;
        }

        public virtual void SetInterpolator(ITimeInterpolator value) => Interpolator = value;

        /// <summary>
        /// Duration and Interpolator are stored but never used. Start always finishes on the next
        /// posted message with the last value, however long the duration.
        /// </summary>
        public virtual void Start()
        {
            IsRunning = true;
            foreach (var listener in _listeners.ToList())
            {
                listener.OnAnimationStart(this);
            }
            Phone.Post(() =>
            {
                if (IsRunning)
                {
                    Apply();
                    End();
                }
            });
        }

        public virtual void Cancel()
        {
            if (IsRunning)
            {
                foreach (var listener in _listeners.ToList())
                {
                    listener.OnAnimationCancel(this);
                }
                End();
            }
        }

        public virtual void End()
        {
            if (!IsRunning)
            {
                return;
            }
            IsRunning = false;
            foreach (var listener in _listeners.ToList())
            {
                listener.OnAnimationEnd(this);
            }
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        protected abstract void Apply();
    }

    public class ValueAnimator : Animator
    {
        private readonly List<IAnimatorUpdateListener> _updateListeners = new List<IAnimatorUpdateListener>();
        private protected float[] Values;

        public interface IAnimatorUpdateListener : IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public object AnimatedValue { get; protected set; }

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { Values = values };

        public virtual ValueAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void AddUpdateListener(IAnimatorUpdateListener listener) => _updateListeners.Add(listener);

        protected override void Apply()
        {
            AnimatedValue = Values.Length > 0 ? Values[Values.Length - 1] : 0f;
            SetTarget((float)AnimatedValue);
            foreach (var listener in _updateListeners.ToList())
            {
                listener.OnAnimationUpdate(this);
            }
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        private protected virtual void SetTarget(float value)
        {
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        private Java.Lang.Object _target;
        private string _propertyName;

        /// <summary>
        /// Moves a view's translationX, translationY or alpha to the last value.
        /// </summary>
        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            return new ObjectAnimator { _target = target, _propertyName = propertyName, Values = values };
        }

        public new ObjectAnimator SetDuration(long duration)
        {
            base.SetDuration(duration);
            return this;
        }

        private protected override void SetTarget(float value)
        {
            if (_target is Android.Views.View view)
            {
                // Any other property name, or a target that is not a View, is ignored. Android
                // instead looks up a setter by name and logs an error when none is found.
                switch (_propertyName)
                {
                    case "translationX":
                        view.TranslationX = value;
                        break;
                    case "translationY":
                        view.TranslationY = value;
                        break;
                    case "alpha":
                        view.Alpha = value;
                        break;
                }
            }
        }
    }

    public sealed class AnimatorSet : Animator
    {
        private readonly List<Animator> _children = new List<Animator>();

        public sealed class Builder : Java.Lang.Object
        {
            private readonly AnimatorSet _set;

            internal Builder(AnimatorSet set)
            {
                _set = set;
            }

            public Builder With(Animator anim) => _set.Add(anim);

            /// <summary>
            /// With, After and Before all just add the animator once, so no order is kept. Android
            /// runs an After animator before the one passed to Play, and a Before animator after
            /// it.
            /// </summary>
            public Builder After(Animator anim) => _set.Add(anim);

            public Builder Before(Animator anim) => _set.Add(anim);
        }

        public Builder Play(Animator anim) => Add(anim);

        private Builder Add(Animator anim)
        {
            if (!_children.Contains(anim))
            {
                _children.Add(anim);
            }
            return new Builder(this);
        }

        public override void Cancel()
        {
            foreach (var child in _children)
            {
                child.Cancel();
            }
            base.Cancel();
        }

        /// <summary>
        /// The set's own End runs right after this loop, in the same message, while each child
        /// finishes one message later. So listeners on the set hear the end before the children
        /// reach their final values. In Android, a set ends only after all its children have ended.
        /// </summary>
        protected override void Apply()
        {
            foreach (var child in _children)
            {
                child.Start();
            }
        }
    }
}
