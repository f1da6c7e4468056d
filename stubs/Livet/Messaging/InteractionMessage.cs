// Stands in for Livet's InteractionMessage and ResponsiveInteractionMessage<T> (the Livet MVVM library is
// not served by any registry here): this project's own replacement.
namespace Livet.Messaging
{
    /// <summary>A message from a view model to its view, picked up by the trigger with the same key.</summary>
    public class InteractionMessage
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
