// Stands in for Livet's NotificationObject (the Livet MVVM library is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Livet
{
    /// <summary>
    /// Base class that raises <see cref="PropertyChanged"/> by property name or by a lambda naming the property.
    /// </summary>
    [Serializable]
    public class NotificationObject : INotifyPropertyChanged
    {
        [NonSerialized]
        private ListenerHolder _listenerHolder;

        /// <summary>Raised when a property value changes.</summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Keeps the weak-event listeners bound to this object's lifetime (see WpfLib's BindNotifyChanged).
        /// </summary>
        public ListenerHolder ListenerHolder
        {
            get
            {
                if (this._listenerHolder == null)
                {
                    this._listenerHolder = new ListenerHolder();
                }

                return this._listenerHolder;
            }
        }

        /// <summary>Raises <see cref="PropertyChanged"/> for the property the lambda names, e.g. <c>() =&gt; Name</c>.</summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException(nameof(propertyExpression));
            }

            var body = propertyExpression.Body as MemberExpression;
            if (body == null)
            {
                var unary = propertyExpression.Body as UnaryExpression;
                body = (unary == null) ? null : unary.Operand as MemberExpression;
            }

            if (body == null)
            {
                throw new ArgumentException("The expression must name a property.", nameof(propertyExpression));
            }

            this.RaisePropertyChanged(body.Member.Name);
        }

        /// <summary>Raises <see cref="PropertyChanged"/> for the named property.</summary>
        public void RaisePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
