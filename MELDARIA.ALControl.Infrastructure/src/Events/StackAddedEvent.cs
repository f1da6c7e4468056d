using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// スタックが追加されたことを通知するイベントです。
    /// </summary>
    /// <remarks>
    /// 追加された<see cref="StackEntity"/>が通知されます。
    /// </remarks>
    public sealed class StackAddedEvent : CompositePresentationEvent<StackEntity>
    {
    }
}
