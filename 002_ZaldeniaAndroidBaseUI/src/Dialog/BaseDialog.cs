/*
 * Base for full-screen overlay dialogs without a title bar. The window is transparent and
 * fullscreen, and two stacked layouts fill it: a background layer painted with the theme colour at
 * the theme transparency, and a centred content layer handed to the subclass's ConfigureView.
 * IsCancelable decides whether keys are swallowed.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Common;
using Zaldenia.Android.Base.UI.Dialog.Theme;

namespace Zaldenia.Android.Base.UI.Dialog
{
    public abstract class BaseDialog : global::Android.App.Dialog, IDensityPixels
    {
        protected DialogTheme Theme { get; set; } = new DialogTheme()
        {
            Alpha = 50,
            BackgroundColor = Color.Black,
            MainColor = Color.Black,
        };


        protected BaseDialog(Context context) : base(context)
        {
            Init(context);
        }

        protected BaseDialog(Context context, DialogTheme theme) : base(context)
        {
            Theme = theme;
            Init(context);
        }

        private void Init(Context context)
        {
            // Android requires window features to be requested before SetContentView.
            RequestWindowFeature((int) WindowFeatures.NoTitle);
            var rectangle = new Rect();


            Window.DecorView.GetWindowVisibleDisplayFrame(rectangle);
            var width = rectangle.Width();
            var height = rectangle.Height();
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            Window.AddFlags(WindowManagerFlags.TranslucentStatus);
            Window.SetLayout(width, height);
            var wmlp = Window.Attributes;
            wmlp.Width = width;
            wmlp.Height = height;
            wmlp.Flags = WindowManagerFlags.Fullscreen;
            wmlp.VerticalMargin = 0;
            wmlp.HorizontalMargin = 0;
            wmlp.Gravity = GravityFlags.Center;
            Window.Attributes = wmlp;


            // The window stays transparent and the tint comes from _background, so only that layer
            // is dimmed, not the content.
            Window.SetBackgroundDrawable(null);
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            if (Theme.Alpha > 100)
                Theme.Alpha = 100;

            // Converts the percentage to 0 to 255: 50 gives (int)(0.5 * 255) = 127.
            int alpha = (int) ((Theme.Alpha/100f)*255);

            var back = new ColorDrawable(Theme.BackgroundColor);
            back.SetAlpha(alpha);

            _view = new RelativeLayout(context);
            _view.SetMinimumHeight(rectangle.Height());
            _view.SetMinimumWidth(rectangle.Width());

            _background = new RelativeLayout(context)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(width, height),
                Background = back
            };

            _content = new RelativeLayout(context);
            _content.SetGravity(GravityFlags.Center);
            _content.LayoutParameters = new RelativeLayout.LayoutParams(width, height);

            // Added in this order so the content draws over the tinted background.
            _view.AddView(_background);
            _view.AddView(_content);
            SetContentView(_view);
            // These read IsCancelable before ConfigureView runs, so a change made inside
            // ConfigureView only affects OnKeyDown.
            SetCanceledOnTouchOutside(IsCancelable);
            SetCancelable(IsCancelable);

            ConfigureView(context, _content, width, height);
        }

        public abstract void ConfigureView(Context context, ViewGroup viewGroup, int width, int height);

        public override void Show()
        {
            Window.AddFlags(WindowManagerFlags.Fullscreen );
            Window.AddFlags(WindowManagerFlags.TranslucentStatus);
            base.Show();
        }

        private RelativeLayout _view,_background,_content;
        public bool IsCancelable = true;

        /// <summary>
        /// When not cancelable, returning true consumes every key, back included. Otherwise the
        /// base handling runs, which tracks back so that its release cancels the dialog.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return !IsCancelable || base.OnKeyDown(keyCode, e);
        }
        public int DpToPx(int dp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, global::Android.App.Application.Context.Resources.DisplayMetrics);
        }
    }
}
