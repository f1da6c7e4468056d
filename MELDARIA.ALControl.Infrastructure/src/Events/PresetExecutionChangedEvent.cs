using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// プリセット読込実行状態変更通知イベント
    /// </summary>
    public sealed class PresetExecutionChangedEvent : CompositePresentationEvent<object>
    {
    }
}
