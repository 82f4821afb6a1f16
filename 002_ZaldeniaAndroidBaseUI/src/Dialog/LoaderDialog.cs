/*
 * Puts a 40 dp circular spinner, in the theme's main colour, centred in the overlay's content
 * layer, and turns off IsCancelable so the overlay swallows keys.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Dialog.Theme;
using Zaldenia.Android.Base.UI.Progress;

namespace Zaldenia.Android.Base.UI.Dialog
{
    public class LoaderDialog : BaseDialog
    {
        public LoaderDialog(Context context) : base(context)
        {
        }

        public LoaderDialog(Context context, DialogTheme theme) : base(context, theme)
        {
        }

        public override void ConfigureView(Context context, ViewGroup viewGroup, int width, int height)
        {
            IsCancelable = false;
            // The view starts indeterminate and auto-starting, so it spins as soon as it is
            // attached.
            var progress = new CircleProgressView(context)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(DpToPx(40), DpToPx(40))
            };
            progress.SetColor(Theme.MainColor);
            viewGroup.AddView(progress);
        }
    }
}
