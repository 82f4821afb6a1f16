/*
 * Stand-in for Android.Widget, Android.Webkit, Android.Text and the support library's widgets
 * (RecyclerView, ViewPager, NestedScrollView, SwitchCompat, Snackbar). Widgets keep their state
 * (text, checked, image, adapter rows, loaded HTML) for the phone to show and touch; a
 * RecyclerView creates and binds a row for every item of its adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Device;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public enum LayoutRules
    {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15
    }

    public class TextView : View
    {
        private string _text = "";
        private Java.Lang.ICharSequence _formatted;
        private Color _textColor = Color.Black;

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => _text;
            set
            {
                _text = value ?? "";
                _formatted = null;
                TextChanged?.Invoke(this, new TextChangedEventArgs(_text));
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => _formatted ?? new Java.Lang.String(_text);
            set
            {
                Text = value?.ToString();
                _formatted = value;
            }
        }

        public virtual string Hint { get; set; }

        public GravityFlags Gravity { get; set; }

        public Typeface Typeface { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public float TextSize { get; private set; }

        public ColorStateList TextColors => new ColorStateList(new[] { new int[0] }, new int[] { _textColor });

        public InputTypes InputType { get; set; }

        public ImeAction ImeOptions { get; set; }

        public ITransformationMethod TransformationMethod { get; set; }

        public void SetTextColor(Color color) => _textColor = color;

        /// <summary>
        /// Ignores the color, unlike Android, which applies it to the hint text.
        /// </summary>
        public void SetHintTextColor(Color color)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Phone.Resources.DisplayMetrics);

        /// <summary>
        /// Does nothing here, while Android keeps the view to one line of text.
        /// </summary>
        public void SetSingleLine()
        {
        }

        /// <summary>
        /// Ignores the flag, unlike Android, which shows or hides the cursor of an editable view.
        /// </summary>
        public void SetCursorVisible(bool visible)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public abstract class CompoundButton : Button
    {
        private bool _checked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public virtual void Toggle() => Checked = !Checked;

        /// <summary>
        /// A touch toggles the button before its click handlers run.
        /// </summary>
        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // Always true, unlike Android, which returns whether a click listener handled the
            // click.
            return true;
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public override void Toggle() => Checked = true;
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            public static ScaleType CenterCrop { get; } = new ScaleType();
            public static ScaleType Matrix { get; } = new ScaleType();
        }

        public Drawable Drawable { get; private set; }

        public Matrix ImageMatrix { get; set; } = new Matrix();

        /// <summary>
        /// What the view shows: a drawable's name, an image URL or a bitmap.
        /// </summary>
        internal string Source { get; set; }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            Source = drawable?.ToString();
        }

        /// <summary>
        /// Ignores the scale type, which Android uses to fit the image into the view.
        /// </summary>
        public void SetScaleType(ScaleType scaleType)
        {
        }

        public void SetAdjustViewBounds(bool adjustViewBounds)
        {
        }

        /// <summary>
        /// Neither overload tints the image, unlike Android, which applies the color filter when
        /// drawing.
        /// </summary>
        public void SetColorFilter(Color color)
        {
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; }
        }

        public Orientation Orientation { get; set; }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public Dictionary<LayoutRules, int> Rules { get; } = new Dictionary<LayoutRules, int>();

            public void AddRule(LayoutRules verb) => Rules[verb] = -1;

            public void AddRule(LayoutRules verb, int subject) => Rules[verb] = subject;
        }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class Toast : Java.Lang.Object
    {
        private string _text;

        /// <summary>
        /// The context and duration are ignored, while Android shows the toast for a short or long
        /// time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };

        public virtual void Show() => Phone.Toasts.Add(_text);
    }
}

namespace Android.Webkit
{
    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    internal sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        public Android.Net.Uri Url { get; set; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());
    }

    /// <summary>
    /// Keeps the HTML it was given; the phone shows it as text with its links.
    /// </summary>
    public class WebView : View
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        internal WebViewClient Client { get; private set; }

        internal string Html { get; private set; }

        internal string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client) => Client = client;

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            // The data is kept as given; mimeType, encoding and historyUrl are ignored, while
            // Android uses them to decode the data and as its history entry.
            Html = data;
            Url = baseUrl ?? "about:blank";
            Phone.Post(() => Client?.OnPageFinished(this, Url));
        }

        public void LoadUrl(string url)
        {
            // Nothing is fetched, unlike Android, which loads the page; only the URL is kept and
            // OnPageFinished is posted.
            Html = null;
            Url = url;
            Phone.Post(() => Client?.OnPageFinished(this, url));
        }

        public Android.Print.PrintDocumentAdapter CreatePrintDocumentAdapter() => CreatePrintDocumentAdapter("Document");

        public Android.Print.PrintDocumentAdapter CreatePrintDocumentAdapter(string documentName) => new Android.Print.PrintDocumentAdapter(documentName);

        /// <summary>
        /// A tap on a link: the client may take it, else the page follows it.
        /// </summary>
        internal void Follow(string url)
        {
            if (Client?.ShouldOverrideUrlLoading(this, new WebResourceRequest { Url = Android.Net.Uri.Parse(url) }) != true)
            {
                LoadUrl(url);
            }
        }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// A fixed table of nine extensions; Android knows many more types, so others give null
        /// here.
        /// </summary>
        private static readonly (string Ext, string Mime)[] Types =
        {
            ("jpg", "image/jpeg"), ("jpeg", "image/jpeg"), ("png", "image/png"), ("gif", "image/gif"), ("webp", "image/webp"),
            ("pdf", "application/pdf"), ("html", "text/html"), ("txt", "text/plain"), ("mp4", "video/mp4")
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetExtensionFromMimeType(string mimeType) => Types.FirstOrDefault(t => t.Mime == mimeType).Ext;

        public string GetMimeTypeFromExtension(string extension) => Types.FirstOrDefault(t => t.Ext == extension?.ToLowerInvariant()).Mime;

        public static string GetFileExtensionFromUrl(string url)
        {
            var path = url?.Split('?', '#')[0] ?? "";
            var dot = path.LastIndexOf('.');
            return dot < 0 || path.IndexOf('/', dot) >= 0 ? "" : path.Substring(dot + 1);
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        TextVariationEmailAddress = 32,
        TextVariationPassword = 128,
        NumberFlagDecimal = 8192,
        TextFlagNoSuggestions = 524288
    }

    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text)
        {
            Text = text;
        }

        public IEnumerable<char> Text { get; }
    }

    public class TextPaint : Paint
    {
    }

    public class SpannableStringBuilder : Java.Lang.Object, Java.Lang.ICharSequence
    {
        private readonly System.Text.StringBuilder _text = new System.Text.StringBuilder();

        internal List<(Java.Lang.Object What, int Start, int End)> Spans { get; } = new List<(Java.Lang.Object, int, int)>();

        public SpannableStringBuilder Append(string text)
        {
            _text.Append(text);
            return this;
        }

        public int Length() => _text.Length;

        /// <summary>
        /// The flags are ignored and start and end are not checked, unlike Android, which throws
        /// when they lie outside the text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end));

        public override string ToString() => _text.ToString();
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// Empty, so text shown with it is not masked, unlike Android, which replaces each character
    /// with a dot.
    /// </summary>
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public abstract void UpdateDrawState(TextPaint tp);
    }

    public abstract class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(View widget);

        /// <summary>
        /// Empty here, while Android underlines the span and gives it the link color.
        /// </summary>
        public override void UpdateDrawState(TextPaint ds)
        {
        }
    }

    public class TypefaceSpan : CharacterStyle
    {
        public TypefaceSpan(string family)
        {
            Family = family;
        }

        public string Family { get; }

        /// <summary>
        /// Neither this nor UpdateMeasureState sets the font family, unlike Android, which applies
        /// it to the paint.
        /// </summary>
        public override void UpdateDrawState(TextPaint ds)
        {
        }

        public virtual void UpdateMeasureState(TextPaint paint)
        {
        }
    }
}

namespace Android.Support.V4.Widget
{
    public class NestedScrollView : Android.Widget.FrameLayout
    {
        public NestedScrollView(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        /// <summary>
        /// Gives null when not overridden, unlike Android's PagerAdapter, which throws.
        /// </summary>
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }
    }

    /// <summary>
    /// Instantiates every page of its adapter; the selected one is CurrentItem.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter _adapter;
        private int _currentItem;

        public ViewPager(Context context) : base(context)
        {
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                RemoveAllViews();
                _adapter = value;
                // Every page is instantiated at once, unlike Android, which keeps only the pages
                // near the current one.
                for (var i = 0; i < (value?.Count ?? 0); i++)
                {
                    value.InstantiateItem(this, i);
                }
            }
        }

        public int CurrentItem
        {
            get => _currentItem;
            set
            {
                // The value is not clamped to the page range and the event fires even when the
                // page is unchanged, unlike Android.
                _currentItem = value;
                PageSelected?.Invoke(this, new PageSelectedEventArgs(value));
            }
        }

        /// <summary>
        /// No swiping here, while Android's pager turns pages on a drag.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e) => false;

        public override bool OnInterceptTouchEvent(MotionEvent ev) => false;
    }
}

namespace Android.Support.V7.Widget
{
    /// <summary>
    /// No recycling: every item of the adapter gets a bound row, rebuilt when the adapter reports a
    /// change. Three rows show at a time; scrolling to a row that does not show moves them the least
    /// that shows it and tells the scroll listeners that the scroll has come to rest.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        public const int ScrollStateIdle = 0;

        private readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        private readonly List<ViewHolder> _holders = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context)
        {
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal List<RecyclerView> Views { get; } = new List<RecyclerView>();

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public void NotifyDataSetChanged() => Views.ForEach(v => v.Rebuild());

            public void NotifyItemChanged(int position) => Views.ForEach(v => v.Rebind(position));
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView)
            {
                ItemView = itemView;
            }

            public Android.Views.View ItemView { get; }

            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView View { get; set; }

            /// <summary>
            /// Jumps at once with no animation, unlike Android's LinearLayoutManager, which scrolls
            /// smoothly.
            /// </summary>
            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => recyclerView.ScrollToPosition(position);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public class State : Java.Lang.Object
        {
        }

        public bool HasFixedSize { get; set; }

        internal Adapter CurrentAdapter { get; private set; }

        internal LayoutManager CurrentLayout { get; private set; }

        public void SetAdapter(Adapter adapter)
        {
            CurrentAdapter?.Views.Remove(this);
            CurrentAdapter = adapter;
            adapter?.Views.Add(this);
            Rebuild();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            CurrentLayout = layout;
            layout.View = this;
        }

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        internal int FirstShown { get; private set; }

        public void ScrollToPosition(int position)
        {
            // The window is always three rows, whatever their height, unlike Android. With ten
            // rows, FirstShown 0 and position 7: Math.Max(0, 5) = 5, then Math.Min(5, 10 - 3) = 5,
            // so rows 5 to 7 show.
            var first = Math.Max(0, Math.Min(position < FirstShown ? position : Math.Max(FirstShown, position - 2), ChildCount - 3));
            if (first != FirstShown)
            {
                FirstShown = first;
                _scrollListeners.ToList().ForEach(l => l.OnScrollStateChanged(this, ScrollStateIdle));
            }
        }

        public void SmoothScrollToPosition(int position) => CurrentLayout?.SmoothScrollToPosition(this, new State(), position);

        private void Rebuild()
        {
            RemoveAllViews();
            _holders.Clear();
            // Creates and binds a row for each item at once with no recycling, unlike Android,
            // which creates rows only for those on screen.
            for (var i = 0; i < (CurrentAdapter?.ItemCount ?? 0); i++)
            {
                var holder = CurrentAdapter.OnCreateViewHolder(this, CurrentAdapter.GetItemViewType(i));
                holder.AdapterPosition = i;
                CurrentAdapter.OnBindViewHolder(holder, i);
                _holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        private void Rebind(int position)
        {
            if (position >= 0 && position < _holders.Count)
            {
                CurrentAdapter.OnBindViewHolder(_holders[position], position);
            }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        /// <summary>
        /// The orientation and reverseLayout are ignored; rows always follow adapter order.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
        }

        public int FindFirstVisibleItemPosition() => View?.ChildCount > 0 ? View.FirstShown : -1;

        public int FindLastVisibleItemPosition() => View?.ChildCount > 0 ? Math.Min(View.FirstShown + 2, View.ChildCount - 1) : -1;
    }

    public class LinearSmoothScroller : Java.Lang.Object
    {
        public LinearSmoothScroller(Context context)
        {
        }

        protected virtual float CalculateSpeedPerPixel(DisplayMetrics displayMetrics) => 25f / (float)displayMetrics.DensityDpi;

        protected virtual int VerticalSnapPreference => 0;
    }

    public class LinearSnapHelper : Java.Lang.Object
    {
        /// <summary>
        /// Empty, so there is no snapping, unlike Android, which centers a row after a fling.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
        }
    }

    public class SwitchCompat : Android.Widget.CompoundButton
    {
        public SwitchCompat(Context context) : base(context)
        {
        }

        public Drawable ThumbDrawable { get; set; } = new Drawable();

        public Drawable TrackDrawable { get; set; } = new Drawable();
    }

    public class AppCompatRadioButton : Android.Widget.RadioButton
    {
        public AppCompatRadioButton(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>
    /// A message bar with an optional action button, shown by the phone over the current screen.
    /// </summary>
    public sealed class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        private readonly Android.Widget.Button _action;

        private Snackbar(Android.Views.View parent, string text, int duration)
        {
            Duration = duration;
            var bar = new Android.Widget.LinearLayout(parent.Context) { LayoutParameters = new Android.Widget.FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) };
            bar.AddView(new Android.Widget.TextView(parent.Context) { Text = text });
            _action = new Android.Widget.Button(parent.Context) { Visibility = ViewStates.Gone };
            bar.AddView(_action);
            View = bar;
        }

        public Android.Views.View View { get; }

        internal int Duration { get; }

        public static Snackbar Make(Android.Views.View view, string text, int duration) => new Snackbar(view, text, duration);

        public Snackbar SetAction(string text, Action<Android.Views.View> clickHandler)
        {
            _action.Text = text;
            // The action shows even for empty text, unlike Android, which hides it when the text
            // is empty or the handler is null.
            _action.Visibility = ViewStates.Visible;
            _action.Click += (sender, e) =>
            {
                clickHandler(_action);
                Dismiss();
            };
            return this;
        }

        /// <summary>
        /// Ignores the color, which Android applies to the action text.
        /// </summary>
        public Snackbar SetActionTextColor(int color) => this;

        public void Show() => Phone.Snackbar = this;

        public void Dismiss()
        {
            if (Phone.Snackbar == this)
            {
                Phone.Snackbar = null;
            }
        }
    }
}
