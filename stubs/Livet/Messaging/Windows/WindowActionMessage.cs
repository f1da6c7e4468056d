// Stands in for Livet's WindowActionMessage and WindowAction (the Livet MVVM library is not served by any
// registry here): this project's own replacement.
namespace Livet.Messaging.Windows
{
    /// <summary>What to do with the view's window.</summary>
    public enum WindowAction
    {
        /// <summary>Close the window.</summary>
        Close,
    }

    /// <summary>Asks the view to act on its window (close it).</summary>
    public class WindowActionMessage : InteractionMessage
    {
        public WindowActionMessage()
        {
        }

        public WindowActionMessage(string messageKey, WindowAction action)
            : base(messageKey)
        {
            this.Action = action;
        }

        /// <summary>The action to take.</summary>
        public WindowAction Action { get; set; }
    }
}
