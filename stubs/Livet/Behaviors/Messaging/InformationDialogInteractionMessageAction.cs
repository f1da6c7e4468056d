// Stands in for Livet's InformationDialogInteractionMessageAction (the Livet MVVM library is not served by
// any registry here): this project's own replacement.
using System.Windows;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>Shows an InformationMessage in a message box with an OK button, owned by the view's window.</summary>
    public class InformationDialogInteractionMessageAction : InteractionMessageAction<FrameworkElement>
    {
        protected override void InvokeAction(InteractionMessage message)
        {
            var information = message as InformationMessage;
            if (information == null)
            {
                return;
            }

            var owner = Window.GetWindow(this.AssociatedObject);
            if (owner != null)
            {
                MessageBox.Show(owner, information.Text, information.Caption ?? string.Empty, MessageBoxButton.OK, information.Image);
            }
            else
            {
                MessageBox.Show(information.Text, information.Caption ?? string.Empty, MessageBoxButton.OK, information.Image);
            }
        }
    }
}
