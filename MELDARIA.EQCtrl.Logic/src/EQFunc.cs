using System;
using System.Collections.Generic;
using System.Windows;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// EQ の周波数・ゲインの丸め、増減、グラフ座標変換
    /// </summary>
    public static class EQFunc
    {
        /// <summary>
        /// 周波数の丸め桁数 (有効数字)
        /// </summary>
        public enum FREQRESOLUTION
        {
            FR_2CL,     // 2 桁 (粗い)
            FR_3CL,     // 3 桁 (細かい)
        }

        /// <summary>
        /// グラフ縦軸の範囲とステップの上下限
        /// </summary>
        public struct MAXMIN
        {
            public double dMin;
            public double dMax;
            public double dStepMin;
            public double dStepMax;

            public MAXMIN(double dMin, double dMax, double dStepMin, double dStepMax)
            {
                this.dMin = dMin;
                this.dMax = dMax;
                this.dStepMin = dStepMin;
                this.dStepMax = dStepMax;
            }
        }

        /// <summary>
        /// Indexed by the graph type: amplitude (dB), phase (degrees), group delay (ms).
        /// </summary>
        public static readonly MAXMIN[] tbMaxMin = {
            new MAXMIN(  -60.0,  30.0,  1.0,  30.0),
            new MAXMIN( -180.0, 180.0, 10.0, 180.0),
            new MAXMIN( -100.0, 100.0,  1.0,  50.0),
        };

        /// <summary>
        /// A coarse step is 1/3 octave: every 8th entry of CONSTVALUE.tbFineFreq.
        /// </summary>
        private const int COARSE_STEP = 8;

        #region 丸め

        /// <summary>
        /// Rounds to 2 (FR_2CL) or 3 (FR_3CL) significant figures, e.g. 1234 Hz gives 1200 or 1230.
        /// </summary>
        public static double RoundFreq(double dFreq, FREQRESOLUTION nResolution)
        {
            if (dFreq <= 0.0) { return dFreq; }

            int nDigits = (nResolution == FREQRESOLUTION.FR_2CL) ? 2 : 3;
            double dScale = Math.Pow(10.0, Math.Floor(Math.Log10(dFreq)) - (nDigits - 1));
            return Math.Round(Math.Round(dFreq / dScale, MidpointRounding.AwayFromZero) * dScale, 4);
        }

        /// <summary>
        /// Rounds to the nearest multiple of dStep, e.g. 0.3 with a step of 0.5 gives 0.5.
        /// </summary>
        public static double RoundGain(double dGain, double dStep)
        {
            if (dStep <= 0.0) { return dGain; }

            return Math.Round(Math.Round(dGain / dStep, MidpointRounding.AwayFromZero) * dStep, 4);
        }

        #endregion

        #region 周波数の増減

        public static double IncFreq(double dFreq)
        {
            return IncFreq(dFreq, true);
        }

        public static double IncFreq(double dFreq, bool bFineStep)
        {
            return IncFreq(dFreq, bFineStep, 0.0);
        }

        /// <summary>
        /// The next frequency of the fine (1/24 octave) or coarse (1/3 octave) steps above dFreq,
        /// rounded as RoundFreq does for that step, and at least dMinCent cents (1/1200 octave)
        /// above dFreq. At the top of the range the top frequency is returned.
        /// </summary>
        public static double IncFreq(double dFreq, bool bFineStep, double dMinCent)
        {
            FREQRESOLUTION nResolution = bFineStep ? FREQRESOLUTION.FR_3CL : FREQRESOLUTION.FR_2CL;
            double dLimit = dFreq * Math.Pow(2.0, dMinCent / 1200.0);
            double dResult = 0.0;

            foreach (double dStepFreq in StepFreqs(bFineStep))
            {
                dResult = RoundFreq(dStepFreq, nResolution);
                if (dResult > dFreq && dResult >= dLimit)
                {
                    break;
                }
            }

            return dResult;
        }

        public static double DecFreq(double dFreq)
        {
            return DecFreq(dFreq, true);
        }

        public static double DecFreq(double dFreq, bool bFineStep)
        {
            return DecFreq(dFreq, bFineStep, 0.0);
        }

        /// <summary>
        /// The mirror of IncFreq: the next step below dFreq, at least dMinCent cents below it; at
        /// the bottom of the range the bottom frequency is returned.
        /// </summary>
        public static double DecFreq(double dFreq, bool bFineStep, double dMinCent)
        {
            FREQRESOLUTION nResolution = bFineStep ? FREQRESOLUTION.FR_3CL : FREQRESOLUTION.FR_2CL;
            double dLimit = dFreq / Math.Pow(2.0, dMinCent / 1200.0);
            double dResult = 0.0;

            List<double> lstFreq = new List<double>(StepFreqs(bFineStep));
            lstFreq.Reverse();
            foreach (double dStepFreq in lstFreq)
            {
                dResult = RoundFreq(dStepFreq, nResolution);
                if (dResult < dFreq && dResult <= dLimit)
                {
                    break;
                }
            }

            return dResult;
        }

        private static IEnumerable<double> StepFreqs(bool bFineStep)
        {
            int nStep = bFineStep ? 1 : COARSE_STEP;
            for (int i = 0; i < CONSTVALUE.tbFineFreq.Length; i += nStep)
            {
                yield return Convert.ToDouble(CONSTVALUE.tbFineFreq[i]) / 10;
            }
        }

        #endregion

        #region ゲインの増減

        /// <summary>
        /// The next multiple of dStep above dGain, e.g. 0.3 with a step of 0.5 gives 0.5 and 0.5
        /// gives 1.0.
        /// </summary>
        public static double IncGain(double dGain, double dStep)
        {
            return RoundGain(Math.Floor(dGain / dStep + 1e-9) * dStep + dStep, dStep);
        }

        /// <summary>
        /// The next multiple of dStep below dGain.
        /// </summary>
        public static double DecGain(double dGain, double dStep)
        {
            return RoundGain(Math.Ceiling(dGain / dStep - 1e-9) * dStep - dStep, dStep);
        }

        #endregion

        #region グラフ座標

        /// <summary>
        /// Maps a value to a point in rc: x on a log (frequency) scale when the x range starts
        /// above 0, otherwise linear; y linear with yMax at the top.
        /// </summary>
        public static Point GetGraphPoint(double dX, double dY, double dXMin, double dXMax, double dYMin, double dYMax, Rect rc)
        {
            double dRateX = (dXMin > 0.0 && dX > 0.0)
                ? Math.Log(dX / dXMin) / Math.Log(dXMax / dXMin)
                : (dX - dXMin) / (dXMax - dXMin);
            double dRateY = (dY - dYMin) / (dYMax - dYMin);

            return new Point(rc.Left + rc.Width * dRateX, rc.Bottom - rc.Height * dRateY);
        }

        /// <summary>
        /// The inverse of GetGraphPoint.
        /// </summary>
        public static void GetPos(out double dX, out double dY, Point point, double dXMin, double dXMax, double dYMin, double dYMax, Rect rc)
        {
            double dRateX = (point.X - rc.Left) / rc.Width;
            double dRateY = (rc.Bottom - point.Y) / rc.Height;

            dX = (dXMin > 0.0)
                ? dXMin * Math.Pow(dXMax / dXMin, dRateX)
                : dXMin + (dXMax - dXMin) * dRateX;
            dY = dYMin + (dYMax - dYMin) * dRateY;
        }

        /// <summary>
        /// Grid lines at 1 to 9 times each power of ten within the range.
        /// </summary>
        public static IEnumerable<double> GetFreqGridGuide(double dMin, double dMax)
        {
            return GetFreqGuide(dMin, dMax, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        }

        /// <summary>
        /// Labels at 1, 2 and 5 times each power of ten within the range.
        /// </summary>
        public static List<double> GetFreqTextGuide(double dMin, double dMax)
        {
            return GetFreqGuide(dMin, dMax, new int[] { 1, 2, 5 });
        }

        private static List<double> GetFreqGuide(double dMin, double dMax, int[] aryMultiple)
        {
            List<double> lstFreq = new List<double>();
            if (dMin <= 0.0) { return lstFreq; }

            for (double dDecade = Math.Pow(10.0, Math.Floor(Math.Log10(dMin))); dDecade <= dMax; dDecade *= 10.0)
            {
                foreach (int nMultiple in aryMultiple)
                {
                    double dFreq = Math.Round(nMultiple * dDecade, 4);
                    if (dFreq >= dMin && dFreq <= dMax)
                    {
                        lstFreq.Add(dFreq);
                    }
                }
            }

            return lstFreq;
        }

        #endregion
    }
}
