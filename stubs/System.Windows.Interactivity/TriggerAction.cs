// Stands in for System.Windows.Interactivity's TriggerAction and TriggerAction<T> (the Blend SDK's
// Interactivity library is not served by any registry here): this project's own replacement.
namespace System.Windows.Interactivity
{
    /// <summary>An action a trigger runs.</summary>
    public abstract class TriggerAction : Freezable, IAttachedObject
    {
        private readonly Type _associatedType;

        internal TriggerAction(Type associatedType)
        {
            this._associatedType = associatedType;
        }

        /// <summary>The element the action's trigger is attached to.</summary>
        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>Attaches to <paramref name="dependencyObject"/> and calls <see cref="OnAttached"/>.</summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, this.AssociatedObject))
            {
                return;
            }

            if (this.AssociatedObject != null)
            {
                throw new InvalidOperationException("The action is already attached to another element.");
            }

            if (dependencyObject != null && !this._associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(
                    string.Format("{0} can only be attached to {1}.", this.GetType().Name, this._associatedType.Name));
            }

            this.AssociatedObject = dependencyObject;
            this.OnAttached();
        }

        /// <summary>Calls <see cref="OnDetaching"/> and detaches.</summary>
        public void Detach()
        {
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        /// <summary>Runs the action.</summary>
        internal void CallInvoke(object parameter)
        {
            this.Invoke(parameter);
        }

        /// <summary>Does the action's work; <paramref name="parameter"/> is what the trigger passes.</summary>
        protected abstract void Invoke(object parameter);

        /// <summary>Called after the action was attached.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the action is detached.</summary>
        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }

    /// <summary>An action for elements of type <typeparamref name="T"/>.</summary>
    public abstract class TriggerAction<T> : TriggerAction
        where T : DependencyObject
    {
        protected TriggerAction()
            : base(typeof(T))
        {
        }

        /// <summary>The element the action's trigger is attached to.</summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
