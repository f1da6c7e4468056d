// Stands in for Livet's InteractionMessage and ResponsiveInteractionMessage<T> (the Livet MVVM library is
// not served by any registry here): this project's own replacement.
using System;
using System.Windows;

namespace Livet.Messaging
{
    /// <summary>
    /// A message from a view model to its view, picked up by the trigger with the same key. A Freezable, so a
    /// message written in XAML can bind its dependency properties; the messenger freezes a message it sends,
    /// so the view's thread can read it whichever thread made it (Response stays writable).
    /// </summary>
    public class InteractionMessage : Freezable
    {
        public InteractionMessage()
        {
        }

        public InteractionMessage(string messageKey)
        {
            this.MessageKey = messageKey;
        }

        /// <summary>The key the view's InteractionMessageTrigger listens for.</summary>
        public string MessageKey { get; set; }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }

    /// <summary>A message the view answers by setting <see cref="Response"/>.</summary>
    public class ResponsiveInteractionMessage<T> : InteractionMessage
    {
        public ResponsiveInteractionMessage()
        {
        }

        public ResponsiveInteractionMessage(string messageKey)
            : base(messageKey)
        {
        }

        /// <summary>The view's answer.</summary>
        public T Response { get; set; }
    }
}
