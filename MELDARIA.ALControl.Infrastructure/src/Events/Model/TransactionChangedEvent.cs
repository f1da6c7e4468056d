using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;

namespace MELDARIA.ALControl.Infrastructure.Events.Model
{
    /// <summary>
    /// トランザクション状態の変更通知用イベントクラス
    /// </summary>
    public sealed class TransactionChangedEvent : CompositePresentationEvent<TransactionChangedPayload>
    {
    }
}
