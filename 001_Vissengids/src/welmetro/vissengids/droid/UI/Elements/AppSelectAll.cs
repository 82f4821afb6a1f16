/*
 * A full-width grey row with a right-aligned label and a 32dp check image. Tapping anywhere on the
 * row raises CheckedChange. The row never flips its own image: the owner decides the new state and
 * writes it back through the write-only Checked property.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;

using System;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppSelectAll : LinearLayout
    {
        public AppSelectAll(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            this.LayoutParameters = new LayoutParams(-1, -2);
            this.SetGravity(GravityFlags.CenterVertical);
            this.SetBackgroundColor(Colors.GreyLight);
            this.SetPadding(8.DpToPx(), 0);

            // Removing the handler before adding it keeps it from being attached twice.
            Click -= OnClick;
            Click += OnClick;

            // The label starts at width 0. The weight set after AddView lets it take all leftover
            // width, which pushes the check image to the right edge.
            _title = ViewBuilder.CreateView<TextView>(context, 0, ViewBuilder.Wrap);
            _title.Gravity = GravityFlags.Right;
            _title.SetFont(Fonts.Regular);
            _title.SetSize(13f);
            _title.SetTextColor(Colors.Grey);

            _toggle = ViewBuilder.CreateView<ImageView>(context, 32.DpToPx(), 32.DpToPx());
            _toggle.SetMarginLeft(16.DpToPx());
            // The row starts unchecked until the owner sets Checked.
            _toggle.SetImageDrawable(Drawables.CheckInactive);

            AddView(_title);
            _title.SetWeight(1f);
            AddView(_toggle);
        }

        void OnClick(object sender, EventArgs e)
        {
            // Passes the original sender and arguments unchanged. No checked value is included, so
            // handlers must track the state themselves.
            CheckedChange?.Invoke(sender, e);
        }

        TextView _title;
        public string Title
        {
            get
            {
                return _title.Text;
            }

            set
            {
                _title.Text                               = value;
            }
        }

        ImageView _toggle;
        /// <summary>
        /// Write-only. It only swaps the image, and no event is raised.
        /// </summary>
        public bool Checked
        {
            set
            {
                _toggle.SetImageDrawable(value ? Drawables.CheckActive : Drawables.CheckInactive);
            }
        }

        public event EventHandler CheckedChange;
    }
}
