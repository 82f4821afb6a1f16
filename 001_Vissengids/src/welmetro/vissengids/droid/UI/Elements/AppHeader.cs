/*
 * Section header bar: a 24 dp tall dark blue strip, left-padded by 16 dp, with a white semibold
 * title of size 16 centered vertically. Text reads and writes the title directly.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppHeader : LinearLayout
    {
        private Context _context;
        
        private TextView _title;

        public AppHeader(Context context) : base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
            // The fixed 24 dp height does not grow with the title, so the 16-size text has to fit
            // within it.
            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 24.DpToPx());
            SetGravity(GravityFlags.CenterVertical);
            SetPadding(16.DpToPx(), 0, 0, 0);
            SetBackgroundColor(Colors.BlueDark);

            _title = new TextView(_context)
            {
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
            };
            TextUtils.SetSize(_title, 16);
            TextUtils.SetFont(_title, Fonts.SemiBold);
            _title.SetTextColor(Color.White);
            
            AddView(_title);
        }

        public string Text
        {
            get => _title.Text;
            set => _title.Text = value;
        }
    }
}
