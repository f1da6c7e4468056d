/*
 * Enumerates the crossover filter kinds: XkThru (value 0), then eleven further kinds in
 * declaration order.
 */
namespace MELDARIA.XoverCtrl
{
    public enum XOVERKIND
    {
        /// <summary>
		/// xoverフィルタ関連(クロスオーバーフィルタ)
		/// </summary>
		XkThru, Xk6, Xk12BS, Xk12BW, Xk12LR, Xk12SQ,Xk18BS, Xk18BW, Xk18SQ, Xk24BS, Xk24BW, Xk24LR,
    }
}
