// Stands in for Livet's ConfirmationMessage (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System.Windows;

namespace Livet.Messaging
{
    /// <summary>Asks the view for a yes/no answer in a message box; the answer comes back in Response.</summary>
    public class ConfirmationMessage : ResponsiveInteractionMessage<bool?>
    {
        /// <summary>The text of the box.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(ConfirmationMessage), new PropertyMetadata(null));

        /// <summary>The title of the box.</summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption", typeof(string), typeof(ConfirmationMessage), new PropertyMetadata(null));

        /// <summary>The icon of the box.</summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image", typeof(MessageBoxImage), typeof(ConfirmationMessage), new PropertyMetadata(MessageBoxImage.None));

        /// <summary>The buttons of the box.</summary>
        public static readonly DependencyProperty ButtonProperty = DependencyProperty.Register(
            "Button", typeof(MessageBoxButton), typeof(ConfirmationMessage), new PropertyMetadata(MessageBoxButton.OK));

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
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        /// <summary>The title of the box.</summary>
        public string Caption
        {
            get { return (string)this.GetValue(CaptionProperty); }
            set { this.SetValue(CaptionProperty, value); }
        }

        /// <summary>The icon of the box.</summary>
        public MessageBoxImage Image
        {
            get { return (MessageBoxImage)this.GetValue(ImageProperty); }
            set { this.SetValue(ImageProperty, value); }
        }

        /// <summary>The buttons of the box.</summary>
        public MessageBoxButton Button
        {
            get { return (MessageBoxButton)this.GetValue(ButtonProperty); }
            set { this.SetValue(ButtonProperty, value); }
        }
    }
}
