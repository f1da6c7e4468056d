// Stands in for Livet's TransitionMode (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
namespace Livet.Messaging
{
    /// <summary>How a window opened for a TransitionMessage is shown.</summary>
    public enum TransitionMode
    {
        /// <summary>Shown modally; the messenger's Raise returns after it closed.</summary>
        Modal,

        /// <summary>Shown modelessly.</summary>
        Normal,
    }
}
