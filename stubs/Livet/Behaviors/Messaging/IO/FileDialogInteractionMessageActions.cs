// Stands in for Livet's SaveFileDialogInteractionMessageAction and OpenFileDialogInteractionMessageAction
// (the Livet MVVM library is not served by any registry here): this project's own replacement.
using System.Windows;
using Livet.Messaging;
using Livet.Messaging.IO;
using Microsoft.Win32;

namespace Livet.Behaviors.Messaging.IO
{
    /// <summary>Shows a save-file dialog for a SavingFileSelectionMessage; Response is the chosen name or null.</summary>
    public class SaveFileDialogInteractionMessageAction : InteractionMessageAction<FrameworkElement>
    {
        protected override void InvokeAction(InteractionMessage message)
        {
            var selection = message as SavingFileSelectionMessage;
            if (selection != null)
            {
                selection.Response = FileDialogs.Show(new SaveFileDialog(), selection, this.AssociatedObject);
            }
        }
    }

    /// <summary>Shows an open-file dialog for an OpeningFileSelectionMessage; Response is the chosen name or null.</summary>
    public class OpenFileDialogInteractionMessageAction : InteractionMessageAction<FrameworkElement>
    {
        protected override void InvokeAction(InteractionMessage message)
        {
            var selection = message as OpeningFileSelectionMessage;
            if (selection != null)
            {
                selection.Response = FileDialogs.Show(new OpenFileDialog(), selection, this.AssociatedObject);
            }
        }
    }

    internal static class FileDialogs
    {
        public static string Show(FileDialog dialog, FileSelectionMessage message, FrameworkElement view)
        {
            dialog.Title = message.Title ?? string.Empty;
            dialog.Filter = message.Filter ?? string.Empty;
            dialog.FileName = message.FileName ?? string.Empty;
            var owner = (view == null) ? null : Window.GetWindow(view);
            var result = (owner != null) ? dialog.ShowDialog(owner) : dialog.ShowDialog();
            return (result == true) ? dialog.FileName : null;
        }
    }
}
