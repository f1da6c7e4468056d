// Stands in for Livet's property-changed event listener (the Livet MVVM library is not served by any
// registry here): this project's own replacement. WpfLib creates it by reflection from the assembly
// "Livet" under this full name, with (source, handler).
using System;
using System.ComponentModel;
using System.Windows;

namespace Livet.WeakEvents.EventListeners
{
    /// <summary>
    /// Weak-event listener for <see cref="PropertyChangedEventManager"/> that passes each event to a handler.
    /// </summary>
    public sealed class PropertyChangedEventListener : IWeakEventListener
    {
        private readonly PropertyChangedEventHandler _handler;

        public PropertyChangedEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            this._handler = handler;
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            var args = e as PropertyChangedEventArgs;
            if (args == null)
            {
                return false;
            }

            this._handler(sender, args);
            return true;
        }
    }
}
