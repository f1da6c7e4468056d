using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// グループ選択状態が変更されたことを通知するイベントです。
    /// </summary>
    /// <remarks>
    /// グループ名称が通知されます。
    /// </remarks>
    public sealed class GroupingSelectedEvent : CompositePresentationEvent<object>
    {
    }
}
