/*
 * A 48dp grey search row made of a fixed search icon, a single-line text field that takes the
 * remaining width, and a clear button. Every edit is forwarded as a plain string through
 * OnTextChanged. The clear button empties the field and then raises OnClearText. Text and EditHint
 * read and write the field directly, so setting Text from code also triggers OnTextChanged.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;

using System;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppSearch : LinearLayout
    {
        Context _context;

        public event EventHandler<string> OnTextChanged;
        public event EventHandler OnClearText;

        public AppSearch(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            this.LayoutParameters                   = new LayoutParams(-1, 48.DpToPx());
            this.Orientation                        = Orientation.Horizontal;
            this.SetBackgroundColor(Colors.GreyLight);
            this.SetGravity(GravityFlags.CenterVertical);
            // The row itself can take focus in touch mode, not only its text field.
            FocusableInTouchMode                    = true;

            LinearLayout left = new LinearLayout(_context)
            {
                LayoutParameters                    = new LayoutParams(48.DpToPx(), 48.DpToPx())
            };
            left.SetGravity(GravityFlags.Center);

            ImageView leftIcon = new ImageView(_context)
            {
                LayoutParameters = new LayoutParams(16.DpToPx(), 16.DpToPx())
            };
            leftIcon.SetColorFilter(Colors.Grey);
            leftIcon.SetImageDrawable(Drawables.IconSearch);

            left.AddView(leftIcon);

            AddView(left);

            // Width 0 with weight 1 makes the field fill the space between the two 48dp slots.
            _edit = new EditText(_context)
            {
                LayoutParameters = new LayoutParams(0, -1, 1f)
            };
            _edit.SetSize(16f);
            _edit.SetTextColor(Colors.Grey);
            _edit.SetHintTextColor(Colors.Grey);
            _edit.SetFont(Fonts.Regular);
            // A transparent background removes the field's default underline look, so the row's
            // grey shows through.
            _edit.SetBackgroundColor(Android.Graphics.Color.Transparent);
            _edit.SetSingleLine();
            // Removing the handler before adding it keeps it from being attached twice.
            _edit.TextChanged                       -= DoTextChanged;
            _edit.TextChanged                       += DoTextChanged;

            AddView(_edit);

            _clear = new LinearLayout(_context)
            {
                LayoutParameters = new LayoutParams(48.DpToPx(), 48.DpToPx())
            };
            (_clear.LayoutParameters as LayoutParams)?.SetMargins(8.DpToPx(), 0, 0, 0);
            _clear.SetGravity(GravityFlags.Center);
            _clear.Click                            -= OnClear;
            _clear.Click                            += OnClear;

            ImageView clearIcon = new ImageView(_context)
            {
                LayoutParameters = new LayoutParams(16.DpToPx(), 16.DpToPx())
            };
            clearIcon.SetColorFilter(Colors.Grey);
            clearIcon.SetImageDrawable(Drawables.IconClose);

            _clear.AddView(clearIcon);

            AddView(_clear);
        }

        void OnClear(object sender, EventArgs e)
        {
            // Assigning the text fires TextChanged, so OnTextChanged subscribers receive an empty
            // string before OnClearText is raised.
            _edit.Text                              = "";
            OnClearText?.Invoke(sender, e);
        }

        void DoTextChanged(object sender, TextChangedEventArgs e)
        {
            // e.Text is the field's full current text, not just the inserted part, so subscribers
            // always get the whole query.
            OnTextChanged?.Invoke(sender, e.Text.ToString());
        }

        EditText _edit;

        public string EditHint
        {
            get
            {
                return _edit.Hint;
            }

            set
            {
                _edit.Hint                              = value;
            }
        }

        public string Text
        {
            get
            {
                return _edit.Text;
            }

            set
            {
                _edit.Text                              = value;
            }
        }

        LinearLayout _clear;
    }
}
