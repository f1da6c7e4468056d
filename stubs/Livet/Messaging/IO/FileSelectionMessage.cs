// Stands in for Livet's SavingFileSelectionMessage and OpeningFileSelectionMessage (the Livet MVVM library
// is not served by any registry here): this project's own replacement.
namespace Livet.Messaging.IO
{
    /// <summary>Asks the view for a file name in a file dialog; Response is the name, null when cancelled.</summary>
    public abstract class FileSelectionMessage : ResponsiveInteractionMessage<string>
    {
        protected FileSelectionMessage()
        {
        }

        protected FileSelectionMessage(string messageKey)
            : base(messageKey)
        {
        }

        /// <summary>The dialog's title.</summary>
        public string Title { get; set; }

        /// <summary>The dialog's file type filter, e.g. "CSV (*.csv)|*.csv".</summary>
        public string Filter { get; set; }

        /// <summary>The file name the dialog starts with.</summary>
        public string FileName { get; set; }
    }

    /// <summary>Asks for the name of a file to save.</summary>
    public class SavingFileSelectionMessage : FileSelectionMessage
    {
        public SavingFileSelectionMessage()
        {
        }

        public SavingFileSelectionMessage(string messageKey)
            : base(messageKey)
        {
        }
    }

    /// <summary>Asks for the name of a file to open.</summary>
    public class OpeningFileSelectionMessage : FileSelectionMessage
    {
        public OpeningFileSelectionMessage()
        {
        }

        public OpeningFileSelectionMessage(string messageKey)
            : base(messageKey)
        {
        }
    }
}
