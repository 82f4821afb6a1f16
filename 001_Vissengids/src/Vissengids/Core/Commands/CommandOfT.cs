/*
 * Abstract project-level command base that binds a ViewModel type T and passes the view model to
 * ZaldeniaVmCommand.
 */
using Zaldenia.Core.Commands;
using Zaldenia.Core.ViewModels;
using System.ComponentModel;

namespace Vissengids.Core.Commands
{
    public abstract class Command<T> : ZaldeniaVmCommand<T>, INotifyPropertyChanged where T : ViewModel
    {
        protected Command(T viewModel) : base(viewModel)
        {
        }
    }
}
