// Stands in for Livet's InteractionMessageAction<T> (the Livet MVVM library is not served by any registry
// here): this project's own replacement.
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Markup;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// Base of the actions that answer a message. Under an InteractionMessageTrigger the raised message is
    /// handled; under another trigger (e.g. a button's Click) the <see cref="DirectInteractionMessage"/>'s
    /// message is handled and then handed to its CallbackCommand.
    /// </summary>
    [ContentProperty("DirectInteractionMessage")]
    public abstract class InteractionMessageAction<T> : TriggerAction<T>
        where T : DependencyObject
    {
        /// <summary>The message to handle when the trigger passes none.</summary>
        public static readonly DependencyProperty DirectInteractionMessageProperty = DependencyProperty.Register(
            "DirectInteractionMessage", typeof(DirectInteractionMessage), typeof(InteractionMessageAction<T>), new PropertyMetadata(null));

        /// <summary>The message to handle when the trigger passes none.</summary>
        public DirectInteractionMessage DirectInteractionMessage
        {
            get { return (DirectInteractionMessage)this.GetValue(DirectInteractionMessageProperty); }
            set { this.SetValue(DirectInteractionMessageProperty, value); }
        }

        protected sealed override void Invoke(object parameter)
        {
            var message = parameter as InteractionMessage;
            if (message != null)
            {
                this.InvokeAction(message);
                return;
            }

            var direct = this.DirectInteractionMessage;
            if (direct != null && direct.Message != null)
            {
                this.InvokeAction(direct.Message);
                direct.InvokeCallback(direct.Message);
            }
        }

        /// <summary>Answers <paramref name="message"/> (shows a dialog, opens a window ...).</summary>
        protected abstract void InvokeAction(InteractionMessage message);
    }
}
