using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Control
{
    /// <summary>
    /// [DataControl]領域の"GroupingView"に対して、何かを要求するためのイベントです。
    /// </summary>
    public sealed class GroupingViewResponseEvent : ResponseEventBase<ReadOnlyObservableCollection<StackEntity>>
    {
    }
}
