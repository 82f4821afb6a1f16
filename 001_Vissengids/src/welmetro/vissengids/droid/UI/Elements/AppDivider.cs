/*
 * A plain full-width line drawn in the given color. Its height is in dp, except that the default
 * height of 1 stays one raw pixel.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppDivider : View
    {
        private int _height;
        private Color _color = Color.Transparent;
        
        public AppDivider(Context context, Color color, int height = 1) : base(context)
        {
            _color = color;
            _height = height;
            Init(context);
        }
        
        private void Init(Context context)
        {
            // For example, height 1 gives exactly 1 px at any density, while height 2 gives 2 dp
            // converted to pixels.
            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, _height == 1 ? 1 : _height.DpToPx());
            SetBackgroundColor(_color);
        }
    }
}
