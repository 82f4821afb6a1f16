/*
 * Font and size for text views.
 */
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Zaldenia.Android.Utils
{
    /// <summary>
    /// Extension methods on TextView.
    /// </summary>
    public static class TextUtils
    {
        public static void SetFont(this TextView view, Typeface typeface)
        {
            view.Typeface = typeface;
        }

        public static void SetSize(this TextView view, float sizeSp)
        {
            // The size is in scaled pixels, which follow the user's font size setting as well as
            // the screen density.
            view.SetTextSize(ComplexUnitType.Sp, sizeSp);
        }
    }
}
