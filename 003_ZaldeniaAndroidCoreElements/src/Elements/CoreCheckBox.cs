/*
 * Checkbox row built as a LinearLayout: a tap anywhere on the layout toggles IsChecked and raises
 * OnChecked, while SetChecked lets code set the state with or without that event. TextView and
 * CheckBox are public fields filled in from outside, and every member skips whichever of them is
 * null.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.CoreElements.Elements
{
    public class CoreCheckBox : LinearLayout, View.IOnClickListener
    {
        public TextView TextView;
        public CheckBox CheckBox;
        public bool IsChecked;

        public event EventHandler<bool> OnChecked;
        public event EventHandler<string> OnTitleChanged;

        public bool IsEnabled = true;

        public CoreCheckBox(Context context) : base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            this.SetOnClickListener(this);
        }

        public void SetEnabled(bool enabled)
        {
            IsEnabled = enabled;

            if (CheckBox != null)
            {
                CheckBox.Enabled = this.IsEnabled;
            }
        }

        /// <summary>
        /// Stores the state and mirrors it onto CheckBox; pass fire false to sync from a model
        /// without raising OnChecked back to it.
        /// </summary>
        public void SetChecked(bool check, bool fire = true)
        {
            this.IsChecked = check;

            if (this.CheckBox != null)
            {
                this.CheckBox.Checked = this.IsChecked;
            }

            if (fire)
            {
                this.OnChecked?.Invoke(null, this.IsChecked);
            }
        }

        /// <summary>
        /// Get prefers TextView, then CheckBox, else an empty string; set writes both and raises
        /// OnTitleChanged even when neither exists.
        /// </summary>
        public new string Text
        {
            get
            {
                if (this.TextView != null)
                {
                    return this.TextView.Text;
                }

                if (this.CheckBox != null)
                {
                    return this.CheckBox.Text;
                }

                return "";
            }
            set
            {
                if (this.TextView != null)
                {
                    this.TextView.Text = value;
                }

                if (this.CheckBox != null)
                {
                    this.CheckBox.Text = value;
                }

                this.OnTitleChanged?.Invoke(null, value);
            }
        }

        /// <summary>
        /// Flips the current state and always raises OnChecked.
        /// </summary>
        public void OnClick(View v)
        {
            this.SetChecked(!this.IsChecked, true);
        }
    }
}
