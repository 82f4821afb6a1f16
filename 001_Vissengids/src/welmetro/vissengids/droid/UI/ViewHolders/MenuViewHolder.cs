/*
 * Builds one menu row and fills only its title from a MenuItem when the row is bound. The row is a
 * 60 dp strip with white title text and a right arrow, followed by a divider.
 */
using Android.Widget;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Android.Views;
using Vissengids.Core.BL.Helpers;
using Android.Graphics;

namespace welmetro.vissengids.droid.UI.ViewHolders
{
    public class MenuViewHolder : GenericRecyclerViewHolder<MenuItem>
    {
        private LinearLayout _view;
        private Android.Content.Context _context;
        private TextView _title;
        public MenuViewHolder(View itemView) : base(itemView)
        {
            _view = itemView as LinearLayout;
            _context = _view.Context;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;

            var content = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewExtensions.DpToPx(60)),
                Orientation = Orientation.Horizontal
            };
            content.SetPadding(ViewExtensions.DpToPx(16), 0, ViewExtensions.DpToPx(16), 0);
            content.SetGravity(GravityFlags.CenterVertical);

            // Zero width with weight 1 lets the title take all the width left after the 16 dp
            // arrow and the 16 dp padding on each side. This pushes the arrow to the right edge.
            _title = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, ViewBuilder.Wrap, 1f),
            };
            _title.SetTextColor(Android.Graphics.Color.White);
            _title.SetSize(16f);
            _title.SetFont(Fonts.SemiBold);

            var arrow = new ImageView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewExtensions.DpToPx(16), ViewExtensions.DpToPx(16)),
            };
            arrow.SetColorFilter(Color.White);
            arrow.SetImageDrawable(Drawables.ArrowRight);

            content.AddView(_title);
            content.AddView(arrow);
            _view.AddView(content);
            _view.AddView(new welmetro.vissengids.droid.UI.Elements.AppDivider(_context, Colors.BlueLight, 1));
        }

        /// <summary>
        /// Only the title depends on the item, and the arrow and divider are the same for every
        /// row, so a recycled row needs no other change.
        /// </summary>
        public override void ConfigureItem(MenuItem data, int position, int count, int selected, Android.Content.Context context, Android.Support.V7.Widget.RecyclerView.Adapter adapter)
        {
            _title.Text = data.ListDisplayTitle;
        }
    }
}
