// Stands in for Livet's InteractionMessenger (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Livet.Messaging
{
    /// <summary>
    /// Carries messages from a view model to the view's InteractionMessageTriggers. Receivers are held
    /// weakly, so a closed view is not kept alive by its view model.
    /// </summary>
    public sealed class InteractionMessenger
    {
        private readonly List<WeakHandler> _handlers = new List<WeakHandler>();

        /// <summary>Raised for each message sent through this messenger.</summary>
        public event EventHandler<InteractionMessageRaisedEventArgs> Raised
        {
            add
            {
                lock (this._handlers)
                {
                    this._handlers.Add(new WeakHandler(value));
                }
            }

            remove
            {
                lock (this._handlers)
                {
                    this._handlers.RemoveAll(h => h.Matches(value));
                }
            }
        }

        /// <summary>Sends <paramref name="message"/> to the receivers; returns after they handled it (a modal dialog has closed).</summary>
        public void Raise(InteractionMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            List<EventHandler<InteractionMessageRaisedEventArgs>> handlers;
            lock (this._handlers)
            {
                this._handlers.RemoveAll(h => !h.IsAlive);
                handlers = this._handlers.Select(h => h.GetHandler()).Where(h => h != null).ToList();
            }

            // Frozen on the thread that made it, so the receivers can read it on the view's thread.
            if (handlers.Count > 0 && !message.IsFrozen)
            {
                message.Freeze();
            }

            var args = new InteractionMessageRaisedEventArgs(message);
            foreach (var handler in handlers)
            {
                handler(this, args);
            }
        }

        /// <summary>Sends <paramref name="message"/> and returns it with the Response the view set.</summary>
        public T GetResponse<T>(T message)
            where T : InteractionMessage
        {
            this.Raise(message);
            return message;
        }

        /// <summary>Sends <paramref name="message"/> without waiting for the view.</summary>
        public Task RaiseAsync(InteractionMessage message)
        {
            // Frozen here, on the calling thread, as Raise runs on another.
            if (message != null && !message.IsFrozen)
            {
                message.Freeze();
            }

            return Task.Factory.StartNew(() => this.Raise(message));
        }

        private sealed class WeakHandler
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly EventHandler<InteractionMessageRaisedEventArgs> _staticHandler;

            public WeakHandler(EventHandler<InteractionMessageRaisedEventArgs> handler)
            {
                if (handler.Target == null)
                {
                    this._staticHandler = handler;
                }
                else
                {
                    this._target = new WeakReference(handler.Target);
                }

                this._method = handler.Method;
            }

            public bool IsAlive
            {
                get { return this._staticHandler != null || this._target.IsAlive; }
            }

            public bool Matches(EventHandler<InteractionMessageRaisedEventArgs> handler)
            {
                var target = (this._target == null) ? null : this._target.Target;
                return handler != null && this._method == handler.Method && ReferenceEquals(target, handler.Target);
            }

            public EventHandler<InteractionMessageRaisedEventArgs> GetHandler()
            {
                if (this._staticHandler != null)
                {
                    return this._staticHandler;
                }

                var target = this._target.Target;
                return (target == null)
                    ? null
                    : (EventHandler<InteractionMessageRaisedEventArgs>)Delegate.CreateDelegate(
                        typeof(EventHandler<InteractionMessageRaisedEventArgs>), target, this._method);
            }
        }
    }

    /// <summary>Event data of <see cref="InteractionMessenger.Raised"/>.</summary>
    public sealed class InteractionMessageRaisedEventArgs : EventArgs
    {
        public InteractionMessageRaisedEventArgs(InteractionMessage message)
        {
            this.Message = message;
        }

        /// <summary>The message sent.</summary>
        public InteractionMessage Message { get; }
    }
}
