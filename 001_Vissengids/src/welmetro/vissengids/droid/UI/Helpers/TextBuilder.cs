/*
 * Spannable text builder that appends pieces, each with its own typeface, color and underline, and
 * can make a piece clickable. Default typeface and color come from the TextView passed to the
 * constructor, or are black and Typeface.Default without one. Every AddText overload funnels into
 * Add. Add appends the text and covers exactly the appended range with either a styling span or a
 * clickable span that runs the given action. In a TextView, clickable pieces respond only if
 * touches are routed to spans, as LinkMovementMethod does.
 */
using System;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace welmetro.vissengids.droid.UI.Helpers
{
    public class TextBuilder : SpannableStringBuilder
    {
        private Color defaultColor = Color.Black;
        private TypefaceStyle defaultTypefaceStyle;
        private Typeface defaultTypeface = Typeface.Default;
        
        public TextBuilder(TextView view = null)
        {
            if (view != null)
            {
                // Uses the view's default text color, converted through GetColor.
                defaultColor = GetColor(view.TextColors.DefaultColor);
                // Without a typeface on the view, the default typeface is kept.
                if (view.Typeface != null)
                {
                    defaultTypeface = view.Typeface;
                    defaultTypefaceStyle = view.Typeface.Style;
                }
            }
        }

        /// <summary>
        /// The overloads differ only in which values fall back to the defaults; an action is
        /// attached only by the five-argument form.
        /// </summary>
        public void AddText(string text)
        {
            Add(text, defaultTypeface, defaultColor, false, null);
        }
        
        public void AddText(string text, Typeface typeface)
        {
            Add(text, typeface, defaultColor, false, null);
        }   
    
        public void AddText(string text, Typeface typeface, Color color)
        {
            Add(text, typeface, color, false, null);
        }
        
        public void AddText(string text, Typeface typeface, Color color, bool underline)
        {
            Add(text, typeface, color, underline, null);
        }
        
        public void AddText(string text, Typeface typeface, Color color, bool underline, Action action)
        {
            Add(text, typeface, color, underline, action);
        }

        /// <summary>
        /// Turns a packed ARGB int into a Color by formatting it as hex and parsing it again. For
        /// example, opaque red 0xFFFF0000 becomes "#ffff0000".
        /// </summary>
        private static Color GetColor(int color)
        {
            var c = "#" + Integer.ToHexString(color);
            return Color.ParseColor(c);
        }

        /// <summary>
        /// Length() after Append minus text.Length is the start of the new piece. Example: the
        /// builder holds "Hi " (3); appending "there" (5) gives length 8, so the span covers 3 to
        /// 8. ExclusiveExclusive keeps text appended later from inheriting this style.
        /// </summary>
        private void Add(string text, Typeface typeface, Color color, bool underline, Action action)
        {
            Append(text);
            if (action != null)
            {
                // Clickable branch: the span draws with the given style, and its Click delegate
                // runs the action.
                var span = new CustomClickableSpan(typeface, color, underline);
                SetSpan(span, Length() - text.Length, Length(), SpanTypes.ExclusiveExclusive);
                span.Click += (obj) =>
                {
                    action.Invoke();
                };
            }
            else
            {
                // The family string is empty; the real typeface is applied by the overrides below.
                var span = new CustomTypefaceSpan("", typeface, color, underline);
                SetSpan(span, Length() - text.Length, Length(), SpanTypes.ExclusiveExclusive);
            }
        }

        private class CustomTypefaceSpan : TypefaceSpan
        {
            private Typeface defaultTypeface;
            private Color defaultColor;
            private bool defaultUnderline;
            
            public CustomTypefaceSpan(string family, Typeface type, Color color, bool underline) : base(family)
            {
                defaultTypeface = type;
                defaultColor = color;
                defaultUnderline = underline;
            }

            /// <summary>
            /// Applying the same paint in both drawing and measuring keeps the measured widths
            /// consistent with the drawn typeface.
            /// </summary>
            public override void UpdateDrawState(TextPaint ds)
            {
                ApplyCustomTypeFace(ds, defaultTypeface, defaultColor, defaultUnderline);
            }

            public override void UpdateMeasureState(TextPaint paint)
            {
                ApplyCustomTypeFace(paint, defaultTypeface, defaultColor, defaultUnderline);
            }
            
            private static void ApplyCustomTypeFace(Paint paint, Typeface tf, Color c, bool underline ) {
                paint.Color = c;
                // Using |= keeps an underline set by another span; a false value here never
                // removes an underline.
                paint.UnderlineText |= underline;
                paint.SetTypeface(tf);
            }
        }
        
        /// <summary>
        /// UpdateDrawState does not call the base method, so the usual link color and underline of
        /// ClickableSpan are replaced by the given style.
        /// </summary>
        private class CustomClickableSpan : ClickableSpan
        {
            public Action<View> Click;

            private Color defaultColor;
            private Typeface defaultTypeface;
            private bool defaultUnderline;
            
            public CustomClickableSpan(Typeface type, Color color, bool underline)
            {
                defaultTypeface = type;
                defaultColor = color;
                defaultUnderline = underline;
            }
        
            public override void UpdateDrawState(TextPaint ds)
            {
                ApplyCustomTypeFace(ds, defaultTypeface, defaultColor, defaultUnderline);
            }
            
            private static void ApplyCustomTypeFace(Paint paint, Typeface typeface, Color color, bool underline ) {
                paint.Color = color;
                paint.UnderlineText |= underline;
                paint.SetTypeface(typeface);
            }

            /// <summary>
            /// Forwards the tap to the Click delegate wired up in Add.
            /// </summary>
            public override void OnClick(View widget)
            {
                Click?.Invoke(widget);
            }
        }

    }
}
