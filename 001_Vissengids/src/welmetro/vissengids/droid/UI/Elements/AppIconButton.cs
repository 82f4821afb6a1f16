/*
 * Compact horizontal icon-and-label element, 32 dp tall with its contents centered. The icon is
 * tinted and the label colored with one color chosen at construction. SetInfo supplies the
 * drawable and the text afterwards.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppIconButton : LinearLayout
    {
        private Context _context;
        private Color _color;

        private ImageView _icon;
        private TextView _title;

        public AppIconButton(Context context, Color? color) : base(context)
        {
            // A null color falls back to white.
            _color = color ?? Color.White;
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, 32.DpToPx());
            Orientation = Orientation.Horizontal;
            SetGravity(GravityFlags.Center);

            _icon = new ImageView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(16.DpToPx(), 16.DpToPx())
            };
            (_icon.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0,0,8.DpToPx(),0);
            // The filter stays on the ImageView, so it also tints the drawable that SetInfo sets
            // later.
            _icon.SetColorFilter(_color);
            
            _title = new TextView(_context)
            {
                LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
            };
            TextUtils.SetSize(_title, 12);
            _title.SetTextColor(_color);
            TextUtils.SetFont(_title, Fonts.SemiBold);
            
            AddView(_icon);
            AddView(_title);
        }

        public void SetInfo(Drawable drawable, string title)
        {
            _icon.SetImageDrawable(drawable);
            _title.Text = title;
        }
    }
}
