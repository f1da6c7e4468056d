/*
 * Holds the EQ settings of one speaker as an array of SpkEqCfgTAG entries, one per unit, counted
 * by SteeringCommonConstant.UNIT_PER_SPK. The constructor allocates the array and then runs
 * SetDefault. SetDefault writes zero into the type, frequency, gain, Q index and use fields of
 * each entry in place. Copy replaces every entry with the entry at the same index in another
 * instance.
 */
using System;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.SteeringProcessorSection;

namespace MELDARIA.ALControlLib.ProjectParameterSection {
    /// <summary>
    /// SPK:EQパラメータ格納クラス
    /// </summary>
    [Serializable]
    public sealed class SpkEqConfigure {
        #region 定数
        /// <summary>
        /// 8ch分ある、EQパラメータを記憶する
        /// </summary>
        private const Byte TYPE_DEFAULT = 0;
        private const Int32 FREQ_DEFAULT = 0;
        private const Int16 GAIN_DEFAULT = 0;
        private const Byte QINDEX_DEFAULT = 0;
        private const Byte USE_DEFAULT = 0;
        #endregion 定数

        #region プロパティ
        private SpkEqCfgTAG[] _param;
        public SpkEqCfgTAG[] Param {
            get {
                return this._param;
            }
        }
        #endregion プロパティ

        #region コンストラクタ
        public SpkEqConfigure() {
            // The array has exactly UNIT_PER_SPK entries, which Copy and SetDefault rely on when
            // they loop up to that count.
            this._param = new SpkEqCfgTAG[SteeringCommonConstant.UNIT_PER_SPK];
            this.SetDefault();
        }
        #endregion コンストラクタ

        #region パブリックメソッド
        /// <summary>
        /// パラメータ情報コピー処理
        /// </summary>
        /// <param name="parameterClass">コピー元</param>
        /// <returns>処理結果の成否</returns>
        public Boolean Copy(SpkEqConfigure parameterClass) {
            if (parameterClass == null) {
                return false;
            }
            for (Int32 i = 0; i < SteeringCommonConstant.UNIT_PER_SPK; ++i) {
                // Entries are copied by assignment one index at a time. The source must also have
                // at least UNIT_PER_SPK entries, or the loop throws IndexOutOfRangeException.
                this._param[i] = parameterClass.Param[i];
            }

            return true;
        }

        /// <summary>
        /// パラメータ情報初期値設定処理
        /// </summary>
        public void SetDefault() {
            for (Int32 i = 0; i < SteeringCommonConstant.UNIT_PER_SPK; ++i) {
                // Fields are written directly on the array element, so each entry is reset in
                // place rather than replaced.
                this._param[i]._type = TYPE_DEFAULT;
                this._param[i]._freq = FREQ_DEFAULT;
                this._param[i]._gain = GAIN_DEFAULT;
                this._param[i]._qindex = QINDEX_DEFAULT;
                this._param[i]._use = USE_DEFAULT;
            }
        }
        #endregion パブリックメソッド
    }
}
