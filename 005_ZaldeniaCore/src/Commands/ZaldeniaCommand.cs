/*
 * Implements ICommand with a supplied guard and action, plus a bindable caption and an active
 * flag. The constructor translates string properties through InternalSetTranslations before it
 * stores the delegates, so subclasses get their Title and T_ properties filled automatically.
 * Execute always re-runs CanExecute, which caches the last result and raises CanExecuteChanged
 * only when that result flips.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common;
using Zaldenia.Core.ViewModels.Contracts;
using System;
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zaldenia.Core.Commands
{
	/// <summary>
	/// Carries the new guard result. CanExecuteChanged is declared as a plain EventHandler, so
	/// handlers must cast the args to read it.
	/// </summary>
	public class CanExecuteChangedEventArgs : EventArgs
	{
		public bool CanExecuteResult { get; set; }
	}
	public class ZaldeniaCommand : ICommand, INotifyPropertyChanged, ITranslatable
	{
		public event EventHandler CanExecuteChanged;

		protected Func<object, bool> _CanExecute { get; set; }
		protected Action<object> _Execute { get; set; }
		string _Text;
		/// <summary>
		/// Gets or sets a text of the command.
		/// </summary>
		public string Text 
		{
            get { return _Text; }
			set { _Text = value; 
				  NotifyPropertyChanged(); } }
		bool _IsActive;
		/// <summary>
		/// Gets or sets a value indicating is command active.
		/// </summary>
		public bool IsActive
		{
            get { return _IsActive; } 
			set { _IsActive = value;
                  NotifyPropertyChanged(); } }

        public bool CanExecuteResult { get; private set; }
        public object ExecuteResult { get; private set; }

		/// <summary>
		/// The single-action form uses a guard that always allows execution, so a null action gives
		/// an enabled command that does nothing.
		/// </summary>
		public ZaldeniaCommand(Action<object> Execute) : this(DefaultCanExecute, Execute)
		{
		}

		public ZaldeniaCommand(Func<object, bool> CanExecute, Action<object> Execute)
		{
			// Runs before the delegates are assigned and before any subclass constructor body, so
			// subclass state is still unset while translation runs.
			Common.Extensions.InternalSetTranslations(this);
			_CanExecute = CanExecute;
			_Execute = Execute;
		}

		/// <summary>
		/// Indicates wheter parameters are in the right state for this command.
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public bool CanExecute(object parameter)
        {
	        // A guard passed as null counts as not executable, so that command never runs.
	        var res = _CanExecute?.Invoke(parameter) ?? false;
            // CanExecuteResult starts false, so the first true result raises the event. For
            // example, the results true, true, false raise it twice.
            if (res != CanExecuteResult)
            {
                CanExecuteResult = res;
                CanExecuteChanged?.Invoke(this, new CanExecuteChangedEventArgs() { CanExecuteResult = res });
            }
            return res;
		}

		/// <summary>
		/// Execute this command.
		/// </summary>
		public void Execute()
		{
			Execute(null);
		}

		/// <summary>
		/// Execute this command with given param
		/// </summary>
		/// <param name="parameter"></param>
		public void Execute(object parameter)
		{
			if (CanExecute(parameter))
			{
				// A null action turns execution into a no-op even when the guard allows it.
				_Execute?.Invoke(parameter);
			}
		}

		public void Execute<T>(T parameter)
		{
			Execute((object)parameter);
		}

		private static bool DefaultCanExecute(object Parameter)
		{
			return true;
		}
		//INotifyPropertyChanged implementation
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Handler exceptions are swallowed, so a failing listener cannot break a property setter.
		/// </summary>
		protected void NotifyPropertyChanged([CallerMemberNameAttribute] string propertyName = "")
		{
			try
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
			catch { }
		}
	}
}
