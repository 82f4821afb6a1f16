/*
 * A command whose caption is always the shared Close text: each constructor sets Text after the
 * base constructor's generated translation, replacing it.
 */
using Zaldenia.Core.Common;
using System;

namespace Zaldenia.Core.Commands
{
    public class DialogCancelCommand : ZaldeniaCommand
    {
        public DialogCancelCommand() : base(null)
        {
            Text = Translates.Close;
        }

        public DialogCancelCommand(Action<object> Execute) : base(Execute)
        {
            Text = Translates.Close;
        }

        public DialogCancelCommand(Func<object, bool> CanExecute, Action<object> Execute) : base(CanExecute, Execute)
        {
            Text = Translates.Close;
        }
    }
}
