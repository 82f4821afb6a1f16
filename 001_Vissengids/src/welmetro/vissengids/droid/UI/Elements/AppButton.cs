/*
 * Styled button built on CoreButton. A single centered, bold, 48 dp tall TextView is both the
 * visible content and the base class's TextView, and its colors follow the ButtonType chosen at
 * construction. Enabled changes raised by the base class go to SetEnabled, which greys the label
 * background when disabled and restores the type colors when enabled.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppButton : CoreButton
    {
        private Context _context;

        /// <summary>
        /// Remembered so that SetEnabled(true) can restore the colors of the construction-time
        /// type.
        /// </summary>
        private ButtonType _type;
        
        private TextView _title;

        public AppButton(Context context, ButtonType type = ButtonType.Default) : base(context)
        {
            _type = type;
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
            // Fills the parent width by default; callers such as AppAlert and
            // ObservationViewHolder replace or adjust these params.
            LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            _title = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 48.DpToPx()),
                Gravity = GravityFlags.Center
            };
            
            TextUtils.SetFont(_title, Fonts.Bold);
            TextUtils.SetSize(_title, 16);

            TextView = _title;
            SetButtonType(_type);
            
            // Removing the handler before adding it leaves exactly one subscription, even if Init
            // runs more than once.
            OnEnabledChanged -= EnabledChanged;
            OnEnabledChanged += EnabledChanged;
            
            AddView(_title);
        }

        private void EnabledChanged(object sender, bool e)
        {
            SetEnabled(e);
        }

        public void SetEnabled(bool enable)
        {
            Enabled = enable;
            if (enable)
            {
                SetButtonType(_type);
            }
            else
            {
                // Only the background changes here; the text color stays as the type set it.
                _title.SetBackgroundColor(Colors.GreyLight);
            }
        }
        
        /// <summary>
        /// Changes only the colors and does not update _type. A later SetEnabled(true) therefore
        /// applies the constructor's type again.
        /// </summary>
        public void SetButtonType(ButtonType type)
        {
            switch (type)
            {
                case ButtonType.Default:
                    _title.SetTextColor(Color.White);
                    _title.SetBackgroundColor(Colors.BlueButton);
                    break;
                case ButtonType.Inverted:
                    _title.SetTextColor(Colors.BlueButton);
                    // Inverted uses a GradientDrawable with a white fill and a 2 dp blue outline
                    // instead of a flat background color.
                    var bg = new GradientDrawable();
                    bg.SetStroke(2.DpToPx(), Colors.BlueButton);
                    bg.SetColor((int)Color.White);
                    _title.Background = bg;
                    break;
                case ButtonType.Cancel:
                    _title.SetTextColor(Colors.BlueButton);
                    _title.SetBackgroundColor(Color.White);
                    break;
            }
        }
    }
}
