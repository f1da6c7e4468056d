/*
 * Prism event that publishes a read-only collection of stack entities as a response.
 */
using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Control
{
    public sealed class CobraNetBundleViewResponseEvent : ResponseEventBase<ReadOnlyObservableCollection<StackEntity>>
    {
    }
}
