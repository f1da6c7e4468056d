// Stands in for Livet's DirectInteractionMessage (the Livet MVVM library is not served by any registry
// here): this project's own replacement.
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// A message written in XAML for an action run by an ordinary trigger; after the action answered it,
    /// the message goes to <see cref="CallbackCommand"/> (e.g. a ListenerCommand&lt;SavingFileSelectionMessage&gt;).
    /// </summary>
    [ContentProperty("Message")]
    public class DirectInteractionMessage : Freezable
    {
        /// <summary>The command that receives the answered message.</summary>
        public static readonly DependencyProperty CallbackCommandProperty = DependencyProperty.Register(
            "CallbackCommand", typeof(ICommand), typeof(DirectInteractionMessage), new PropertyMetadata(null));

        /// <summary>The message to answer; held as a dependency property, so its bindings reach the view's DataContext.</summary>
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message", typeof(InteractionMessage), typeof(DirectInteractionMessage), new PropertyMetadata(null));

        /// <summary>The message to answer.</summary>
        public InteractionMessage Message
        {
            get { return (InteractionMessage)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }

        /// <summary>The command that receives the answered message.</summary>
        public ICommand CallbackCommand
        {
            get { return (ICommand)this.GetValue(CallbackCommandProperty); }
            set { this.SetValue(CallbackCommandProperty, value); }
        }

        internal void InvokeCallback(InteractionMessage message)
        {
            var command = this.CallbackCommand;
            if (command != null && command.CanExecute(message))
            {
                command.Execute(message);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DirectInteractionMessage();
        }
    }
}
