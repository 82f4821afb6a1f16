/*
 * Builds the app's alert dialog on top of CoreAlertDialog. ConfigureView lays out a white card
 * inside a padded, vertically centered, full-size body. The card holds a centered message area, a
 * custom area that starts empty, and a row of two equal buttons. The base dialog gets the message
 * TextView through MessageView and the two buttons through SetButtons, whose callbacks copy the
 * supplied text onto them. ConfigureList uses the _context set by the constructor and the _custom
 * layout created in ConfigureView, so both must have run before it. It fills the custom area with
 * one stacked button per command, and the dim backdrop comes from the DialogTheme given to the
 * base constructor.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Attributes;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Android.Base.UI.Dialog.Theme;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;

namespace welmetro.vissengids.droid.UI.Elements
{
    [Default]
    public class AppAlert : CoreAlertDialog
    {
        /// <summary>
        /// Kept because ConfigureList receives no context argument and must still create views.
        /// </summary>
        private Context _context;
        private LinearLayout _default;
        private TextView _text;

        private LinearLayout _custom;

        private LinearLayout _buttons;
        private AppButton _left;
        private AppButton _right;
        
        
        /// <summary>
        /// 16 dp converted to pixels once per instance. The body uses it as is, the message area
        /// doubles it (32 dp), and the list area and button margins halve it (8 dp).
        /// </summary>
        private int _padding = 16.DpToPx();
        
        /// <summary>
        /// The theme puts black with Alpha 60 behind the card.
        /// </summary>
        public AppAlert(Context context) : base(context, new DialogTheme(){BackgroundColor = Color.Black, Alpha = 60})
        {
            _context = context;
        }

        public override void ConfigureView(Context context, ViewGroup view, int dialogWidth, int dialogHeight)
        {
            LinearLayout body = new LinearLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };
            // Vertical centering places the wrap-content card in the middle of the match-parent
            // body.
            body.SetGravity(GravityFlags.CenterVertical);
            
            body.SetPadding(_padding,_padding,_padding,_padding);
            
            LinearLayout wrap = new LinearLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };

            // The white wrap is the visible card. Its children are added later as message, custom,
            // then buttons, so they stack top to bottom in that order.
            wrap.SetBackgroundColor(Color.White);
            _default = new LinearLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };

            _default.SetGravity(GravityFlags.Center);
            _default.SetPadding(_padding * 2, _padding * 2, _padding * 2, _padding * 2);
            
            _text = new TextView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent),
                Gravity = GravityFlags.Center
            };
            TextUtils.SetFont(_text, Fonts.Regular);
            TextUtils.SetSize(_text, 15);
            _text.SetTextColor(Colors.BlueDark);
            
            _default.AddView(_text);
            
            _custom = new LinearLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };
            
            _buttons = new LinearLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Horizontal
            };
            
            // Both buttons have width 0 and weight 50, so they split the row width equally; the
            // left one gets the Cancel styling.
            _left = new AppButton(context, ButtonType.Cancel)
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.WrapContent, 50)
            };
            _right = new AppButton(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.WrapContent, 50)
            };
            
            _buttons.AddView(_left);
            _buttons.AddView(_right);

            // Gives the base dialog the TextView that should receive the message text.
            MessageView = _text;
            // Registers the two buttons with the base class before the views are attached to the
            // dialog.
            SetButtons();
            
            wrap.AddView(_default);
            wrap.AddView(_custom);
            wrap.AddView(_buttons);
            
            body.AddView(wrap);
            
            view.AddView(body);
        }

        public override void ConfigureList(DialogRequestEventArgs args)
        {
            LinearLayout buttons = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };
            // Only horizontal padding is applied, 8 dp on each side; vertical spacing comes from
            // each button's bottom margin.
            buttons.SetPadding(_padding / 2, 0, _padding / 2, 0);

            foreach (var button in args.ButtonCommands)
            {
                var btn = new AppButton(_context);
                (btn.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 0, 0, _padding / 2);
                // This compares the exact type, so only DialogCancelCommand itself gets Cancel
                // styling; any other type, including a subclass, gets Default.
                btn.SetButtonType(button.GetType() == typeof(DialogCancelCommand) ? ButtonType.Cancel : ButtonType.Default);
                // Each list button runs its command and then closes the dialog, so the dialog
                // never stays open after a choice.
                btn.SetCommand(new ZaldeniaCommand(obj =>
                    {
                        button?.Execute();
                        Dismiss();
                    }), null);
                btn.Text = button.Text;
                buttons.AddView(btn); 
            }
            
            // The list goes into _custom, which sits between the message area and the two-button
            // row.
            _custom.AddView(buttons);
            
            // Registers the left and right buttons again after the list has been built.
            SetButtons();
        }

        /// <summary>
        /// Passes _right to the base class as the positive button and _left as the negative one.
        /// Each callback copies the Text of the object it receives onto the matching button.
        /// </summary>
        private void SetButtons()
        {
            SetCustomPositiveButton(_right, obj =>
            {
                _right.Text = obj.Text;
            });

            SetCustomNegativeButton(_left, obj =>
            {
                _left.Text = obj.Text;
            });
        }
        
    }
}
