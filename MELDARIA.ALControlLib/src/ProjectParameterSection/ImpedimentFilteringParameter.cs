/*
 * Holds eight one-byte filter settings, each defaulting to 1. The constructor applies the
 * defaults, SetDefault restores them, and Copy overwrites all eight from another instance.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// プロジェクトパラメータ：障害フィルタパラメータ情報
    /// </summary>
    public sealed class ImpedimentFilteringParameter
    {
        /// <summary>
        /// 温度の既定値
        /// </summary>
        private const Byte TEMPERATURE_DEFAULT = 1;
        /// <summary>
        /// 過電流の既定値
        /// </summary>
        private const Byte OVER_CURRENT_DEFAULT = 1;
        /// <summary>
        /// VCCレールの既定値
        /// </summary>
        private const Byte VCC_DEFAULT = 1;
        /// <summary>
        /// コブラネットDSPの既定値
        /// </summary>
        private const Byte COBRANET_DSP_DEFAULT = 1;
        /// <summary>
        /// 制御DSPの既定値
        /// </summary>
        private const Byte CONTROL_DSP_DEFAULT = 1;
        /// <summary>
        /// フォルトIN入力の既定値
        /// </summary>
        private const Byte FAULT_IN_DEFAULT = 1;
        /// <summary>
        /// ネットワークの既定値
        /// </summary>
        private const Byte NETWORK_DEFAULT = 1;
        /// <summary>
        /// ログの保存の既定値
        /// </summary>
        private const Byte SAVE_LOG_DEFAULT = 1;

        #region Properties

        /// <summary>
        /// 温度
        /// </summary>
        public Byte _temperature { get; set; }
        /// <summary>
        /// 過電流
        /// </summary>
        public Byte _overCurrent { get; set; }
        /// <summary>
        /// VCCレール
        /// </summary>
        public Byte _vcc { get; set; }
        /// <summary>
        /// コブラネットDSP
        /// </summary>
        public Byte _cobranetDsp { get; set; }
        /// <summary>
        /// 制御DSP
        /// </summary>
        public Byte _controlDsp { get; set; }
        /// <summary>
        /// フォルトIN入力
        /// </summary>
        public Byte _faultIn { get; set; }
        /// <summary>
        /// ネットワーク
        /// </summary>
        public Byte _network { get; set; }
        /// <summary>
        /// ログの保存
        /// </summary>
        public Byte _saveLog { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ImpedimentFilteringParameter()
        {
            // Running SetDefault here means a new instance starts at 1 for every setting instead
            // of the 0 a Byte property would otherwise hold.
            this.SetDefault();
        }
        /// <summary>
        /// 複製
        /// </summary>
        /// <param name="parameterClass">複製元</param>
        /// <returns>実行結果</returns>
        public Boolean Copy(ImpedimentFilteringParameter parameterClass)
        {
            // A null source returns false and leaves every current value unchanged. Otherwise all
            // eight values are copied and the result is true.
            if (parameterClass == null)
            {
                return (false);
            }
            // Properties are copied one by one. A property added to the class must also be added
            // here and in SetDefault, or Copy and reset will skip it without any error.
            this._temperature = parameterClass._temperature;
            this._overCurrent = parameterClass._overCurrent;
            this._vcc = parameterClass._vcc;
            this._cobranetDsp = parameterClass._cobranetDsp;
            this._controlDsp = parameterClass._controlDsp;
            this._faultIn = parameterClass._faultIn;
            this._network = parameterClass._network;
            this._saveLog = parameterClass._saveLog;
            return (true);
        }
        /// <summary>
        /// 設定（初期化）
        /// </summary>
        public void SetDefault()
        {
            // All eight defaults are 1. This overwrites any values set through the properties or
            // brought in by Copy.
            this._temperature = ImpedimentFilteringParameter.TEMPERATURE_DEFAULT;
            this._overCurrent = ImpedimentFilteringParameter.OVER_CURRENT_DEFAULT;
            this._vcc = ImpedimentFilteringParameter.VCC_DEFAULT;
            this._cobranetDsp = ImpedimentFilteringParameter.COBRANET_DSP_DEFAULT;
            this._controlDsp = ImpedimentFilteringParameter.CONTROL_DSP_DEFAULT;
            this._faultIn = ImpedimentFilteringParameter.FAULT_IN_DEFAULT;
            this._network = ImpedimentFilteringParameter.NETWORK_DEFAULT;
            this._saveLog = ImpedimentFilteringParameter.SAVE_LOG_DEFAULT;
        }
    }
}
