// Stands in for Livet's ViewModelCommand (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System;
using System.Windows.Input;

namespace Livet.Commands
{
    /// <summary>A command without a parameter, running an action of the view model.</summary>
    public sealed class ViewModelCommand : Command, ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public ViewModelCommand(Action execute)
            : this(execute, null)
        {
        }

        public ViewModelCommand(Action execute, Func<bool> canExecute)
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

        /// <summary>Runs the action.</summary>
        public void Execute()
        {
            this._execute();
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
            this.Execute();
        }
    }
}
