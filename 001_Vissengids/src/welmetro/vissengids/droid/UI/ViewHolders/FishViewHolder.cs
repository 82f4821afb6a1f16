/*
 * Builds one row that can show either a section header or a fish entry, for a list that mixes
 * strings and Fish objects. The constructor adds an AppHeader and a fish row built by Holder, and
 * both start hidden. Each ConfigureItem call uses the runtime type of the item to pick which of
 * the two to show and hides the other, so a row never shows both at once.
 */
using Android.Widget;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Android.Views;
using Android.Util;
using Vissengids.Core.BL;
using welmetro.vissengids.droid.UI.Elements;

namespace welmetro.vissengids.droid.UI.ViewHolders
{
    public class FishViewHolder : GenericRecyclerViewHolder<object>
    {
        private LinearLayout _view;
        private Android.Content.Context _context;
        private AppHeader _header;
        private LinearLayout _holder;
        private ImageView _image;
        private TextView _title, _subTitle;
        private AppDivider _divider;

        public FishViewHolder(View itemView) : base(itemView)
        {
            _view = itemView as LinearLayout;
            _context = _view.Context;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;

            _header = new AppHeader(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap),
                Visibility = ViewStates.Gone
            };
            _view.AddView(_header);
            _view.AddView(Holder());
        }

        /// <summary>
        /// Creates the fish row and stores its image, title and subtitle views in the fields that
        /// ConfigureItem writes to. The constructor calls it, so these fields exist before any
        /// binding. The row is 64 dp tall, with a 100 dp image that has an 8 dp margin on each side
        /// and a text column weighted to fill the rest.
        /// </summary>
        private LinearLayout Holder()
        {
            _holder = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap),
                Orientation = Orientation.Vertical,
                Visibility = ViewStates.Gone
            };

            var content = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewExtensions.DpToPx(64)),
                Orientation = Orientation.Horizontal
            };
            content.SetBackgroundColor(Android.Graphics.Color.White);
            content.SetGravity(GravityFlags.CenterVertical);
            _image = new ImageView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewExtensions.DpToPx(100), ViewBuilder.Match),
            };
            (_image.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(ViewExtensions.DpToPx(8), 0, ViewExtensions.DpToPx(8), 0);

            var textHolder = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, ViewBuilder.Wrap, 1f),
                Orientation = Orientation.Vertical
            };
            textHolder.SetGravity(GravityFlags.CenterVertical);

            _title = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap),
            };
            _title.SetSize(16f);
            _title.SetTextColor(Colors.Blue);
            _title.SetFont(Fonts.Bold);

            _subTitle = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap),
            };
            _subTitle.SetSize(14f);
            _subTitle.SetTextColor(Colors.Grey);
            _subTitle.SetFont(Fonts.Regular);
            textHolder.AddView(_title);
            textHolder.AddView(_subTitle);

            content.AddView(_image);
            content.AddView(textHolder);
            _holder.AddView(content);
            // The divider sits inside the fish row, which is hidden for headers, so header rows
            // show no divider.
            _divider = new AppDivider(_context, Colors.BlueLight, 1);
            _holder.AddView(_divider);

            return _holder;
        }

        public override void ConfigureItem(object data, int position, int count, int selected, Android.Content.Context context, Android.Support.V7.Widget.RecyclerView.Adapter adapter)
        {
            // Strings are section headers shown in upper case, so "baars" becomes "BAARS". An item
            // that is neither a string nor a Fish changes nothing, and the row keeps whatever it
            // showed before.
            if (data is string)
            {
                _header.Text = (data as string).ToUpper();
                _header.Visibility = ViewStates.Visible;
                _holder.Visibility = ViewStates.Gone;
            }
            else if (data is Vissengids.Core.BL.Fish)
            {
                var item = data as Vissengids.Core.BL.Fish;
                Drawables.FromImageService(_image, item.DisplayImage1Url);
                // Title and subtitle must not be null, since ToUpper is called on them directly.
                _title.Text = item.ListDisplayTitle.ToUpper();
                _subTitle.Text = item.DisplaySubTitle.ToUpper();

                _holder.Visibility = ViewStates.Visible;
                _header.Visibility = ViewStates.Gone;
            }
        }
    }

}
