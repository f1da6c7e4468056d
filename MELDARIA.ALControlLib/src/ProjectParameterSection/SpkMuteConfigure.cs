/*
 * Holds one speaker's mute byte inside a parameter structure, with copy and reset helpers; the
 * constructor applies the default of 0.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// スピーカのMute設定を持つクラス。
    /// </summary>
    [Serializable()]
    public sealed class SpkMuteConfigure
    {
        #region Constant

        /// <summary>
        /// 初期値_Mute設定。
        /// </summary>
        public const byte MUTE_DEFAULT = 0;

        #endregion Constant

        /// <summary>
        /// パラメータ。
        /// </summary>
        private SpkMuteCfgTAG _param;

        /// <summary>
        /// Mute設定。
        /// </summary>
        public byte Mute
        {
            get
            {
                // Reads and writes go straight to the _mute field of _param, so the property has
                // no range check and any byte value is stored.
                return this._param._mute;
            }
            set
            {
                this._param._mute = value;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SpkMuteConfigure()
        {
            // Initialize
            this.SetDefault();
        }

        /// <summary>
        /// 中身のコピー。
        /// </summary>
        /// <param name="parameterClass">設定値。</param>
        /// <returns>設定チェック。</returns>
        public bool Copy(SpkMuteConfigure parameterClass)
        {
            // NULL参照チェック。
            if (parameterClass == null)
            {
                // Null is the only case that returns false; otherwise the mute value is copied.
                return false;
            }

            // 設定。
            this.Mute = parameterClass.Mute;

            return true;
        }

        /// <summary>
        /// デフォルト化。
        /// </summary>
        public void SetDefault()
        {
            // デフォルト化
            this.Mute = SpkMuteConfigure.MUTE_DEFAULT;
        }
    }
}
