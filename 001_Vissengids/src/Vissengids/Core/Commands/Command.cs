/*
 * Ties the generic command base to plain ViewModel commands by storing the execute delegate and,
 * in one constructor, a canExecute predicate in the base's fields.
 */
using System;
using Zaldenia.Core.ViewModels;

namespace Vissengids.Core.Commands
{
    public class Command : Command<ViewModel>
    {
        public Command(Action<object> execute) : base(null)
        {
            _Execute = execute;
        }

        public Command(ViewModel viewModel, Action<object> execute) : base(viewModel)
        {
            _Execute = execute;
        }

        /// <summary>
        /// Only this overload sets _CanExecute. The other two leave it as the base class
        /// initialises it.
        /// </summary>
        public Command(Action<object> execute, Func<object, bool> canExecute) : base(null)
        {
            _Execute = execute;
            _CanExecute = canExecute;
        }
    }
}
