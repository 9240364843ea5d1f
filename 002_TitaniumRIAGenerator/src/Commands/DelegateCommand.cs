/*
 * Wraps an action and an optional predicate as a WPF command, casting each untyped command
 * parameter to T before handing it on. With no predicate, CanExecute always answers true. Bound
 * controls only re-query CanExecute when RaiseCanExecuteChanged is called, so owners must call it
 * whenever the predicate's answer may have changed.
 */
using System.Windows.Input;
using System;

namespace Titanium.RIAGenerator.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private Action<T> executeMethod;
        private Func<T, bool> canExecuteMethod;

        public void Execute(object parameter)
        {
            executeMethod((T)parameter);
        }

        public bool CanExecute(object parameter)
        {
            if (canExecuteMethod != null)
                return canExecuteMethod((T)parameter);
            else
                return true;
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public DelegateCommand(Action<T> executeMethod)
        {
            this.executeMethod = executeMethod;
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }
    }
}
