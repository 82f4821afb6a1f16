/*
 * Carries one dialog request from DialogController to the UI. It holds the dialog type, the texts,
 * the buttons both in the obsolete callback form and as commands, and two opaque values used only
 * by custom dialogs.
 */
using System;
using Zaldenia.Core.Commands;

namespace Zaldenia.Core.Controllers
{
    public class DialogRequestEventArgs : EventArgs
    {
        public DialogType Type { get; set; }

        public string Title { get; set; }
        public string Body { get; set; }
        
        [Obsolete("Please use buttoncommands")]
        public DialogButton[] Buttons { get; set; }
        public ZaldeniaCommand[] ButtonCommands { get; set; }

        #region Custom
        public object CustomDialogType { get; set; }
        public object CustomDialogObject { get; set; }

        #endregion
    }

    [Obsolete]
    public class DialogButton
    {
        public string Text { get; set; }
        public Action Callback { get; set; }
    }
}
