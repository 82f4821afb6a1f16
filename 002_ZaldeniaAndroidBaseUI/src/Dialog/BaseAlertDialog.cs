/*
 * Base for full-screen, non-cancelable alert dialogs. At construction it sizes the window to the
 * visible display frame, hides the navigation bar, tints the window with the theme colour at the
 * theme transparency, and installs a centred RelativeLayout as the dialog view. A subclass fills
 * that layout in ConfigureView and assigns TitleView, MessageView and the button views, which
 * SetTitle, SetMessage and the button setters then drive. ConfigureView runs inside the base
 * constructor, before any derived constructor body.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Dialog.Theme;
using Zaldenia.Core.Commands;

namespace Zaldenia.Android.Base.UI.Dialog
{
    public abstract class BaseAlertDialog : AlertDialog
    {
        public TextView TitleView { get; set; }
        public TextView MessageView { get; set; }

        /// <summary>
        /// Used when no theme is passed. A passed theme is stored before Init reads it, and Init
        /// may change its Alpha in place.
        /// </summary>
        protected DialogTheme Theme { get; set; } = new DialogTheme()
        {
            Alpha = 50,
            BackgroundColor = Color.Black,
            MainColor = Color.Black,
        };

        protected BaseAlertDialog(Context context) : base(context)
        {
            Init(context);
        }

        protected BaseAlertDialog(Context context, DialogTheme theme) : base(context)
        {
            Theme = theme;
            Init(context);
        }

        private void Init(Context context)
        {
            Window.DecorView.SystemUiVisibility = SystemUiFlags.HideNavigation;
            Window.AddFlags(WindowManagerFlags.NotFocusable);
            var rectangle = new Rect();
            Window.DecorView.GetWindowVisibleDisplayFrame(rectangle);
            var width = rectangle.Width();
            var height = rectangle.Height();
            Window.SetLayout(width, height);
            var wmlp = Window.Attributes;
            wmlp.Width = width;
            wmlp.Height = height;
            wmlp.Flags = WindowManagerFlags.Fullscreen;
            wmlp.VerticalMargin = 0;
            wmlp.HorizontalMargin = 0;
            wmlp.Gravity = GravityFlags.Center;
            Window.Attributes = wmlp;

            // Alpha is a percentage: values over 100 are capped, and 50 gives (byte)(0.5 * 255) =
            // 127.
            if (Theme.Alpha > 100)
                Theme.Alpha = 100;

            var backgroundColor = new Color
            {
                A = (byte)((Theme.Alpha / 100f) * 255f),
                R = Theme.BackgroundColor.R,
                G = Theme.BackgroundColor.G,
                B = Theme.BackgroundColor.B,
            };

            Window.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(backgroundColor));

            _view = new RelativeLayout(Context)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(width, height),
            };

            _view.SetGravity( GravityFlags.Center);
            _view.SetMinimumWidth(width);
            _view.SetMinimumHeight(height);

            SetCanceledOnTouchOutside(false);
            SetCancelable(false);

            SetView(_view);

            // This runs during construction, so the subclass must not depend on anything set in
            // its own constructor body.
            this.ConfigureView(context, _view, width, height);
        }

        public abstract void ConfigureView(Context context, ViewGroup viewGroup, int width, int height);

        /// <summary>
        /// The callback is stored and later called by CoreAlertDialog.SetData with the chosen
        /// command. _view is set during construction, so the check only fails if Init has not run.
        /// </summary>
        public void SetCustomPositiveButton( View view, Action<ZaldeniaCommand> onUpdate)
        {
            if (_view != null)
            {
                PositiveButtonAction = onUpdate;
                PositiveButton = view;
            }
        }

        public void SetCustomNegativeButton(View view, Action<ZaldeniaCommand> onUpdate)
        {
            if (_view != null)
            {
                NegativeButtonAction = onUpdate;
                NegativeButton = view;
            }
        }

        /// <summary>
        /// Null, empty or whitespace text hides the title rather than showing a blank line. Nothing
        /// happens until a subclass assigns TitleView.
        /// </summary>
        public override void SetTitle(Java.Lang.ICharSequence title)
        {
            if (TitleView != null)
            {
                if (title != null)
                {
                    if (!string.IsNullOrWhiteSpace(title.ToString()))
                    {
                        TitleView.Text = title.ToString();
                        TitleView.Visibility = ViewStates.Visible;
                    }
                    else
                        TitleView.Visibility = ViewStates.Gone;
                }
                else
                    TitleView.Visibility = ViewStates.Gone;
            }
        }

        public override void SetMessage(Java.Lang.ICharSequence message)
        {
            if (MessageView != null)
            {
                if (message != null)
                {
                    if (!string.IsNullOrWhiteSpace(message.ToString()))
                    {
                        MessageView.Text = message.ToString();
                        MessageView.Visibility = ViewStates.Visible;
                    }
                    else
                        MessageView.Visibility = ViewStates.Gone;
                }
                else
                    MessageView.Visibility = ViewStates.Gone;
            }
        }

        private RelativeLayout _view;
        protected View PositiveButton,NegativeButton;
        protected Action<ZaldeniaCommand> PositiveButtonAction, NegativeButtonAction;

        /// <summary>
        /// Skips the base key handling and reports every key as unhandled.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return false;
        }
    }
}
