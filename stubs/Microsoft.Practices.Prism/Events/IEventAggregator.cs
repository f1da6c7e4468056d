// Stands in for Prism 4's Microsoft.Practices.Prism.Events.IEventAggregator (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Hands out one shared event instance per event type, so publishers and subscribers meet by type.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
