/*
 * A clickable layout row that flips a boolean on each click. It mirrors the checked and enabled
 * state onto its SwitchCompat when one is set, and raises OnChecked with the new value.
 */
using System;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.CoreElements.Elements
{
    public class CoreSwitchItem : LinearLayout, View.IOnClickListener
    {
        private Context _context;

        /// <summary>
        /// Text reads and writes this field with no null check. It must therefore be assigned, from
        /// this class or a subclass, before Text is used.
        /// </summary>
        protected TextView TextView;
        public SwitchCompat SwitchCompat;
        public bool IsChecked;

        public event EventHandler<bool> OnChecked = (e, i) => { };

        public bool IsEnabled = true;

        public CoreSwitchItem(Context context) : base(context)
        {
            Init(context);
        }

        public string Text
        {
            get { return TextView.Text; }
            set { TextView.Text = value; }
        }

        protected void Init(Context context)
        {
            _context = context;
            SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // Toggles the current value: an unchecked item becomes checked and raises
            // OnChecked(true).
            SetChecked(!IsChecked, true);
        }

        public void SetEnabled(bool isEnabled)
        {
            IsEnabled = isEnabled;

            if (SwitchCompat != null)
                SwitchCompat.Enabled = IsEnabled;
        }

        /// <summary>
        /// Passing fire false changes the state and the switch silently, without raising OnChecked.
        /// </summary>
        public void SetChecked(bool isChecked, bool fire = true)
        {
            IsChecked = isChecked;

            if (SwitchCompat != null)
                SwitchCompat.Checked = IsChecked;

            if (fire)
                OnChecked(null, IsChecked);
        }
    }
}
