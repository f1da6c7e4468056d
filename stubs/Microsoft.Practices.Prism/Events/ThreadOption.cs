// Stands in for Prism 4's Microsoft.Practices.Prism.Events.ThreadOption (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// The thread a subscriber is called on.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>Called synchronously on the thread that publishes.</summary>
        PublisherThread,
    }
}
