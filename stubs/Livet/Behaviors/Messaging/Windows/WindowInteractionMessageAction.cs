// Stands in for Livet's WindowInteractionMessageAction (the Livet MVVM library is not served by any
// registry here): this project's own replacement.
using System.Windows;
using Livet.Messaging;
using Livet.Messaging.Windows;

namespace Livet.Behaviors.Messaging.Windows
{
    /// <summary>Acts on the view's window for a WindowActionMessage (closes it).</summary>
    public class WindowInteractionMessageAction : InteractionMessageAction<FrameworkElement>
    {
        protected override void InvokeAction(InteractionMessage message)
        {
            var windowAction = message as WindowActionMessage;
            var window = Window.GetWindow(this.AssociatedObject);
            if (windowAction == null || window == null)
            {
                return;
            }

            switch (windowAction.Action)
            {
                case WindowAction.Close:
                    window.Close();
                    break;
            }
        }
    }
}
