// Stands in for System.Windows.Interactivity's Behavior and Behavior<T> (the Blend SDK's Interactivity
// library is not served by any registry here): this project's own replacement.
namespace System.Windows.Interactivity
{
    /// <summary>A piece of reusable view logic attached to one element.</summary>
    public abstract class Behavior : Freezable, IAttachedObject
    {
        private readonly Type _associatedType;

        internal Behavior(Type associatedType)
        {
            this._associatedType = associatedType;
        }

        /// <summary>The element this behavior is attached to.</summary>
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
                throw new InvalidOperationException("The behavior is already attached to another element.");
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

        /// <summary>Called after the behavior was attached.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the behavior is detached.</summary>
        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }

    /// <summary>A behavior for elements of type <typeparamref name="T"/>.</summary>
    public abstract class Behavior<T> : Behavior
        where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        /// <summary>The element this behavior is attached to.</summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
