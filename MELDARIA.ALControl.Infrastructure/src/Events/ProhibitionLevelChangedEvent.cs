using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// 禁止レベルが変更された時に発生するイベント
    /// </summary>
    public sealed class ProhibitionLevelChangedEvent : CompositePresentationEvent<object>
    {
    }
}
