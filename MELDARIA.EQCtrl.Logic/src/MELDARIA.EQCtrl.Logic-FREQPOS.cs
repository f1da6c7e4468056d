namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// 周波数・Ｘ座標位置構造体
    /// </summary>
    public struct FREQPOS
    {
        /// <summary>
        /// 周波数
        /// </summary>
        public double dFreq;
        /// <summary>
        /// Ｘ座標位置
        /// </summary>
        public int nPos;
    }
}
