// Stands in for System.Windows.Interactivity's TriggerBase and TriggerBase<T> (the Blend SDK's
// Interactivity library is not served by any registry here): this project's own replacement.
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    /// <summary>Something that fires its <see cref="Actions"/> on a condition.</summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Freezable, IAttachedObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata(null));

        /// <summary>The actions this trigger runs.</summary>
        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        private readonly Type _associatedType;

        internal TriggerBase(Type associatedType)
        {
            this._associatedType = associatedType;
            this.SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        /// <summary>The actions this trigger runs.</summary>
        public TriggerActionCollection Actions
        {
            get { return (TriggerActionCollection)this.GetValue(ActionsProperty); }
        }

        /// <summary>The element this trigger is attached to.</summary>
        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>Attaches the trigger and its actions to <paramref name="dependencyObject"/>.</summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, this.AssociatedObject))
            {
                return;
            }

            if (this.AssociatedObject != null)
            {
                throw new InvalidOperationException("The trigger is already attached to another element.");
            }

            if (dependencyObject != null && !this._associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(
                    string.Format("{0} can only be attached to {1}.", this.GetType().Name, this._associatedType.Name));
            }

            this.AssociatedObject = dependencyObject;
            this.Actions.Attach(dependencyObject);
            this.OnAttached();
        }

        /// <summary>Detaches the trigger and its actions.</summary>
        public void Detach()
        {
            this.OnDetaching();
            this.AssociatedObject = null;
            this.Actions.Detach();
        }

        /// <summary>Runs every enabled action with <paramref name="parameter"/>.</summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in this.Actions)
            {
                action.CallInvoke(parameter);
            }
        }

        /// <summary>Called after the trigger was attached.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the trigger is detached.</summary>
        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }

    /// <summary>A trigger for elements of type <typeparamref name="T"/>.</summary>
    public abstract class TriggerBase<T> : TriggerBase
        where T : DependencyObject
    {
        protected TriggerBase()
            : base(typeof(T))
        {
        }

        /// <summary>The element this trigger is attached to.</summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
