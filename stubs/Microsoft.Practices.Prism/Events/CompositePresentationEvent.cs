// Stands in for Prism 4's Microsoft.Practices.Prism.Events.CompositePresentationEvent<TPayload> (Prism 4 is not served
// by any registry here): this project's own replacement, holding only what the repo calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// An event carrying a payload of type <typeparamref name="TPayload"/>. Subscribers are called synchronously on the
    /// publishing thread. As in Prism 4, a subscriber is held weakly unless keepSubscriberReferenceAlive is true, so a
    /// collected subscriber is dropped instead of being kept alive by the event.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public void Subscribe(Action<TPayload> action)
        {
            Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public virtual void Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            var subscription = new Subscription(new DelegateReference(action, keepSubscriberReferenceAlive),
                filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive));
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
        }

        /// <summary>
        /// Removes the subscription made with an equal delegate (same target and method).
        /// </summary>
        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
            {
                int index = _subscriptions.FindIndex(s => s.Action.Matches(subscriber));
                if (index >= 0)
                {
                    _subscriptions.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Calls every live subscriber whose filter passes, on the calling thread.
        /// </summary>
        public virtual void Publish(TPayload payload)
        {
            var handlers = new List<Action<TPayload>>();
            lock (_subscriptions)
            {
                for (int i = _subscriptions.Count - 1; i >= 0; i--)
                {
                    Action<TPayload> handler = _subscriptions[i].GetHandler();
                    if (handler == null)
                    {
                        _subscriptions.RemoveAt(i);
                    }
                    else
                    {
                        handlers.Insert(0, handler);
                    }
                }
            }

            foreach (Action<TPayload> handler in handlers)
            {
                handler(payload);
            }
        }

        private sealed class Subscription
        {
            public Subscription(DelegateReference action, DelegateReference filter)
            {
                Action = action;
                Filter = filter;
            }

            public DelegateReference Action { get; }

            public DelegateReference Filter { get; }

            /// <summary>
            /// The call to make on publish, or null once the subscriber (or its filter) has been collected.
            /// </summary>
            public Action<TPayload> GetHandler()
            {
                var action = (Action<TPayload>)Action.Target;
                if (action == null)
                {
                    return null;
                }
                if (Filter == null)
                {
                    return action;
                }
                var filter = (Predicate<TPayload>)Filter.Target;
                if (filter == null)
                {
                    return null;
                }
                return payload =>
                {
                    if (filter(payload))
                    {
                        action(payload);
                    }
                };
            }
        }

        /// <summary>
        /// Holds a delegate strongly, or only its target weakly.
        /// </summary>
        private sealed class DelegateReference
        {
            private readonly Delegate _strong;
            private readonly WeakReference _weakTarget;
            private readonly MethodInfo _method;
            private readonly Type _delegateType;

            public DelegateReference(Delegate target, bool keepReferenceAlive)
            {
                if (keepReferenceAlive || target.Target == null)
                {
                    _strong = target;
                }
                else
                {
                    _weakTarget = new WeakReference(target.Target);
                    _method = target.Method;
                    _delegateType = target.GetType();
                }
            }

            public Delegate Target
            {
                get
                {
                    if (_strong != null)
                    {
                        return _strong;
                    }
                    object target = _weakTarget.Target;
                    return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
                }
            }

            public bool Matches(Delegate other)
            {
                if (_strong != null)
                {
                    return _strong.Equals(other);
                }
                return other != null && ReferenceEquals(_weakTarget.Target, other.Target) && _method.Equals(other.Method);
            }
        }
    }
}
