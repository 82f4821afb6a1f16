/*
 * A layout-based radio row that keeps its own checked, enabled and title state. It mirrors that
 * state onto a title TextView and an AppCompatRadioButton passed in through the setters. A click
 * on the layout can only check the item; unchecking needs an explicit SetChecked(false).
 */
using System;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.CoreElements.Elements
{
    public class CoreRadioButton : LinearLayout, View.IOnClickListener
    {
        /// <summary>
        /// Both events start with an empty handler, so they are invoked without null checks.
        /// </summary>
        public event EventHandler<bool> OnChecked = (e, i) => { };
        public event EventHandler<string> OnTitleChanged = (e, i) => { };

        public TextView TextView;
        public AppCompatRadioButton RadioButton;
        public bool IsChecked;

        private string _currentText = "";
        public bool IsEnabled = true;

        public CoreRadioButton(Context context) : base(context)
        {
            Init(context);
        }

        public void SetEnabled(bool isEnabled)
        {
            IsEnabled = isEnabled;

            if (RadioButton != null)
                RadioButton.Enabled = isEnabled;
        }

        /// <summary>
        /// Passing fire false updates the state and the radio button without raising OnChecked.
        /// </summary>
        public void SetChecked(bool isChecked, bool fire = true)
        {
            IsChecked = isChecked;

            if (RadioButton != null)
                RadioButton.Checked = isChecked;

            if (fire)
                OnChecked(null, IsChecked);
        }

        public string Text
        {
            get
            {
                // The getter reads the TextView first, then the radio button's label, and falls
                // back to the cached text only when neither view is set.
                if (TextView != null)
                    return TextView.Text;
                if (RadioButton != null)
                    return RadioButton.Text;
                return _currentText;
            }

            set
            {
                // The text is cached so that a title set before any view is attached is still
                // returned by the getter.
                _currentText = value;

                // Only one view receives the text. When a TextView exists, the radio button's own
                // label is left unchanged.
                if (TextView != null)
                {
                    TextView.Text = _currentText;
                }
                else if (RadioButton != null)
                {
                    RadioButton.Text = _currentText;
                }
                OnTitleChanged(null, value);
            }
        }

        /// <summary>
        /// Assigning a view does not copy earlier text, checked or enabled state onto it.
        /// </summary>
        public void SetTitleView(TextView view)
        { TextView = view; }

        public void SetRadioButtonView(AppCompatRadioButton view)
        { RadioButton = view; }

        public void Init(Context context)
        {
            SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // A click on an item that is already checked does nothing and raises no event.
            if (!IsChecked)
                SetChecked(true, true);
        }
    }
}
