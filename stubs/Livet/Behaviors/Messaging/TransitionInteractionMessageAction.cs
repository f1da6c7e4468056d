// Stands in for Livet's TransitionInteractionMessageAction (the Livet MVVM library is not served by any
// registry here): this project's own replacement.
using System;
using System.Windows;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// Opens a window of <see cref="WindowType"/> for a TransitionMessage, owned by the view's window, with
    /// the message's view model as DataContext. It is shown modally; the dialog result becomes the Response.
    /// </summary>
    public class TransitionInteractionMessageAction : InteractionMessageAction<FrameworkElement>
    {
        /// <summary>The window type to open.</summary>
        public static readonly DependencyProperty WindowTypeProperty = DependencyProperty.Register(
            "WindowType", typeof(Type), typeof(TransitionInteractionMessageAction), new PropertyMetadata(null));

        /// <summary>The window type to open.</summary>
        public Type WindowType
        {
            get { return (Type)this.GetValue(WindowTypeProperty); }
            set { this.SetValue(WindowTypeProperty, value); }
        }

        protected override void InvokeAction(InteractionMessage message)
        {
            var transition = message as TransitionMessage;
            if (transition == null || this.WindowType == null)
            {
                return;
            }

            if (!typeof(Window).IsAssignableFrom(this.WindowType))
            {
                throw new InvalidOperationException(this.WindowType.FullName + " is not a Window.");
            }

            var window = (Window)Activator.CreateInstance(this.WindowType);
            if (transition.TransitionViewModel != null)
            {
                window.DataContext = transition.TransitionViewModel;
            }

            var owner = Window.GetWindow(this.AssociatedObject);
            if (owner != null && !ReferenceEquals(owner, window))
            {
                window.Owner = owner;
            }

            transition.Response = window.ShowDialog();
        }
    }
}
