// Stands in for Livet's Command base class (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System;
using System.Windows.Threading;

namespace Livet.Commands
{
    /// <summary>
    /// Base of the commands: carries <see cref="CanExecuteChanged"/> and raises it on the UI thread.
    /// </summary>
    public abstract class Command
    {
        /// <summary>Raised when the result of CanExecute may have changed.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>Raises <see cref="CanExecuteChanged"/>, on the UI dispatcher when one is known and this is another thread.</summary>
        protected void OnCanExecuteChanged()
        {
            var dispatcher = DispatcherHelper.UIDispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(DispatcherPriority.Normal, new Action(this.RaiseCanExecuteChangedEvent));
                return;
            }

            this.RaiseCanExecuteChangedEvent();
        }

        private void RaiseCanExecuteChangedEvent()
        {
            var handler = this.CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
