/*
 * Footer with a two-segment toggle between fresh-water and salt-water fish types, shown as two 100
 * dp labels inside a white-bordered pill on a 56 dp blue bar. Clicks on either label go to
 * HandleClick. It recolors the segments so the selected one is white with blue text. It raises
 * OnTypeClicked only when the type actually changes and a sender is present. The owner sets the
 * label texts through FreshText and SaltText.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Vissengids.Core;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppMainFooter : LinearLayout
    {
        public event EventHandler<FishType> OnTypeClicked;

        private Context _context;

        private TextView _fresh;
        private TextView _salt;

        /// <summary>
        /// Holds default(FishType) until Init's first HandleClick call. If that default equals
        /// FreshWater, the call returns at the equality check, after the colors are already
        /// painted.
        /// </summary>
        private FishType _currentType;

        public AppMainFooter(Context context) : base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 56.DpToPx());
            Orientation = Orientation.Vertical;
            SetBackgroundColor(Colors.Blue);
            SetGravity(GravityFlags.Center);

            LinearLayout body = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, 28.DpToPx()),
                Orientation = Orientation.Horizontal,
                Background = Drawables.WhiteBordered
            };
            // A 1 dp inset on every side between the pill's background and the two segments.
            int margin = 1.DpToPx();
            body.SetPadding(margin, margin, margin, margin);
            
            _fresh = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(100.DpToPx(), LayoutParams.MatchParent),
                Gravity = GravityFlags.Center
            };
            TextUtils.SetSize(_fresh, 16);
            _fresh.SetTextColor(Color.White);
            TextUtils.SetFont(_fresh, Fonts.SemiBold);
            // Removing the handler before adding it keeps one subscription per label.
            _fresh.Click -= OnFreshClick;
            _fresh.Click += OnFreshClick;


            _salt = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(100.DpToPx(), LayoutParams.MatchParent),
                Gravity = GravityFlags.Center
            };
            TextUtils.SetSize(_salt, 16);
            _salt.SetTextColor(Color.White);
            TextUtils.SetFont(_salt, Fonts.SemiBold);
            _salt.Click -= OnSaltClick;
            _salt.Click += OnSaltClick;
            
            body.AddView(_fresh);
            body.AddView(_salt);

            // The null sender paints the initial fresh-water selection without raising
            // OnTypeClicked.
            HandleClick(null, FishType.FreshWater);
            
            AddView(body);
        }

        private void OnFreshClick(object sender, EventArgs e)
        {
            HandleClick(sender, FishType.FreshWater);
        }

        private void OnSaltClick(object sender, EventArgs e)
        {
            HandleClick(sender, FishType.SaltWater);
        }

        /// <summary>
        /// The colors are applied before the equality check, so the segments are repainted even
        /// when the selection does not change.
        /// </summary>
        private void HandleClick(object sender, FishType type)
        {
            _fresh.SetBackgroundColor(type == FishType.FreshWater ? Color.White : Colors.Blue);
            _fresh.SetTextColor(type == FishType.FreshWater ? Colors.Blue : Color.White);
            
            _salt.SetBackgroundColor(type == FishType.SaltWater ? Color.White : Colors.Blue);
            _salt.SetTextColor(type == FishType.SaltWater ? Colors.Blue : Color.White);

            // Example: with fresh water selected, tapping fresh returns here. Tapping salt stores
            // SaltWater and raises the event with SaltWater.
            if (_currentType == type)
            {
                return;
            }
            _currentType = type;
            
            // A null sender still stores the new type but suppresses the event.
            if (sender == null) {
                return; }
            OnTypeClicked?.Invoke(sender, type);
        }

        public string FreshText
        {
            get => _fresh.Text;
            set => _fresh.Text = value;
        }

        public string SaltText
        {
            get => _salt.Text;
            set => _salt.Text = value;
        }
    }
}
