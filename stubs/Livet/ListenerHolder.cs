// Stands in for the listener store of Livet's NotificationObject (the Livet MVVM library is not served by
// any registry here): this project's own replacement. The weak-event managers hold listeners weakly; this
// store holds them strongly for as long as the owning NotificationObject lives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Livet
{
    /// <summary>
    /// Holds weak-event listeners together with the source and handler they were created for.
    /// </summary>
    public sealed class ListenerHolder
    {
        private readonly List<Entry> _entries = new List<Entry>();

        /// <summary>Keeps <paramref name="listener"/> alive, filed under <paramref name="source"/> and <paramref name="handler"/>.</summary>
        public void Add(object source, Delegate handler, IWeakEventListener listener)
        {
            lock (this._entries)
            {
                this._entries.Add(new Entry(source, handler, listener));
            }
        }

        /// <summary>Returns the listeners filed under <paramref name="source"/> and <paramref name="handler"/>, oldest first.</summary>
        public IEnumerable<IWeakEventListener> GetListeners(object source, Delegate handler)
        {
            lock (this._entries)
            {
                return this._entries
                    .Where(e => ReferenceEquals(e.Source.Target, source) && Equals(e.Handler, handler))
                    .Select(e => e.Listener)
                    .ToList();
            }
        }

        /// <summary>Releases <paramref name="listener"/>.</summary>
        public void Remove(IWeakEventListener listener)
        {
            lock (this._entries)
            {
                this._entries.RemoveAll(e => ReferenceEquals(e.Listener, listener));
            }
        }

        private sealed class Entry
        {
            public Entry(object source, Delegate handler, IWeakEventListener listener)
            {
                this.Source = new WeakReference(source);
                this.Handler = handler;
                this.Listener = listener;
            }

            public WeakReference Source { get; }

            public Delegate Handler { get; }

            public IWeakEventListener Listener { get; }
        }
    }
}
