// Stands in for System.Windows.Interactivity's AttachableCollection<T> (the Blend SDK's Interactivity
// library is not served by any registry here): this project's own replacement.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A collection of attachable objects that attaches each item to the collection's element. Being a
    /// Freezable set on the element, its items get the element's DataContext for their bindings.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> _snapshot = new List<T>();

        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += this.OnCollectionChanged;
        }

        /// <summary>The element the items are attached to.</summary>
        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>Attaches the collection and every item to <paramref name="dependencyObject"/>.</summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, this.AssociatedObject))
            {
                return;
            }

            if (this.AssociatedObject != null)
            {
                throw new InvalidOperationException("The collection is already attached to another element.");
            }

            this.AssociatedObject = dependencyObject;
            foreach (var item in this._snapshot)
            {
                item.Attach(dependencyObject);
            }
        }

        /// <summary>Detaches every item and the collection.</summary>
        public void Detach()
        {
            foreach (var item in this._snapshot)
            {
                item.Detach();
            }

            this.AssociatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var current = this.ToList();
            foreach (var removed in this._snapshot.Where(item => !current.Contains(item)).ToList())
            {
                if (this.AssociatedObject != null)
                {
                    removed.Detach();
                }

                this._snapshot.Remove(removed);
            }

            foreach (var added in current.Where(item => !this._snapshot.Contains(item)).ToList())
            {
                this._snapshot.Add(added);
                if (this.AssociatedObject != null)
                {
                    added.Attach(this.AssociatedObject);
                }
            }
        }
    }

    /// <summary>The behaviors of one element.</summary>
    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    /// <summary>The triggers of one element.</summary>
    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }

    /// <summary>The actions of one trigger.</summary>
    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }
}
