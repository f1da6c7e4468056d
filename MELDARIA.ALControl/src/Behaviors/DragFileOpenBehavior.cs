/*
 * Lets a window accept one existing file dropped onto it and publishes that file's path as a
 * ProjectOpenEvent through the shared event aggregator. OnAttached routes DragEnter and DragOver
 * to one handler that sets the cursor effect, and Drop to a handler that publishes. OnDetaching
 * removes the same three handlers. Both handlers test the data through GetDragFile, so the cursor
 * shown while dragging and the result of the drop follow one rule.
 */
using System.IO;
using System.Windows;
using System.Windows.Interactivity;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;


namespace MELDARIA.ALControl.Behaviors
{
    public sealed class DragFileOpenBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            if (this.AssociatedObject == null)
            {
                return;
            }

            this.AssociatedObject.DragEnter += this.AssociatedObject_Drag;
            this.AssociatedObject.DragOver += this.AssociatedObject_Drag;
            this.AssociatedObject.Drop += AssociatedObject_Drop;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (this.AssociatedObject == null)
            {
                return;
            }

            this.AssociatedObject.DragEnter -= this.AssociatedObject_Drag;
            this.AssociatedObject.DragOver -= this.AssociatedObject_Drag;
            this.AssociatedObject.Drop -= AssociatedObject_Drop;
        }

        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            // A null result means the drop was refused, and nothing is published.
            var fileName = GetDragFile(e.Data);
            if (fileName != null)
            {
                Service.EventAggregator
                    .GetEvent<ProjectOpenEvent>()
                    .Publish(fileName);
            }
            // The drop is marked handled even when nothing was published.
            e.Handled = true;
        }

        private void AssociatedObject_Drag(object sender, DragEventArgs e)
        {
            // Copy shows the user the drop will be taken; None shows it will be ignored.
            if (this.CanAcceptDrop(e.Data))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }
        bool CanAcceptDrop(IDataObject data)
        {
            return GetDragFile(data) != null;
        }

        string GetDragFile(IDataObject data)
        {
            // The cast with as gives null when the data holds no file-drop list.
            var filePaths = data.GetData(DataFormats.FileDrop) as string[];

            // Exactly one path is required, and it must name an existing file. Two files give
            // null, and so does a folder, because File.Exists is false for directories.
            bool canOpen = filePaths != null && filePaths.Length == 1 && File.Exists(filePaths[0]);
            if (!canOpen)
            {
                return null;
            }
            return filePaths[0];
        }
    }

}
