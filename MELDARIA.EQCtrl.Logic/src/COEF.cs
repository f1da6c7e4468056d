/*
 * Holds one filter section's coefficients, feed-forward a0–a2 and feedback b1–b2; Reset, run by
 * the constructor, sets pass-through: a0 = 1, all others 0.
 */
using System.Windows;

namespace MELDARIA.EQCtrl.Logic
{
    public class COEF
    {
        public double a0;
        public double a1;
        public double a2;
        public double b1;
        public double b2;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public COEF()
        {
            Reset();
        }

        /// <summary>
        /// 係数 リセット
        /// </summary>
        public void Reset() { a0 = 1; a1 = a2 = b1 = b2 = 0; }
    }
}
