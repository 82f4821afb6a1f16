/*
 * Recycler view row for an Observation. The constructor builds a white 80 dp row once, containing
 * a 96 dp image, a stack of title, Latin name and date, and a 32 dp delete checkbox, followed by a
 * thin divider. ConfigureItem runs on each bind; it stores the item in _item and fills the views
 * from it, with colors and visibility chosen by IsPositive. Taps on the image or the text block
 * execute the item command with the bound observation. Taps on the checkbox execute the delete
 * command and then redraw the icon from ShouldDelete. Because rows are recycled, the handlers read
 * _item at tap time instead of capturing an item.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Commands;
using Vissengids.Core.BL;

namespace welmetro.vissengids.droid.UI.ViewHolders
{
    public class ObservationViewHolder : GenericRecyclerViewHolder<Observation>
    {
        private LinearLayout _view;
        private Context _context;
        private ZaldeniaCommand _itemTapped;
        private ZaldeniaCommand _deleteTapped;
        
        private ImageView _image;
        private TextView _title;
        private TextView _latin;
        private TextView _date;
        private ImageView _delete;

        private Observation _item;

        public ObservationViewHolder(View itemView, ZaldeniaCommand itemTapped, ZaldeniaCommand deleteTapped) : base(itemView)
        {
            // The item view must be a LinearLayout; otherwise _view is null and the next line
            // throws.
            _view = itemView as LinearLayout;
            _context = _view.Context;
            // Replaces whatever layout params the item view arrived with.
            _view.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            _view.Orientation = Orientation.Vertical;

            //items
            _itemTapped = itemTapped;
            _deleteTapped = deleteTapped;

            //body
            LinearLayout body = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 80.DpToPx()),
                Orientation = Orientation.Horizontal
            };
            body.SetBackgroundColor(Color.White);
            int padding = 8.DpToPx();
            body.SetPadding(padding, padding, padding, padding);
            body.SetGravity(GravityFlags.CenterVertical);
            _view.AddView(body);

            //image
            _image = new ImageView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(96.DpToPx(), LinearLayout.LayoutParams.MatchParent)
            };
            _image.SetScaleType(ImageView.ScaleType.CenterCrop);
            (_image.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 0, 8.DpToPx(), 0);

            // Removing the handler before adding it keeps one subscription per view.
            _image.Click -= OnItemClick;
            _image.Click += OnItemClick;
            body.AddView(_image);

            //texts
            LinearLayout texts = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.WrapContent, 1f),
                Orientation = Orientation.Vertical
            };

            texts.Click -= OnItemClick;
            texts.Click += OnItemClick;

            _title = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
            };
            TextUtils.SetSize(_title, 16);
            TextUtils.SetFont(_title, Fonts.Bold);

            _latin = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
            };
            TextUtils.SetSize(_latin, 14);
            _latin.SetTextColor(Colors.Grey);
            TextUtils.SetFont(_latin, Fonts.Regular);

            _date = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
            };
            TextUtils.SetSize(_date, 14);
            _date.SetTextColor(Colors.Grey);
            TextUtils.SetFont(_date, Fonts.Regular);

            texts.AddView(_title);
            texts.AddView(_latin);
            texts.AddView(_date);

            body.AddView(texts);

            //delete
            _delete = new ImageView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewExtensions.DpToPx(32), ViewExtensions.DpToPx(32))
            };
            _delete.Click -= OnDeleteClick;
            _delete.Click += OnDeleteClick;

            body.AddView(_delete);

            // A height of 1 makes the divider exactly one pixel tall.
            _view.AddView(new AppDivider(_context, Colors.BlueLight, 1));
        }

        public override void ConfigureItem(Observation data, int position, int count, int selected, Context context,
            RecyclerView.Adapter adapter)
        {
            // Replaced on every bind, so later taps act on the observation currently shown.
            _item = data;

            
            // The image is loaded from DisplayImage through the image-service helper.
            Drawables.FromImageService(_image, _item.DisplayImage);
            // Positive observations get a blue title and show the Latin name. Others get a red
            // title, and the Latin name is Gone, taking no space.
            _title.SetTextColor(_item.IsPositive ? Colors.Blue : Colors.Red);
            _title.Text = _item.ListDisplayTitle;

            _latin.Text = _item.FishLatinName;
            _latin.Visibility = _item.IsPositive ? ViewStates.Visible : ViewStates.Gone;

            _date.Text = _item.DisplayDate;
            // The checkbox shows the item's current ShouldDelete flag.
            _delete.SetImageDrawable(_item.ShouldDelete ? Drawables.CheckActive : Drawables.CheckInactive);
        }

        private void OnItemClick(object sender, EventArgs e)
        {
            // A null command is skipped; if the row has not been bound yet, _item is still null
            // when passed.
            _itemTapped?.Execute(_item);
        }

        private void OnDeleteClick(object sender, EventArgs e)
        {
            _deleteTapped?.Execute(_item);
            // Redraws after the command runs, so the icon shows whatever ShouldDelete holds at
            // that point.
            _delete.SetImageDrawable(_item.ShouldDelete ? Drawables.CheckActive : Drawables.CheckInactive);
        }
    }
}
