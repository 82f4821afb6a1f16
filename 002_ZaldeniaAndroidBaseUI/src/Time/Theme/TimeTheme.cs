/*
 * Mutable theme shared by the time picker and its adapters: the colour for every number label, the
 * picker background, and a header typeface, defaulting to black, white and bold.
 */
using Android.Graphics;

namespace Zaldenia.Android.Base.UI.Time.Theme
{
    public class TimeTheme
    {
        public virtual global::Android.Graphics.Color SelectedColor { get; set; } = global::Android.Graphics.Color.Black;
        public virtual global::Android.Graphics.Color BackgroundColor { get; set; } = global::Android.Graphics.Color.White;

        public virtual global::Android.Graphics.Typeface HeaderTypeface { get; set; } = Typeface.DefaultBold;
    }
}
