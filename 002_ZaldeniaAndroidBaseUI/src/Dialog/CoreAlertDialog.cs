/*
 * Fills an alert dialog from a DialogRequestEventArgs. It sets the title and message, picks a
 * positive and a negative command, and shows, hides and wires the subclass's button views by
 * dialog type. Subclasses provide views and callbacks through ConfigureCustom, ConfigureList and
 * the base setters, and listen to OnDivider to show a separator. A click runs its command unless
 * FireClickEvents is false, then dismisses the dialog.
 */
using System.Linq;
using Android.Content;
using Android.Media;
using Android.Views;
using Zaldenia.Android.Base.UI.Dialog.Theme;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;

namespace Zaldenia.Android.Base.UI.Dialog
{
    public class CoreAlertDialog : BaseAlertDialog
    {
        /// <summary>
        /// A subclass sets this to false to make the buttons only dismiss, without executing their
        /// commands.
        /// </summary>
        protected bool FireClickEvents = true;

        public CoreAlertDialog(Context context) : base(context)
        {
        }

        public CoreAlertDialog(Context context, DialogTheme theme) : base(context, theme)
        {
        }

        public override void ConfigureView(Context context, ViewGroup view, int dialogWidth, int dialogHeight)
        {
        }

        public virtual void ConfigureList(DialogRequestEventArgs args)
        {
        }

        public virtual   void ConfigureCustom(DialogRequestEventArgs args)
        {
        }

        /// <summary>
        /// The negative is the first DialogCancelCommand and the positive the first other command.
        /// With no cancel command, the second command becomes the negative. So [Ok, Cancel] gives
        /// Ok and Cancel, [Ok, Retry] gives Ok and Retry, and [Cancel] gives no positive and Cancel
        /// as the negative.
        /// </summary>
        public void SetData(DialogRequestEventArgs args)
        {
            SetTitle(args.Title);
            SetMessage(args.Body);
            _negative = args.ButtonCommands.FirstOrDefault(i => i.GetType() == typeof (DialogCancelCommand));
            var otherCommands = args.ButtonCommands.Where(i => i.GetType() != typeof(DialogCancelCommand)).ToArray();
            _positive = otherCommands.Length != 0 ? otherCommands[0] : null;

            if (_negative == null)
            {
                if (args.ButtonCommands?.Length > 1)
                    _negative = args.ButtonCommands[1];
            }

            switch (args.Type)
            {
                case DialogType.Custom:

                    // Runs first so the subclass can create and register its button views before
                    // they are wired.
                    ConfigureCustom(args);

                    if (_positive != null)
                    {
                        if (PositiveButton != null)
                        {
                            PositiveButtonAction?.Invoke(_positive);
                            // Handlers are attached with +=, so each SetData call adds one more to
                            // the same view.
                            PositiveButton.Click += OnPositiveClick;
                            PositiveButton.Visibility = ViewStates.Visible;
                        }
                    }
                    else if (PositiveButton != null)
                    {
                        PositiveButton.Visibility = ViewStates.Gone;
                    }

                    if (_negative != null)
                    {
                        if (NegativeButton != null)
                        {
                            if (NegativeButtonAction != null)
                            {
                                NegativeButtonAction.Invoke(_negative);
                                Dismiss();
                            }
                            NegativeButton.Click += OnNegativeClick;
                            NegativeButton.Visibility = ViewStates.Visible;
                            // OnDivider reports true when the negative button is shown and false
                            // when it is hidden.
                            OnDivider?.Invoke(this, true);
                        }
                    }
                    else
                    {
                        if (NegativeButton != null)
                            NegativeButton.Visibility = ViewStates.Gone;
                        OnDivider?.Invoke(this, false);
                    }
                    break;
                case DialogType.MultipleItemsDialog:

                    // List dialogs show no buttons; OnDivider false is only raised if a negative
                    // view exists.
                    ConfigureList(args);

                    if (PositiveButton != null)
                    {
                        PositiveButton.Visibility = ViewStates.Gone;
                    }
                    if (NegativeButton != null)
                    {
                        NegativeButton.Visibility = ViewStates.Gone;
                        OnDivider?.Invoke(this, false);
                    }
                    break;
                case DialogType.OkCancelDialog:
                    // Both buttons are shown whenever their views exist, even if the matching
                    // command is null.
                    if (PositiveButton != null)
                    {
                        PositiveButtonAction?.Invoke(_positive);
                        PositiveButton.Click += OnPositiveClick;
                        PositiveButton.Visibility = ViewStates.Visible;
                    }
                    if (NegativeButton != null)
                    {
                        if (NegativeButtonAction != null)
                        {
                            NegativeButtonAction.Invoke(_negative);
                            Dismiss();
                        }
                        NegativeButton.Click += OnNegativeClick;
                        NegativeButton.Visibility = ViewStates.Visible;
                        OnDivider?.Invoke(this, true);
                    }
                    break;
                case DialogType.OkDialog:
                    // Single-button dialog: the positive view gets the positive command, or the
                    // negative one when there is none, and the negative view is hidden.
                    if (PositiveButton != null)
                    {
                        PositiveButtonAction?.Invoke(_positive ?? _negative);
                        PositiveButton.Click += OnPositiveClick;
                        PositiveButton.Visibility = ViewStates.Visible;
                    }
                    if (NegativeButton != null)
                    {
                        NegativeButton.Visibility = ViewStates.Gone;
                        OnDivider?.Invoke(this, false);
                    }
                    break;
            }
        }


        public event System.EventHandler<bool> OnDivider;

        private void OnPositiveClick(object sender, System.EventArgs e)
        {
            if (FireClickEvents)
                _positive?.Execute();
            Dismiss();
        }

        /// <summary>
        /// Set by SetData and read by the click handlers.
        /// </summary>
        private ZaldeniaCommand _negative, _positive;

        private void OnNegativeClick(object sender, System.EventArgs e)
        {
            if (FireClickEvents)
                _negative?.Execute();
            Dismiss();
        }
    }
}
