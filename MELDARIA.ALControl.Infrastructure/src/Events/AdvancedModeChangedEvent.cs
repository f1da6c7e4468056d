using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// 高度設定アクティベートイベント
    /// </summary>
    public sealed class AdvancedModeChangedEvent : CompositePresentationEvent<object>
    {
    }
}
