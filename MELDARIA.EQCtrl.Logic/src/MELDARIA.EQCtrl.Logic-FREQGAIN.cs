using System.Windows.Controls;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// 周波数・ゲイン構造体
    /// </summary>
    public struct FREQGAIN
    {
        /// <summary>
        /// 周波数
        /// </summary>
        public double dFreq;
        /// <summary>
        /// ゲイン
        /// </summary>
        public double dGain;
    }
}
