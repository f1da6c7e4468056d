namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// Q 値表示方法
    /// </summary>
    public enum QDispMode
    {
        /// <summary>
        /// Q 値_小数点
        /// </summary>
        QValueDecimal,
        /// <summary>
        /// 分数分割_オクターブ
        /// </summary>
        OctBandFraction,
        /// <summary>
        /// Q 値_オクターブ
        /// </summary>
        OctBandDecimal,
    }
}
