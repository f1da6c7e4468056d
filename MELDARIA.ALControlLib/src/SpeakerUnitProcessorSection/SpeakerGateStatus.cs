/*
 * Holds gate monitoring state for six channels of a unit. For each channel it keeps an RMS value,
 * a reduction value and a gate-closed byte, all zeroed at construction. GetIndex turns a 1-based
 * channel number into an array index, and returns -1 when the channel is out of range.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// スピーカーのSECインジケータモニタ情報を管理します
    /// </summary>
    public sealed class SpeakerGateStatus
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpeakerGateStatus()
        {
            // CH_MAX is both the array length and the upper channel bound, so any index that
            // GetIndex returns as valid (ch - 1) is inside the array.
            this.Status = new GateStatusTAG[Constant.CH_MAX];//ユニットで固定なので確保しておく
            this.SetDefault();
        }

        /// <summary>
        /// デフォルト値設定
        /// </summary>
        private void SetDefault()
        {
            // SetDefault is private and only runs from the constructor.
            for (int index = 0; index < Constant.CH_MAX; index++)
            {
                this.Status[index]._rms._arithmetricValue = 0;
                this.Status[index]._rms._rawValue = 0;
                this.Status[index]._reduction._arithmetricValue = 0;
                this.Status[index]._reduction._rawValue = 0;
                this.Status[index]._gateClose = 0;
            }
        }

        public int GetIndex(byte ch)
        {
            int index;

            // Channel 0, or 7 and above, gives -1; channel 6 gives index 5.
            if ((ch < Constant.CH_MIN) || (ch > Constant.CH_MAX))
            {
                index = Constant.INVALID_INDEX;
            }
            else
            {
                index = ch - 1;
            }

            return index;
        }

        /// <summary>
        /// プロパティ実装
        /// </summary>
        public GateStatusTAG[] Status { get; private set; }

        #region 構造体宣言
        /// <summary>
        /// Gate enabledの状態保存構造体です
        /// </summary>
        public struct GateStatusTAG
        {
            public SpeakerStatusConstant.StatusArithmeticFloatTAG _rms;/* RMS */
            public SpeakerStatusConstant.StatusArithmeticFloatTAG _reduction;/* Reduction */
            /// <summary>
            /// Starts at 0.
            /// </summary>
            public byte _gateClose;
        }
        #endregion

        #region 定数

        /// <summary>
        /// 定数管理クラス
        /// </summary>
        static internal class Constant
        {
            /// <summary>
            /// 無効なIndex値
            /// </summary>
            public const int INVALID_INDEX = -1;
            /// <summary>
            /// ch最小値
            /// </summary>
            public const byte CH_MIN = 1;
            /// <summary>
            /// ch最大値
            /// </summary>
            public const byte CH_MAX = 6;
        }
        #endregion
    }
}
