/*
 * Carries the transaction state before a change and the state after it for
 * TransactionChangedEvent. Both values are fixed at construction because the setters are private.
 */
using MELDARIA.ALControlLib.Interface;

namespace MELDARIA.ALControl.Infrastructure.Events.Payloads
{
    /// <summary>
    /// トランザクションの変更を通知するイベントの引数用クラス
    /// </summary>
    public sealed class TransactionChangedPayload
    {
        /// <summary>
        /// 変更前のトランザクション状態
        /// </summary>
        public ALControlLibIF.TransactionTypeENUM PreviousType { get; private set; }

        /// <summary>
        /// 変更後のトランザクション状態
        /// </summary>
        public ALControlLibIF.TransactionTypeENUM CurrentType { get; private set; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransactionChangedPayload(ALControlLibIF.TransactionTypeENUM previousType,
                                        ALControlLibIF.TransactionTypeENUM currentType)
        {
            // Both states are stored as given; nothing requires them to differ.
            this.PreviousType = previousType;
            this.CurrentType = currentType;
        }
    }
}
