/*
 * Android drawables and an image-loading extension for the views. Each resource getter loads its
 * drawable through ResourceUtils on every access. WhiteBordered builds a new bordered shape each
 * time, so callers can change one without affecting others.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using FFImageLoading;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using FFImageLoading.Extensions;
using System;

namespace welmetro.vissengids.droid
{
    public static class Drawables
    {
        public static Drawable Splash => ResourceUtils.GetDrawable(Resource.Drawable.Splash);
        
        public static Drawable IconSearch => ResourceUtils.GetDrawable(Resource.Drawable.i_search);
        public static Drawable IconClose => ResourceUtils.GetDrawable(Resource.Drawable.i_close);
        public static Drawable CheckActive => ResourceUtils.GetDrawable(Resource.Drawable.btn_check);
        public static Drawable CheckInactive => ResourceUtils.GetDrawable(Resource.Drawable.btn_check_o);
        public static Drawable ArrowLeft => ResourceUtils.GetDrawable(Resource.Drawable.arrow_left);
        public static Drawable ArrowRight => ResourceUtils.GetDrawable(Resource.Drawable.arrow_right);
        public static Drawable IconMenu => ResourceUtils.GetDrawable(Resource.Drawable.i_menu);
        public static Drawable IconScanner => ResourceUtils.GetDrawable(Resource.Drawable.i_scanner);
        public static Drawable IconVismaat => ResourceUtils.GetDrawable(Resource.Drawable.i_vismaat);
        public static Drawable BgVismaat => ResourceUtils.GetDrawable(Resource.Drawable.bg_vismaat);
        public static Drawable ImageSoltaRa => ResourceUtils.GetDrawable(Resource.Drawable.image_soltara);
        public static Drawable CropperFrame => ResourceUtils.GetDrawable(Resource.Drawable.image_crp_frame);
        public static Drawable IconWarning => ResourceUtils.GetDrawable(Resource.Drawable.icon_warning);
        public static Drawable IconBin => ResourceUtils.GetDrawable(Resource.Drawable.icon_bin);
        public static Drawable IconIntro => ResourceUtils.GetDrawable(Resource.Drawable.icon_intro);
        
        /// <summary>
        /// The stroke is one density-independent pixel wide, converted to pixels for the current
        /// screen.
        /// </summary>
        public static GradientDrawable WhiteBordered =>
            new GradientDrawable()
                .Do(q => q.SetStroke(ViewExtensions.DpToPx(1), Color.White));

        public static void FromImageService(this ImageView view, string path)
        {
            // FFImageLoading fetches the URL into the view, with a cache duration of 180 days.
            ImageService.Instance.LoadUrl(path, TimeSpan.FromDays(180))
                .Into(view);
        }
        
    }
}
