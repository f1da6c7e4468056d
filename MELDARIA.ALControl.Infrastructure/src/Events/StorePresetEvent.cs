/*
 * Prism event carrying an integer payload to its subscribers.
 */
using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    public sealed class StorePresetEvent : CompositePresentationEvent<int>
    {
    }
}
