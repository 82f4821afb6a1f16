/*
 * Tappable checkbox row: a 32 dp icon followed by a label that takes the remaining width, in a
 * horizontal layout at least 48 dp tall. A click anywhere on the row raises CheckedChange but does
 * not change the icon. The owner decides the new state and sets Checked, which only swaps between
 * the active and inactive check drawables.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppCheckbox : LinearLayout
    {
        private TextView _text;
        private ImageView _icon;

        public event EventHandler CheckedChange;

        public AppCheckbox(Context context) : base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            SetMinimumHeight(48.DpToPx());
            Orientation = Orientation.Horizontal;
            this.SetPadding(16.DpToPx(),0);
            SetGravity(GravityFlags.CenterVertical);

            // Removing the handler before adding it keeps a single click subscription.
            Click -= OnClick;
            Click += OnClick;

            _icon = ViewBuilder.CreateView<ImageView>(context, 32.DpToPx(), 32.DpToPx());
            _icon.SetMarginRight(16.DpToPx());
            
            _text = ViewBuilder.CreateView<TextView>(context, 0, ViewBuilder.Wrap);
            _text.SetTextColor(Colors.BlueDark);
            TextUtils.SetSize(_text, 14);
            TextUtils.SetFont(_text, Fonts.Regular);
            
            AddView(_icon);
            AddView(_text);

            // The weight is applied after the label is added. Together with its width of 0, this
            // makes the label take all space to the right of the icon.
            _text.SetWeight(1);
        }

        private void OnClick(object sender, EventArgs e)
        {
            CheckedChange?.Invoke(sender, e);
        }

        /// <summary>
        /// Write-only, so the checked state must be tracked by the caller.
        /// </summary>
        public bool Checked
        {
            set => _icon.SetImageDrawable(value ? Drawables.CheckActive : Drawables.CheckInactive);
        }

        public string Text
        {
            get => _text.Text;
            set => _text.Text = value;
        }
    }
}
