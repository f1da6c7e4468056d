/*
 * Prism event whose Data payload pairs the removed StackEntity with a flag telling subscribers
 * whether any stack or speaker is still selected afterwards.
 */
using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// スタックが削除されたことを通知するイベントです。
    /// </summary>
    public sealed class StackDeletedEvent : CompositePresentationEvent<StackDeletedEvent.Data>
    {
        /// <summary>
        /// 削除されたスタックと、削除後の選択状態です。
        /// </summary>
        public sealed class Data
        {
            /// <summary>
            /// 削除された<see cref="StackEntity"/>を取得します。
            /// </summary>
            public StackEntity Stack { get; private set; }

            /// <summary>
            /// 削除後に選択されているスタックまたはスピーカーが残っているかどうかを取得します。
            /// </summary>
            public bool IsSelectedExist { get; private set; }

            /// <summary>
            /// Both values are stored exactly as given; a null stack is not rejected.
            /// </summary>
            public Data(StackEntity stack, bool isSelectedExist)
            {
                this.Stack = stack;
                this.IsSelectedExist = isSelectedExist;
            }
        }
    }
}
