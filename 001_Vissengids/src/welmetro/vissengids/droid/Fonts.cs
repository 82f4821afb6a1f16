/*
 * Supplies the Open Sans typefaces from the app's assets. Each one is created on its first read
 * and then reused from a static field for the rest of the process.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace welmetro.vissengids.droid
{
    public static class Fonts
    {
        /// <summary>
        /// These fields stay null until the matching property is first read.
        /// </summary>
        static Typeface _bold, _regular,_semiBold;

        public static Typeface Bold => _bold ?? (_bold = Typeface.CreateFromAsset(
                                              Android.App.Application.Context.Assets,
                                              "OpenSans-Bold.ttf"));
        public static Typeface Regular => _regular ?? (_regular = Typeface.CreateFromAsset(
                                              Android.App.Application.Context.Assets,
                                              "OpenSans-Regular.ttf"));
        public static Typeface SemiBold => _semiBold ?? (_semiBold = Typeface.CreateFromAsset(
                                              Android.App.Application.Context.Assets,
                                              "OpenSans-Semibold.ttf"));
    }
}
