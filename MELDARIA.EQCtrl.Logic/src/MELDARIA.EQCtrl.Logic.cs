using System.Windows.Controls;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// フィルター種類
    /// </summary>
    public enum FILTERKIND
    {
        /// <summary>
        /// Only members from Thru to HornEQ have an entry in the EQCoef calculation table; calling
        /// Calc with Gain or Delay and a nonzero mode throws KeyNotFoundException.
        /// </summary>
        Thru,       // スルー
        PEQ,        // PEQ
        HPF6,       // -6dB/oct HPF
        LPF6,       // -6dB/oct LPF
        HPF12,      // -12dB/oct HPF
        LPF12,      // -12dB/oct LPF
        LoAttBst,   // 低域アッテネート/ブースト
        HiAttBst,    // 高域アッテネート/ブースト
        APF,         // オールパス
        Notch,       // ノッチ
        HornEQ,      // ホーンEQ
        Gain,        // ゲイン
        Delay        // ディレイ
    }

    /// <summary>
    /// EQパラメータ構造体
    /// </summary>
    public struct EQParam
    {
        public FILTERKIND fkFilter;       // フィルター種類
        /// <summary>
        /// Zero makes Calc reset the coefficients to pass-through whatever the filter kind; any
        /// other value runs the calculation.
        /// </summary>
        public int nFilterMode;           // フィルター使用形態
        public double dFreq;              // 周波数
        public double dGain;              // ゲイン
        public double dQValue;            // Q 値
        public double dAlpha;             // カットオフ位置ずらし係数
    }
}
