// Stands in for Livet's ConfirmationMessage (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System.Windows;

namespace Livet.Messaging
{
    /// <summary>Asks the view for a yes/no answer in a message box; the answer comes back in Response.</summary>
    public class ConfirmationMessage : ResponsiveInteractionMessage<bool?>
    {
        public ConfirmationMessage()
        {
        }

        public ConfirmationMessage(string text, string caption, MessageBoxImage image, MessageBoxButton button, string messageKey)
            : base(messageKey)
        {
            this.Text = text;
            this.Caption = caption;
            this.Image = image;
            this.Button = button;
        }

        /// <summary>The text of the box.</summary>
        public string Text { get; set; }

        /// <summary>The title of the box.</summary>
        public string Caption { get; set; }

        /// <summary>The icon of the box.</summary>
        public MessageBoxImage Image { get; set; }

        /// <summary>The buttons of the box.</summary>
        public MessageBoxButton Button { get; set; }
    }
}
