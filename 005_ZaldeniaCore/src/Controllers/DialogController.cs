/*
 * Turns dialog requests into one static event for whichever UI layer subscribes. Every overload
 * fills a DialogRequestEventArgs with a dialog type, title, body and buttons, then raises
 * OnDialogRequest with a null sender. Each one sets both the obsolete Buttons, whose callbacks run
 * the matching command, and ButtonCommands in the same order, so old and new subscribers see the
 * same choices. Subscribers run synchronously inside the call, so an exception one of them throws
 * comes back as a false result.
 */
using Zaldenia.Core.Commands;
using System;
using System.Collections.Generic;

namespace Zaldenia.Core.Controllers
{
    public static class DialogController
    {
        public static event DialogRequestEventHandler OnDialogRequest;

        /// <summary>
        /// Raises a dialog. Returns false on error
        /// </summary>
        public static bool RaiseDialog(string Title, string Body, ZaldeniaCommand OkCommand)
        {
            try
            {
                // Copying the delegate first keeps the null check and the call on the same
                // subscriber list.
                var handler = OnDialogRequest;
                // With no subscriber nothing is shown, yet the call still counts as success.
                if (handler == null)
                    return true;

                DialogRequestEventArgs ReturnArgs = new DialogRequestEventArgs();

                ReturnArgs.Type = DialogType.OkDialog;
                ReturnArgs.Title = Title;
                ReturnArgs.Body = Body;

                ReturnArgs.Buttons = new DialogButton[]
                {
                    new DialogButton
                    {
                        // A null command yields a button with null text whose callback does
                        // nothing.
                        Text = OkCommand?.Text,

                        Callback = () =>
                        {
                            OkCommand?.Execute();
                        }
                    }
                };

                // ButtonCommands holds the same command as the single button, and that entry may
                // be null.
                ReturnArgs.ButtonCommands = new[] {OkCommand};

                handler(null, ReturnArgs);
                return true;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// Works like the single-button overload but with type OkCancelDialog. Ok is the first
        /// entry and Cancel the second in both arrays.
        /// </summary>
        public static bool RaiseDialog(string Title, string Body, ZaldeniaCommand OkCommand, ZaldeniaCommand CancelCommand)
        {
            try
            {
                var handler = OnDialogRequest;
                if (handler == null)
                    return true;

                DialogRequestEventArgs ReturnArgs = new DialogRequestEventArgs();

                ReturnArgs.Type = DialogType.OkCancelDialog;
                ReturnArgs.Title = Title;
                ReturnArgs.Body = Body;

                ReturnArgs.Buttons = new DialogButton[]
                {
                    new DialogButton
                    {
                        Text = OkCommand?.Text,

                        Callback = () =>
                        {
                            OkCommand?.Execute();
                        }
                    },
                    new DialogButton
                    {
                        Text = CancelCommand?.Text,

                        Callback = () =>
                        {
                            CancelCommand?.Execute();
                        }
                    }
                };

                ReturnArgs.ButtonCommands = new[] {OkCommand, CancelCommand};

                handler(null, ReturnArgs);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds one button per command in array order and tags the dialog MultipleItemsDialog, so
        /// Buttons and ButtonCommands line up index by index.
        /// </summary>
        public static bool RaiseDialog(string Title, string Body, ZaldeniaCommand[] Buttons)
        {
            var buttonList = new List<DialogButton>();

            foreach (var button in Buttons)
            {
                buttonList.Add(new DialogButton
                {
                    Text = button.Text,
                        
                    Callback = () =>
                    {
                        // Each lambda captures its own loop variable, so a button runs the command
                        // it was built from.
                        button?.Execute();
                    }
                });
            }

            try
            {
                // The null-conditional invoke replaces the explicit handler check; with no
                // subscriber the method still returns true.
                OnDialogRequest?.Invoke(null,
                    new DialogRequestEventArgs
                    {
                        Type = DialogType.MultipleItemsDialog,
                        Title = Title,
                        Body = Body,
                        Buttons = buttonList.ToArray(),
                        ButtonCommands = Buttons,
                    });
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Custom dialogs pass CustomDialogType and CustomDialogObject to subscribers untouched,
        /// and the handler gives them their meaning.
        /// </summary>
        public static bool RaiseDialog(string Title, string Body, object CustomDialogType, object CustomDialogObject, ZaldeniaCommand[] Buttons)
        {
            var buttonList = new List<DialogButton>();

            foreach (var button in Buttons)
            {
                buttonList.Add(new DialogButton
                {
                    Text = button.Text,
                        
                    Callback = () =>
                    {
                        button?.Execute();
                    }
                });
            }

            try
            {
                OnDialogRequest?.Invoke(null,
                    new DialogRequestEventArgs
                    {
                        Type = DialogType.Custom,
                        Title = Title,
                        Body = Body,
                        Buttons = buttonList.ToArray(),
                        ButtonCommands = Buttons,
                        CustomDialogType = CustomDialogType,
                        CustomDialogObject = CustomDialogObject
                    });
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
