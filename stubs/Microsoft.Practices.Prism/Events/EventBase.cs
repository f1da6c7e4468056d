// Stands in for Prism 4's Microsoft.Practices.Prism.Events.EventBase (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Base of every event handed out by <see cref="IEventAggregator"/>.
    /// </summary>
    public abstract class EventBase
    {
    }
}
