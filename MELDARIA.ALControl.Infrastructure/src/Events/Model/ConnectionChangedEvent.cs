using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events.Model
{
    /// <summary>
    /// ConnectionViewで、更新したConnectionEntityの状態を各コントローラ共通で参照するためのPrismイベント
    /// ペイロードは、bool - 子要素のUpdate.
    /// </summary>
    public sealed class ConnectionChangedEvent : CompositePresentationEvent<bool>
    {
    }
}
