/*
 * Turns an EQParam into five filter coefficients held in m_coef and exposed through Coef. Calc
 * picks a private method from a table keyed by the filter kind. Each method clamps the frequency,
 * gain or Q it uses, then derives the terms from the tangent or sine of pi times freq over 48000,
 * or 2 pi for HornEQ. Most frequency limits come from the application entity reached through the
 * MainControlProcessor instance, so that object must be set up before Calc runs. Subclasses such
 * as AttnCoef write m_coef directly through their own Calc.
 */
using System;
using System.Collections.Generic;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    /// <summary>
    /// EQ 계수 계산 클래스.
    /// </summary>
    public class EQCoef
    {
        /// <summary>
        /// Coefficient 를 구한다.
        /// </summary>
        public COEF Coef
        {
            // Returns m_coef as it stands after the last calculation or reset.
            get
            {
                return m_coef;
            }
        }

        /// <summary>
        /// EQ 계수.
        /// </summary>
        protected COEF m_coef;

        /// <summary>
        /// Coefficient 계산을 위한 Lookup Table.
        /// </summary>
        private Dictionary<FILTERKIND, Action<EQParam>> m_tblCalc;

        /// <summary>
        /// 생성자.
        /// </summary>
        public EQCoef()
        {
            m_coef = new COEF();
            // Each of the eleven filter kinds listed here maps to one private method, so a kind
            // added to FILTERKIND also needs an entry here before Calc can handle it.
            m_tblCalc = new Dictionary<FILTERKIND, Action<EQParam>>()
            {
                { FILTERKIND.Thru, ThruCoef_Calc },
                { FILTERKIND.PEQ, PEQCoef_Calc },
                { FILTERKIND.LPF6, LPF6Coef_Calc },
                { FILTERKIND.LPF12, LPF12Coef_Calc },
                { FILTERKIND.HPF6, HPF6Coef_Calc },
                { FILTERKIND.HPF12, HPF12Coef_Calc },
                { FILTERKIND.APF, APFCoef_Calc },
                { FILTERKIND.LoAttBst, LoAttBstCoef_Calc },
                { FILTERKIND.HiAttBst, HiAttBstCoef_Calc },
                { FILTERKIND.Notch, NotchCoef_Calc },
                { FILTERKIND.HornEQ, HornEQCoef_Calc },
            };
        }

        /// <summary>
        /// EQ 계수를 계산한다.
        /// </summary>
        public virtual void Calc(EQParam eqParam)
        {
            // Filter mode 0 resets the coefficients whatever kind is set; any other mode runs the
            // method registered for eqParam.fkFilter.
            if (eqParam.nFilterMode != 0)
            {
                Action<EQParam> func = m_tblCalc[eqParam.fkFilter];
                if (func != null)
                {
                    func(eqParam);
                }
            }
            else
            {
                m_coef.Reset();
            }
        }

        /// <summary>
        /// EQ 가 Thrugh 인지 확인한다.
        /// </summary>
        public bool IsThrough()
        {
            // The comparison is exact, so computed values that only come close to 1 and four
            // zeros, such as a PEQ at 0 dB, do not count as through.
            if (m_coef.a0 == 1.0 && m_coef.a1 == 0.0 && m_coef.a2 == 0.0 && m_coef.b1 == 0.0 && m_coef.b2 == 0.0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Thru 계수를 계산한다.
        /// </summary>
        private void ThruCoef_Calc(EQParam eqParam)
        {
            m_coef.Reset();
        }

        /// <summary>
        /// PEQ 계수를 계산한다.
        /// </summary>
        private void PEQCoef_Calc(EQParam eqParam)
        {
            // Frequency is held between the entity's EQFreqMin and EQFreqMax, gain to plus or
            // minus 15 dB, and Q to between 0.01 and 70 before use.
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            if (eqParam.dGain < -15.0) eqParam.dGain = -15.0;
            else if (eqParam.dGain > 15.0) eqParam.dGain = 15.0;
            
            if (eqParam.dQValue < 0.01) eqParam.dQValue = 0.01;
            else if (eqParam.dQValue > 70.0) eqParam.dQValue = 70.0;

            double A, tanTheta, beta;

            double theta = Math.PI * eqParam.dFreq / 48000.0;
            // A is the linear size of the gain, so a 6 dB boost and a 6 dB cut both give A of
            // about 1.995; the sign of dGain only picks the branch below.
            A = Math.Pow(10, Math.Abs(eqParam.dGain) / 20.0);
            tanTheta = Math.Tan(theta);
            double tmp1 = tanTheta / eqParam.dQValue;
            double tmp2 = tanTheta * tanTheta;
            // theta is reused here for A times tan over Q. A cut puts this term in the denominator
            // beta, and a boost puts it in the numerator. At 0 dB, A is 1, so theta equals tmp1,
            // giving a0 = 1, b1 = -a1 and b2 = -a2.
            theta = A * tanTheta / eqParam.dQValue;

            if (eqParam.dGain < 0.0)
            {
                beta = 1 + theta + tmp2;
                m_coef.a0 = (1 + tmp1 + tmp2) / beta;
                m_coef.a1 = 2 * (tmp2 - 1) / beta;
                m_coef.a2 = (1 - tmp1 + tmp2) / beta;
                m_coef.b1 = 2 * (1 - tmp2) / beta;
                m_coef.b2 = -(1 - theta + tmp2) / beta;
            }
            else
            {
                beta = 1 + tmp1 + tmp2;
                m_coef.a0 = (1 + theta + tmp2) / beta;
                m_coef.a1 = 2 * (tmp2 - 1) / beta;
                m_coef.a2 = (1 - theta + tmp2) / beta;
                m_coef.b1 = 2 * (1 - tmp2) / beta;
                m_coef.b2 = -(1 - tmp1 + tmp2) / beta;
            }
        }

        /// <summary>
        /// LPF6 계수를 계산한다.
        /// </summary>
        private void LPF6Coef_Calc(EQParam eqParam)
        {
            // Same frequency clamp as PEQ; this filter uses no gain or Q value.
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            double fc;
            // dAlpha scales the warped frequency and is not clamped. a0 + a1 always equals 1 - b1;
            // for example, fc = 1 gives a0 = a1 = 0.5 and b1 = 0.
            fc = Math.Tan(Math.PI * eqParam.dFreq / 48000.0) * eqParam.dAlpha;
            m_coef.a0 = m_coef.a1 = fc / (1 + fc);
            m_coef.a2 = 0.0;
            m_coef.b1 = (1 - fc) / (1 + fc);
            m_coef.b2 = 0.0;
        }

        /// <summary>
        /// LPF12 계수를 계산한다.
        /// </summary>
        private void LPF12Coef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            // Q is held between 0.5 and 2.562915.
            if (eqParam.dQValue < 0.5) eqParam.dQValue = 0.5;
            else if (eqParam.dQValue > 2.562915) eqParam.dQValue = 2.562915;

            double fc, beta;
            // Worked case: fc = 1 and Q = 0.5 give wdc = 2, wd2 = 1 and beta = 4, so a0 = a2 =
            // 0.25, a1 = 0.5, b1 = 0 and b2 = 0.
            fc = Math.Tan(Math.PI * eqParam.dFreq / 48000.0) * eqParam.dAlpha;

            double wdc = fc / eqParam.dQValue;

            double wd2 = fc * fc;


            beta = 1.0 + wdc + wd2;

            m_coef.a0 = m_coef.a2 = wd2 / beta;
            m_coef.a1 = 2.0 * m_coef.a0;
            m_coef.b1 = 2.0 * (1.0 - wd2) / beta;
            m_coef.b2 = -(1.0 - wdc + wd2) / beta;
        }

        /// <summary>
        /// HPF6 계수를 계산한다.
        /// </summary>
        private void HPF6Coef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            double fc;
            // Here dAlpha divides instead of multiplying, so a dAlpha of 0 would make fc infinite.
            // Because a1 = -a0, the two numerator terms sum to zero.
            fc = Math.Tan(Math.PI * eqParam.dFreq / 48000.0) / eqParam.dAlpha;
            m_coef.a0 = 1.0 / (1 + fc);
            m_coef.a1 = -m_coef.a0;
            m_coef.a2 = 0.0;
            m_coef.b1 = (1 - fc) / (1 + fc);
            m_coef.b2 = 0.0;
        }

        /// <summary>
        /// HPF12 계수를 계산한다.
        /// </summary>
        private void HPF12Coef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            // Q gets the same 0.5 to 2.562915 range as LPF12.
            if (eqParam.dQValue < 0.5) eqParam.dQValue = 0.5;
            else if (eqParam.dQValue > 2.562915) eqParam.dQValue = 2.562915;
            double fc, beta;
            fc = Math.Tan(Math.PI * eqParam.dFreq / 48000.0) / eqParam.dAlpha;

            double wdc = fc / eqParam.dQValue;

            double wd2 = fc * fc;

            beta = 1.0 + wdc + wd2;

            // Because a1 = -2 times a0 and a2 = a0, the three numerator terms sum to zero.
            m_coef.a0 = m_coef.a2 = 1.0 / beta;
            m_coef.a1 = -2.0 * m_coef.a0;
            m_coef.b1 = 2.0 * (1.0 - wd2) / beta;
            m_coef.b2 = -(1 - wdc + wd2) / beta;
        }

        /// <summary>
        /// APF 계수를 계산한다.
        /// </summary>
        private void APFCoef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            // Q is held between 0.266666667 and 69.24876028. This method uses 2 times sin(pi freq
            // / 48000) where the filters above use the tangent.
            if (eqParam.dQValue < 0.266666667) eqParam.dQValue = 0.266666667;
            else if (eqParam.dQValue > 69.24876028) eqParam.dQValue = 69.24876028;

            double d, fc;

            d = Math.PI * eqParam.dFreq / 48000.0;
            double tmp = 1.0 / (2.0 * eqParam.dQValue);
            
            fc = 2.0 * Math.Sin(d);
            double beta = tmp * fc;

            // The terms are tied together: a2 is 1, b1 = -a1 and b2 = -a0.
            m_coef.a0 = (1.0 - beta) / (1.0 + beta);
            m_coef.a1 = (fc * fc - 2.0) / (1.0 + beta);
            m_coef.a2 = 1.0;
            m_coef.b1 = -m_coef.a1;
            m_coef.b2 = -(1.0 - beta) / (1.0 + beta);
        }

        /// <summary>
        /// HighAttBst 계수를 계산한다.
        /// </summary>
        private void HiAttBstCoef_Calc(EQParam eqParam)
        {
            // The frequency floor here is a fixed 6000 rather than EQFreqMin, and gain is held to
            // plus or minus 15 dB.
            if (eqParam.dFreq < 6000.0)
                eqParam.dFreq = 6000.0;
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            if (eqParam.dGain < -15.0) eqParam.dGain = -15.0;
            else if (eqParam.dGain > 15.0) eqParam.dGain = 15.0;
            double a, tanTheta, beta;

            double theta = Math.PI * eqParam.dFreq / 48000.0;
            a = Math.Pow(10, Math.Abs(eqParam.dGain) / 20.0);
            tanTheta = Math.Tan(theta);
            double alpha;
            double tmp1 = tanTheta * tanTheta;
            // alpha is the square root of a. A boost puts alpha in the numerator, while a cut
            // moves it into beta. At 0 dB, a and alpha are 1, giving a0 = 1, b1 = -a1 and b2 =
            // -a2.
            alpha = Math.Sqrt(a);
            if (eqParam.dGain >= 0.0)
            {
                beta = (1 + tanTheta) * (1 + tanTheta);
                m_coef.a0 = (alpha + tanTheta) * (alpha + tanTheta) / beta;
                m_coef.a1 = 2 * (tmp1 - a) / beta;
                m_coef.a2 = (alpha - tanTheta) * (alpha - tanTheta) / beta;
                m_coef.b1 = 2 * (1 - tmp1) / beta;
                m_coef.b2 = -(1 - tanTheta) * (1 - tanTheta) / beta;
            }
            else
            {
                beta = (alpha + tanTheta) * (alpha + tanTheta);
                m_coef.a0 = (1 + tanTheta) * (1 + tanTheta) / beta;
                m_coef.a1 = 2 * (tmp1 - 1) / beta;
                m_coef.a2 = (1 - tanTheta) * (1 - tanTheta) / beta;
                m_coef.b1 = 2 * (a - tmp1) / beta;
                m_coef.b2 = -((alpha - tanTheta) * (alpha - tanTheta)) / beta;
            }
        }

        /// <summary>
        /// LoAttBst 계수를 계산한다.
        /// </summary>
        private void LoAttBstCoef_Calc(EQParam eqParam)
        {
            // The frequency ceiling here is a fixed 500 and the floor is EQFreqMin; gain is held
            // to plus or minus 15 dB.
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            else if (eqParam.dFreq > 500.0)
                eqParam.dFreq = 500.0;
            if (eqParam.dGain < -15.0) eqParam.dGain = -15.0;
            else if (eqParam.dGain > 15.0) eqParam.dGain = 15.0;
            double a, tanTheta, beta;

            double theta = Math.PI * eqParam.dFreq / 48000.0;
            a = Math.Pow(10, Math.Abs(eqParam.dGain) / 20.0);
            tanTheta = Math.Tan(theta);
            double tmp2;
            double tmp1 = tanTheta * tanTheta;
            tmp2 = Math.Sqrt(a);
            // theta is reused for the square root of a times tan. A boost uses it in a0 and a2, a
            // cut uses it in beta and b2, and a multiplies tmp1 in a1 for a boost or in b1 for a
            // cut.
            theta = tmp2 * tanTheta;
            if (eqParam.dGain >= 0.0)
            {
                beta = (1 + tanTheta) * (1 + tanTheta);
                m_coef.a0 = (1 + theta) * (1 + theta) / beta;
                m_coef.a1 = 2 * (a * tmp1 - 1) / beta;
                m_coef.a2 = (1 - theta) * (1 - theta) / beta;
                m_coef.b1 = 2 * (1 - tmp1) / beta;
                m_coef.b2 = -(1 - tanTheta) * (1 - tanTheta) / beta;
            }
            else
            {
                beta = (1 + theta) * (1 + theta);
                m_coef.a0 = (1 + tanTheta) * (1 + tanTheta) / beta;
                m_coef.a1 = 2 * (tmp1 - 1) / beta;
                m_coef.a2 = (1 - tanTheta) * (1 - tanTheta) / beta;
                m_coef.b1 = 2 * (1 - a * tmp1) / beta;
                m_coef.b2 = -((1 - theta) * (1 - theta)) / beta;
            }
        }

        /// <summary>
        /// Notch 계수를 계산한다.
        /// </summary>
        private void NotchCoef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            // Q is held between 8.651358596 and 69.24876028.
            if (eqParam.dQValue < 8.651358596) eqParam.dQValue = 8.651358596;
            else if (eqParam.dQValue > 69.24876028) eqParam.dQValue = 69.24876028;

            double d, fc;

            d = 3.14159265 * eqParam.dFreq / 48000.0;
            double wdc = 1.0 / (2.0 * eqParam.dQValue);
            fc = 2.0 * Math.Sin(d);
            double beta = wdc * fc;

            // Since fc squared minus 2 = 4 sin squared d minus 2 = -2 cos 2d, a1 equals -2 cos(2d)
            // / (1 + beta); a0 and a2 share 1 / (1 + beta), and b1 = -a1.
            m_coef.a0 = m_coef.a2 = 1.0 / (1.0 + beta);
            m_coef.a1 = (fc * fc - 2.0) / (1.0 + beta);
            m_coef.b1 = -m_coef.a1;
            m_coef.b2 = -(1.0 - beta) / (1.0 + beta);
        }

        /// <summary>
        /// HornEQ 계수를 계산한다.
        /// </summary>
        private void HornEQCoef_Calc(EQParam eqParam)
        {
            double gainHorn;
            double theta;
            // Horn gain is held between 0 and 18 dB. A gain that rounds to no half-decibel step
            // gives the through response, which also keeps the table index at 0 or more.
            if (eqParam.dGain < 0) eqParam.dGain = 0;
            else if (eqParam.dGain > 18.0) eqParam.dGain = 18.0;
            // Half-decibel steps pick the table entry. dGain times 2 is rounded, so 3 dB gives 6
            // and entry 5. Convert.ToInt32 rounds halves to even, so 0.25 dB becomes 0 and resets,
            // while 0.75 dB becomes 2. At 18 dB the index is 35, so g_tbHEQFreq needs at least 36
            // entries.
            if (Convert.ToInt32(eqParam.dGain * 2.0f) <= 0)
            {
                m_coef.Reset();
                return;
            }
            // The table frequency replaces any dFreq the caller set, and theta uses 2 pi here
            // instead of pi.
            eqParam.dFreq = SteeringCommonConstant.g_tbHEQFreq[Convert.ToInt32(eqParam.dGain * 2.0f) - 1];
            theta = 2.0 * Math.PI * eqParam.dFreq / 48000.0;
            double beta = (Math.Sin(theta) - 1.0) / Math.Cos(theta);
            // gainHorn adds 1.6 dB to the clamped gain before converting it to a linear value.
            gainHorn = Math.Pow(10, (eqParam.dGain + 1.6) / 20.0);

            // a0 + a1 works out to 1 + beta, which equals 1 - b1.
            m_coef.a0 = (1.0 + beta + (1.0 - beta) * gainHorn) / 2.0;
            m_coef.a1 = (1.0 + beta - (1.0 - beta) * gainHorn) / 2.0;
            m_coef.a2 = 0.0;
            m_coef.b1 = -beta;
            m_coef.b2 = 0.0;
        }
    }
}
