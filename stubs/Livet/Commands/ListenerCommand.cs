// Stands in for Livet's ListenerCommand<T> (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System;
using System.Windows.Input;

namespace Livet.Commands
{
    /// <summary>A command taking a parameter of type <typeparamref name="T"/>.</summary>
    public sealed class ListenerCommand<T> : Command, ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<bool> _canExecute;

        public ListenerCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public ListenerCommand(Action<T> execute, Func<bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            this._execute = execute;
            this._canExecute = canExecute;
        }

        /// <summary>Whether the command can run now (always true without a check).</summary>
        public bool CanExecute
        {
            get { return this._canExecute == null || this._canExecute(); }
        }

        /// <summary>Runs the action with <paramref name="parameter"/>.</summary>
        public void Execute(T parameter)
        {
            this._execute(parameter);
        }

        /// <summary>Tells the bound controls to ask <see cref="CanExecute"/> again.</summary>
        public void RaiseCanExecuteChanged()
        {
            this.OnCanExecuteChanged();
        }

        bool ICommand.CanExecute(object parameter)
        {
            return this.CanExecute;
        }

        void ICommand.Execute(object parameter)
        {
            this.Execute(parameter is T ? (T)parameter : default(T));
        }
    }
}
