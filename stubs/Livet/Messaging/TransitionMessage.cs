// Stands in for Livet's TransitionMessage (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
namespace Livet.Messaging
{
    /// <summary>
    /// Asks the view to open a window; the given view model becomes its DataContext. Response is the
    /// window's dialog result when it was shown modally.
    /// </summary>
    public class TransitionMessage : ResponsiveInteractionMessage<bool?>
    {
        public TransitionMessage(string messageKey)
            : base(messageKey)
        {
        }

        public TransitionMessage(ViewModel transitionViewModel, string messageKey)
            : base(messageKey)
        {
            this.TransitionViewModel = transitionViewModel;
        }

        /// <summary>The view model of the new window (null keeps the window's own DataContext).</summary>
        public ViewModel TransitionViewModel { get; set; }
    }
}
