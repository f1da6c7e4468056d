/*
 * Models an equalizer's complex frequency response sampled at 241 fixed frequencies, using a small
 * mutable Complex type for each value. A static table, built once and shared by every FqQuals
 * instance, holds each frequency with the cosines and sines of one and two sample periods there.
 * Filter sections, gains and delays are multiplied into or divided out of the per-frequency
 * values, and Clear restores the calibrated base response. Callers make their changes, then call
 * NotifyPropertyChanged, which marks amplitudes stale and raises FreqResp; amplitude reads then
 * recompute the dB values once and serve them from a cache.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

using MELDARIA.ALControlLib.MainControlProcessorSection;

using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// Fields are changed in place by FqQuals, so each array slot needs its own instance.
    /// </summary>
    internal class Complex{
        public double x;
        public double y;

        /// <summary>
        /// Defaults to 1+0i, so a fresh response is unity gain with no phase shift.
        /// </summary>
        public Complex(){
            this.x = 1.0;
            this.y = 0.0;
        }
        public Complex(double _x, double _y){
            this.x = _x;
            this.y = _y;
        }
        public static Complex operator +(Complex c1, Complex c2){
            return (new Complex(c1.x + c2.x, c1.y + c2.y));
        }
        public double Abs() {
            return Math.Sqrt(x * x + y * y);
        }
    };

    public class FqQuals : System.ComponentModel.INotifyPropertyChanged
    {
       #region attributes

        private Complex[] m_aryQual;
        /// <summary>
        /// Base response that Clear starts from; only the constructor writes it, setting 1+0i.
        /// </summary>
        private Complex[] m_aryFileQual;
        /// <summary>
        /// dB cache rebuilt by CalcAmplitude when m_bCalcAmplitude is set.
        /// </summary>
        private double[] m_aryAmplitude;
        private double[] m_aryPhase;
        private double[] m_aryDelay;
        
        /// <summary>
        /// Read once at construction; GetFreqPos maps into this range, and the recalculation
        /// methods refuse to run if the application's current range no longer covers it.
        /// </summary>
        private double m_dLowFreq;
        private double m_dHighFreq;
        
        /// <summary>
        /// Set by NotifyPropertyChanged, cleared by CalcAmplitude; it starts false, so amplitudes
        /// read before the first notification are all 0.
        /// </summary>
        private bool m_bCalcAmplitude;

        private static WAVEPARA[] s_wavePara;
        private static readonly int g_nFqQuals;

        private double m_dCalibrationLevel;
        /// <summary>
        /// Delay removed in Clear, in the same sample units AddDelay takes.
        /// </summary>
        private double m_dTimeAdjustment;
        #endregion

        //bind option definition
        public static readonly DependencyProperty FreqRespProperty
            = DependencyProperty.Register("FreqResp",
                                          typeof(uint),
                                          typeof(DependencyObject));

        uint m_nFreqRespCount;
       

        #region Basic method
        static FqQuals()
        {
            // 240 steps give 241 table entries, indices 0 to 240.
            FqQuals.g_nFqQuals = 240;
            FqQuals.s_wavePara = new WAVEPARA[FqQuals.g_nFqQuals + 1];

            // Radians per hertz for one sample at rate CONSTVALUE.FS, so wt1 is one sample's phase
            // advance at the entry's frequency.
            double temp = (2 * Math.PI) / CONSTVALUE.FS;
            double wt1; double wt2;
            // s_wavePara must be allocated first, because FqQualsCollection walks its length.
            foreach (int i in FqQualsCollection()) {
                // Divided by 10, e.g. a table value of 10000 gives 1000.0.
                s_wavePara[i].dFreq = Convert.ToDouble(CONSTVALUE.tbFineFreq[i]) / 10;
                wt1 = temp * s_wavePara[i].dFreq;
                wt2 = 2 * wt1;
                s_wavePara[i].coswt = Math.Cos(wt1);
                s_wavePara[i].cos2wt = Math.Cos(wt2);
                s_wavePara[i].sinwt = Math.Sin(wt1);
                s_wavePara[i].sin2wt = Math.Sin(wt2);
            }
        }
        public FqQuals()
        {
            #region array 
            m_aryQual = new Complex[FqQuals.g_nFqQuals + 1];
            m_aryFileQual = new Complex[FqQuals.g_nFqQuals + 1];

            foreach (int i in FqQualsCollection())
            {
                m_aryQual[i] = new Complex();
                m_aryFileQual[i] = new Complex();
            }

            m_aryAmplitude = new double[FqQuals.g_nFqQuals + 1];
            m_aryPhase = new double[FqQuals.g_nFqQuals + 1];
            m_aryDelay = new double[FqQuals.g_nFqQuals + 1];
            #endregion

            #region frequency set
            m_dLowFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            m_dHighFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            #endregion
            #region others
            m_dCalibrationLevel = 1.0;
            m_dTimeAdjustment = 0.0;
            #endregion
            // With base 1+0i, calibration 1.0 and adjustment 0.0, this leaves every slot at 1+0i.
            Clear();
        }
        #endregion

        #region binding process
        public uint FreqResp {
            get { return m_nFreqRespCount; }
        }
        /// <summary>
        /// With NotifyOnTargetUpdated set, the element raises TargetUpdated after each
        /// NotifyPropertyChanged.
        /// </summary>
        public void Bind(FrameworkElement fwkElement)
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("FreqResp");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            binding.NotifyOnTargetUpdated = true;
            fwkElement.SetBinding(FreqRespProperty, binding);
        }
        #endregion

        #region basic procedure
        //coefficient add procedure
        public void Add(COEF coef, int nFunction)
        {
            // Gain uses only a0 as a linear factor, Delay only a1 as samples, and any other type
            // is a biquad with all five coefficients; nothing is notified, so callers follow with
            // NotifyPropertyChanged.
            switch (nFunction)
            {
                case (int)eEQFunctionType.Gain: AddGain(coef.a0); break;
                case (int)eEQFunctionType.Delay: AddDelay(coef.a1); break;
                default: AddCoef(coef); break;
            }
        }
        //coefficient subtraction procedure
        public void Sub(COEF coef, int nFunction){
            // Reverses Add: a delay is applied with its sign flipped and other types are divided
            // out; Gain has no case here, so it also goes through SubCoef.
            switch (nFunction) {
                case (int)eEQFunctionType.Delay: AddDelay(-coef.a1); break;
                default: SubCoef(coef); break;
            }
        }
        //calculation complex quantity clear process
        public void Clear()
        {
            //calibration
            foreach (int i in FqQualsCollection()) {
                // Rebuilt from the base on each call, so everything added since the last Clear is
                // discarded.
                m_aryQual[i].x = m_aryFileQual[i].x * m_dCalibrationLevel;
                m_aryQual[i].y = m_aryFileQual[i].y * m_dCalibrationLevel;
            }
            
            //time adjust
            AddDelay(-m_dTimeAdjustment);
        }
        #endregion

        #region frequency and amplitude
        //frequency acquisition procedure
        public double GetFreq(int nFreqPos)
        {
            // Out-of-range indices clamp to the ends: -5 reads entry 0 and 300 reads entry 240.
            if (nFreqPos < 0) {
                nFreqPos = 0;
            } else if (nFreqPos >= FqQuals.s_wavePara.Length) {
                nFreqPos = FqQuals.s_wavePara.Length - 1;
            }
            return(FqQuals.s_wavePara[nFreqPos].dFreq);
        }
        public double GetAmplitude(int nFreqPos)
        {
            // Refreshes the cache only if a notification arrived since the last refresh.
            CalcAmplitude();
            if (nFreqPos < 0) {
                nFreqPos = 0;
            } else if (nFreqPos >= FqQuals.s_wavePara.Length) {
                nFreqPos = FqQuals.s_wavePara.Length - 1;
            }
            return(m_aryAmplitude[nFreqPos]);
        }

        #region pending
        public int GetFreqPos(double dFreq)
        {
            if (dFreq < m_dLowFreq) {
                dFreq = m_dLowFreq;
            } else if (dFreq > m_dHighFreq) {
                dFreq = m_dHighFreq;
            }
            // Logarithmic index: with a 20 to 20000 Hz range, 200 Hz gives 240 × log10(10) /
            // log10(1000) = 80; clamping first keeps the result within 0 to 240.
            return(Convert.ToInt32((FqQuals.g_nFqQuals * Math.Log10(dFreq / m_dLowFreq)) / Math.Log10(m_dHighFreq / m_dLowFreq)));
        }
        public double GetAmplitude(double dFreq)
        {
            int nFreqPos = GetFreqPos(dFreq);
            
            //left right check
            int nSide = 0;
            double dFreq_1 = GetFreq(nFreqPos);
            if(dFreq_1 == dFreq) {
                return (GetAmplitude(nFreqPos));
            } else {
                // The neighbour is taken on the far side of dFreq: the next index when the table
                // frequency is below it, the previous one when above.
                if(dFreq_1 < dFreq) {
                    nSide = +1;
                } else {
                    nSide = -1;
                }
            }
            double dFreq_2 = GetFreq(nFreqPos + nSide);
            double dAmp_1 = GetAmplitude(nFreqPos);
            double dAmp_2 = GetAmplitude(nFreqPos + nSide);
            double dWeight = (dAmp_2 - dAmp_1) / (dFreq_2 - dFreq_1);
            // Straight-line interpolation of dB over linear frequency between the two entries.
            return (dWeight * (dFreq - dFreq_1) + dAmp_1);
        }
        #endregion

        //amplitude curve
        public System.Windows.Point[] GetAmplitudeCurve(Func<double, double, System.Windows.Point> dlgGetGraphPoint, bool bFilterOn)
        {
            if (dlgGetGraphPoint == null)
            {
                return (null);
            }

            System.Windows.Point[] aryPointFreqResp = new System.Windows.Point[FqQuals.g_nFqQuals + 1];
            foreach (int nIndex in FqQualsCollection())
            {
                // With the filter off, every point is drawn at 0 dB.
                aryPointFreqResp[nIndex] = dlgGetGraphPoint(FqQuals.s_wavePara[nIndex].dFreq, bFilterOn ? GetAmplitude(nIndex) : 0.0);
            }
            return (aryPointFreqResp);
        }
        #endregion

        #region link frequency
        //link frequency acquisition procedure. if err return -1
        public double GetCrossFreq(FqQuals fqQuals, int nMinPos, int nMaxPos)
        {
            double dAmp1 = fqQuals.GetAmplitude(nMinPos);
            double dAmp2 = GetAmplitude(nMinPos);
            // The sign of this response minus the other at nMinPos is the reference; a difference
            // of 0 counts as positive.
            int nSide = (dAmp2 - dAmp1) >= 0 ? 1 : -1;

            //miscellaneous filters
            foreach (int i in FqQualsArea(nMinPos, nMaxPos))
            {
                dAmp1 = fqQuals.GetAmplitude(i);
                dAmp2 = GetAmplitude(i);
                int nSidePrev = (dAmp2 - dAmp1) >= 0 ? 1 : -1;
                // Stops at the first index, strictly between nMinPos and nMaxPos, whose sign
                // differs from the reference.
                if (nSidePrev != nSide)
                {
                    double dFreq = GetFreq(i);
                    double dFreqPrev = GetFreq(i - 1);
                    double dAmpPrev1 = fqQuals.GetAmplitude(i - 1);
                    double dAmpPrev2 = GetAmplitude(i - 1);
                    double dWeightPrev2 = (dAmp2 - dAmpPrev2) / (dFreq - dFreqPrev);
                    double dInterceptPrev2 = -dWeightPrev2 * dFreqPrev + dAmpPrev2;
                    double dWeightPrev1 = (dAmp1 - dAmpPrev1) / (dFreq - dFreqPrev);
                    double dInterceptPrev1 = -dWeightPrev1 * dFreqPrev + dAmpPrev1;
                    // Each curve is a straight line between entries i−1 and i, and this is where
                    // they meet; e.g. this curve 0 to −6 dB and the other −6 to 0 dB over 100 to
                    // 200 Hz meet at 150 Hz.
                    return ((dInterceptPrev1 - dInterceptPrev2) / (dWeightPrev2 - dWeightPrev1));
                }
            }

            //if not return -1
            return (-1.0);
        }
        #endregion

        #region recalculation request procedure

        #region coefficient and delay amount
        //coefficient add procedure
        public bool AddCoef(COEF coef)
        {
            double[] coef06 = new double[6];
            double re_a1, im_a1, re_b1, im_b1;
            Complex zz = new Complex();
            double re_a3, im_a3;

            // Reports false without changes when the range read at construction lies outside the
            // application's current EQ range.
            if (m_dLowFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin
                || MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax < m_dHighFreq) {
                return false;
            }
            // Numerator and denominator are both halved, the denominator's constant becoming 0.5,
            // so their ratio is unchanged.
            coef06[0] = coef.a0 / 2;
            coef06[1] = coef.a1 / 2;
            coef06[2] = coef.a2 / 2;
            coef06[3] = coef.b1 / 2;
            coef06[4] = coef.b2 / 2;

            foreach (int i in FqQualsCollection()) {
                WAVEPARA wavePara = FqQuals.s_wavePara[i];
                // Numerator N = a0 + a1·e^(−jω) + a2·e^(−2jω), from the table's cos and sin of ω
                // and 2ω.
                re_a1 = coef06[0] + coef06[1] * wavePara.coswt + coef06[2] * wavePara.cos2wt;
                im_a1 = -coef06[1] * wavePara.sinwt - coef06[2] * wavePara.sin2wt;
                // Denominator D = 1 − b1·e^(−jω) − b2·e^(−2jω), so b1 and b2 enter with a minus
                // sign.
                re_b1 = 0.5 - coef06[3] * wavePara.coswt - coef06[4] * wavePara.cos2wt;
                im_b1 = coef06[3] * wavePara.sinwt + coef06[4] * wavePara.sin2wt;
                coef06[5] = re_b1 * re_b1 + im_b1 * im_b1;
                // zz = N·conj(D); dividing by |D|² below gives N/D without complex division.
                zz.x = re_a1 * re_b1 + im_a1 * im_b1;
                zz.y = im_a1 * re_b1 - re_a1 * im_b1;

                re_a3 = m_aryQual[i].x;
                im_a3 = m_aryQual[i].y;
                // A zero denominator marks the slot NaN; later steps keep it NaN, and
                // Convert.ToInt64 in CalcAmplitude throws on it.
                if (coef06[5] != 0) {
                    m_aryQual[i].x = (re_a3 * zz.x - im_a3 * zz.y) / coef06[5];
                    m_aryQual[i].y = (re_a3 * zz.y + im_a3 * zz.x) / coef06[5];
                } else {
                    m_aryQual[i].x = double.NaN;
                    m_aryQual[i].y = double.NaN;
                }
            }
            return (true);
        }
        //coefficient subtraction procedure
        private bool SubCoef(COEF coef)
        {
            double[] coef06 = new double[6];
            double re_a1, im_a1, re_b1, im_b1;
            Complex zz = new Complex();
            double re_a3, im_a3;

            if (m_dLowFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin || MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax < m_dHighFreq)
            {
                return (false);
            }
            coef06[0] = coef.a0 / 2;
            coef06[1] = coef.a1 / 2;
            coef06[2] = coef.a2 / 2;
            coef06[3] = coef.b1 / 2;
            coef06[4] = coef.b2 / 2;

            foreach (int i in FqQualsCollection())
            {
                WAVEPARA wavePara = FqQuals.s_wavePara[i];
                re_a1 = coef06[0] + coef06[1] * wavePara.coswt + coef06[2] * wavePara.cos2wt;
                im_a1 = -coef06[1] * wavePara.sinwt - coef06[2] * wavePara.sin2wt;
                re_b1 = 0.5 - coef06[3] * wavePara.coswt - coef06[4] * wavePara.cos2wt;
                im_b1 = coef06[3] * wavePara.sinwt + coef06[4] * wavePara.sin2wt;
                // Divisor is |N|² here, and the result is the old value times conj(zz)/|N|² = D/N,
                // removing what AddCoef with the same coefficients multiplied in.
                coef06[5] = re_a1 * re_a1 + im_a1 * im_a1;
                zz.x = re_a1 * re_b1 + im_a1 * im_b1;
                zz.y = im_a1 * re_b1 - re_a1 * im_b1;

                re_a3 = m_aryQual[i].x;
                im_a3 = m_aryQual[i].y;
                if (coef06[5] != 0) {
                    m_aryQual[i].x = (re_a3 * zz.x + im_a3 * zz.y) / coef06[5];
                    m_aryQual[i].y = (im_a3 * zz.x - re_a3 * zz.y) / coef06[5];
                } else {
                    m_aryQual[i].x = double.NaN;
                    m_aryQual[i].y = double.NaN;
                }
            }
            return (true);
        }
        #endregion

        #region gain recalculation procedure
        private bool AddGain(double dGain)
        {
            if (m_dLowFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin || MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax < m_dHighFreq)
            {
                return (false);
            }

            // Complex is a reference type, so changing v updates the slots directly; e.g. dGain
            // 2.0 raises each amplitude by about 6.0 dB.
            foreach (Complex v in m_aryQual)
            {
                v.x = v.x * dGain;
                v.y = v.y * dGain;
            }

            return (true);
        }
        #endregion

        #region delay recalculation procedure
        private bool AddDelay(double dDelay)
        {
            // dDelay is in samples: the phase at frequency f is 2π·f·dDelay/FS, and the loop
            // rescales this base value from m_dLowFreq to each entry's frequency.
            double dFactor1 = 2 * Math.PI * m_dLowFreq * dDelay / CONSTVALUE.FS;
            double dFactor2;
            Complex zz = new Complex(1, 0);

            if (m_dLowFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin || MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax < m_dHighFreq)
            {
                return (false);
            }

            foreach (int i in FqQualsCollection()) {
                dFactor2 = dFactor1 * FqQuals.s_wavePara[i].dFreq / m_dLowFreq;

                // Multiplies by e^(−jθ), changing phase only; e.g. FS/1000 samples at 250 Hz gives
                // θ = π/2 and turns 1+0i into 0−1i.
                zz.x = Math.Cos(dFactor2);
                zz.y = -Math.Sin(dFactor2);

                var prev_x = m_aryQual[i].x;
                var prev_y = m_aryQual[i].y;
                m_aryQual[i].x = prev_x * zz.x - prev_y * zz.y;
                m_aryQual[i].y = prev_x * zz.y + prev_y * zz.x;
            }

            return (true);
        }
        #endregion

        #region amplitude recalculation procedure
        //amplitude recalculation procedure
        public void CalcAmplitude()
        {
            if (!m_bCalcAmplitude) { return; }
            // Cleared before computing, so a pass that throws is not retried until the next
            // notification.
            m_bCalcAmplitude = false;
            try{
                // Each index writes only its own slot, so iterations share no writable state.
                System.Threading.Tasks.Parallel.ForEach(FqQuals.FqQualsCollection(), 
                                                        nIndex => {
                                                            double tmp = m_aryQual[nIndex].Abs();
                                                            if (tmp == 0.0) {
                                                                // A zero magnitude is stored as double.MinValue
                                                                // instead of taking its logarithm.
                                                                m_aryAmplitude[nIndex] = double.MinValue;
                                                            } else {
                                                                // dB scaled by 10 and rounded, giving 0.1 dB steps;
                                                                // e.g. magnitude 2 gives 60.206, rounded to 60,
                                                                // stored as 6.0; Convert.ToInt64 rounds halves to
                                                                // even.
                                                                tmp = 20.0 * Math.Log10(tmp) * 10.0;
                                                                m_aryAmplitude[nIndex] = Convert.ToDouble(Convert.ToInt64(tmp)) / 10.0;
                                                            }
                                                        });
            }catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                // Parallel.ForEach wraps failures in an AggregateException, which is logged and
                // passed on to the caller.
                throw e;
            }
        }
        #endregion
        #endregion

        #region array index procedure
        private static IEnumerable<int> FqQualsCollection(){
            for (int nIndex = 0; nIndex < FqQuals.s_wavePara.Length ; nIndex++) {
                yield return nIndex;
            }
        }
        private static IEnumerable<int> FqQualsArea(int nMinPos, int nMaxPos){
            // Both ends exclusive: nMinPos 10 and nMaxPos 14 yield 11, 12 and 13.
            for (int nIndex = nMinPos + 1; nIndex < nMaxPos; nIndex++) {
                yield return nIndex;
            }
        }
        #endregion

        #region notification
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Call after every change made through Add, Sub or Clear so amplitude reads recompute and
        /// bound views refresh.
        /// </summary>
        public void NotifyPropertyChanged()
        {
            m_nFreqRespCount++;
            m_bCalcAmplitude = true;
            if(null != PropertyChanged) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("FreqResp"));
            }
        }
        #endregion
    }
}
