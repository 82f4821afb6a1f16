/*
 * LinearLayout holder for an EditText that re-raises its text changes as OnTextChanged strings and
 * carries a validity flag with its own change event. The EditText is supplied through EditView;
 * until then Text and Hint read null and ignore writes.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Widget;
using Zaldenia.Android.CoreElements.Contracts;

namespace Zaldenia.Android.CoreElements.Elements
{
    public class CoreEditText : LinearLayout
    {
        #region Fields

        private Context _context;
        private EditText _editView;

        public new event EventHandler<string> OnTextChanged;
        public new event EventHandler<string> OnHintChanged;
        public event EventHandler<bool> OnValidationChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Assigning here is what hooks text changes; the -= before += keeps one subscription when
        /// the same EditText is assigned again.
        /// </summary>
        public EditText EditView
        {
            get { return _editView; }
            set
            {
                _editView = value;
                _editView.TextChanged -= DoTextChanged;
                _editView.TextChanged += DoTextChanged;
            }
        }

        public bool IsValid = true;

        #endregion

        #region Ctor

        public CoreEditText(Context context): base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Fires for user typing and for programmatic Text writes alike, passing the whole current
        /// text.
        /// </summary>
        private void DoTextChanged(object sender, TextChangedEventArgs e)
        {
            this.OnTextChanged?.Invoke(sender, e.Text.ToString());
        }

        #endregion

        #region Methods

        /// <summary>
        /// No event is raised here directly; the EditText's own TextChanged reports the write
        /// through DoTextChanged.
        /// </summary>
        public new string Text
        {
            get { return _editView?.Text; }
            set
            {
                if (_editView != null)
                {
                    _editView.Text = value;
                }
            }
        }

        public new string Hint
        {
            get { return _editView?.Hint; }
            set
            {
                if (_editView != null)
                {
                    _editView.Hint = value;

                    this.OnHintChanged?.Invoke(null, value);
                }
            }
        }

        /// <summary>
        /// Raises OnValidationChanged on every call, even when the value is unchanged.
        /// </summary>
        public void SetValidated(bool validated)
        {
            this.IsValid = validated;

            this.OnValidationChanged?.Invoke(null, this.IsValid);
        }

        #endregion
    }
}
