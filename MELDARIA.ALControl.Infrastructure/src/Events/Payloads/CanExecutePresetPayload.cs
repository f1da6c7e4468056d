using System;

namespace MELDARIA.ALControl.Infrastructure.Events.Payloads
{
    /// <summary>
    /// プリセット読込可能状態の通知用引数クラス
    /// </summary>
    public sealed class CanExecutePresetPayload
    {
        /// <summary>
        /// プリセット番号
        /// </summary>
        public Int32 PresetNumber { get; private set; }

        /// <summary>
        /// プリセット読込可否
        /// </summary>
        public Boolean CanExecute { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="presetNumber">プリセット番号</param>
        /// <param name="canExecute">プリセット読込可否</param>
        public CanExecutePresetPayload(Int32 presetNumber, Boolean canExecute)
        {
            // Both values are fixed at construction; subscribers get an immutable snapshot of one
            // preset's state.
            this.PresetNumber = presetNumber;
            this.CanExecute = canExecute;
        }

    }
}
