// Stands in for Livet's InteractionMessageTrigger (the Livet MVVM library is not served by any registry
// here): this project's own replacement.
using System;
using System.Windows;
using System.Windows.Interactivity;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// Runs its actions, on the UI thread, for each message of <see cref="Messenger"/> whose key is
    /// <see cref="MessageKey"/> (every message when no key is set). The message is the actions' parameter.
    /// </summary>
    public class InteractionMessageTrigger : TriggerBase<FrameworkElement>
    {
        /// <summary>The messenger to listen to (usually bound to the view model's Messenger).</summary>
        public static readonly DependencyProperty MessengerProperty = DependencyProperty.Register(
            "Messenger", typeof(InteractionMessenger), typeof(InteractionMessageTrigger), new PropertyMetadata(null, OnMessengerChanged));

        /// <summary>The key of the messages this trigger answers.</summary>
        public static readonly DependencyProperty MessageKeyProperty = DependencyProperty.Register(
            "MessageKey", typeof(string), typeof(InteractionMessageTrigger), new PropertyMetadata(null));

        /// <summary>The messenger to listen to (usually bound to the view model's Messenger).</summary>
        public InteractionMessenger Messenger
        {
            get { return (InteractionMessenger)this.GetValue(MessengerProperty); }
            set { this.SetValue(MessengerProperty, value); }
        }

        /// <summary>The key of the messages this trigger answers.</summary>
        public string MessageKey
        {
            get { return (string)this.GetValue(MessageKeyProperty); }
            set { this.SetValue(MessageKeyProperty, value); }
        }

        private static void OnMessengerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (InteractionMessageTrigger)d;
            var oldMessenger = e.OldValue as InteractionMessenger;
            if (oldMessenger != null)
            {
                oldMessenger.Raised -= trigger.OnMessageRaised;
            }

            var newMessenger = e.NewValue as InteractionMessenger;
            if (newMessenger != null)
            {
                newMessenger.Raised += trigger.OnMessageRaised;
            }
        }

        private void OnMessageRaised(object sender, InteractionMessageRaisedEventArgs e)
        {
            var dispatcher = this.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action(() => this.HandleMessage(e.Message)));
                return;
            }

            this.HandleMessage(e.Message);
        }

        private void HandleMessage(InteractionMessage message)
        {
            if (this.AssociatedObject == null || message == null)
            {
                return;
            }

            var key = this.MessageKey;
            if (!string.IsNullOrEmpty(key) && key != message.MessageKey)
            {
                return;
            }

            this.InvokeActions(message);
        }
    }
}
