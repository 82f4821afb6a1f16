/*
 * Binds a view to a command. The element caches CanExecute(null) in IsEnabled. It re-checks that
 * value whenever the command signals a change and relays the command's property changes, raising
 * both as its own events with a null sender.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Zaldenia.Android.CoreElements.Contracts;
using Zaldenia.Core.Commands;

namespace Zaldenia.Android.CoreElements.Elements
{
    public class CoreElement : ICoreElement
    {
        protected View View;
        public bool IsEnabled;
        protected ZaldeniaCommand Command;
        protected object Param;

        public event EventHandler<bool> OnEnabledChanged;
        public event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;

        public CoreElement(View view, ZaldeniaCommand command, object param)
        {
            Init(view, command, param);
        }

        private void Init(View view, ZaldeniaCommand command, object param)
        {
            View = view;
            Command = command;
            Param = param;
            Command.CanExecuteChanged += CommandCanExecuteChanged;
            Command.PropertyChanged += CommandPropertyChanged;
            // The first check runs inside the constructor, before any handler can attach to
            // OnEnabledChanged, so callers should read IsEnabled after construction.
            CheckEnabled();
        }

        protected void CommandCanExecuteChanged(object sender, EventArgs e)
        {
            CheckEnabled();
        }

        protected void CommandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged?.Invoke(null, e);
        }

        private void CheckEnabled()
        {
            // Param is not passed here; the command is always asked with null.
            IsEnabled = Command.CanExecute(null);
            OnEnabledChanged?.Invoke(null, IsEnabled);
        }
    }
}
