using System;
using MELDARIA.ALControlLib.SteeringProcessorSection;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// 定数
    /// </summary>
    public static class CONSTVALUE
    {
        /// <summary>
        /// サンプリング周波数
        /// </summary>
        public const int FS = SteeringCommonConstant.FS;

        /// <summary>
        /// The 241 points of the frequency response in Hz x 10: 1/24-octave steps (80 a decade,
        /// the R80 preferred numbers) from 20 Hz to 20 kHz, the application's EQ range.
        /// </summary>
        public static readonly int[] tbFineFreq;

        /// <summary>
        /// The 80 mantissas of one decade, x 100.
        /// </summary>
        private static readonly int[] tbR80 = {
            100, 103, 106, 109, 112, 115, 118, 122, 125, 128, 132, 136, 140, 145, 150, 155,
            160, 165, 170, 175, 180, 185, 190, 195, 200, 206, 212, 218, 224, 230, 236, 243,
            250, 258, 265, 272, 280, 290, 300, 307, 315, 325, 335, 345, 355, 365, 375, 387,
            400, 412, 425, 437, 450, 462, 475, 487, 500, 515, 530, 545, 560, 580, 600, 615,
            630, 650, 670, 690, 710, 730, 750, 775, 800, 825, 850, 875, 900, 925, 950, 975,
        };

        static CONSTVALUE()
        {
            // 20 Hz is mantissa 200 (index 24) of the 10 Hz decade, whose values x 100 are Hz x 10.
            tbFineFreq = new int[241];
            for (int i = 0; i < tbFineFreq.Length; i++)
            {
                int n = 24 + i;
                tbFineFreq[i] = tbR80[n % 80] * (int)Math.Pow(10, n / 80);
            }
        }
    }

    /// <summary>
    /// FqQuals.Add/Sub の機能種別 (0 はフィルタ係数)
    /// </summary>
    public enum eEQFunctionType
    {
        Gain = 1,
        Delay = 2,
    }
}
