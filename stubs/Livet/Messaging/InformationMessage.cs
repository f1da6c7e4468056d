// Stands in for Livet's InformationMessage (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System.Windows;

namespace Livet.Messaging
{
    /// <summary>Asks the view to show a message box with an OK button.</summary>
    public class InformationMessage : InteractionMessage
    {
        public InformationMessage()
        {
        }

        public InformationMessage(string text, string caption, MessageBoxImage image, string messageKey)
            : base(messageKey)
        {
            this.Text = text;
            this.Caption = caption;
            this.Image = image;
        }

        /// <summary>The text of the box.</summary>
        public string Text { get; set; }

        /// <summary>The title of the box.</summary>
        public string Caption { get; set; }

        /// <summary>The icon of the box.</summary>
        public MessageBoxImage Image { get; set; }
    }
}
