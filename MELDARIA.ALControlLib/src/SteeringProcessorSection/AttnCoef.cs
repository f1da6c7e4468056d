/*
 * Turns a gain and a polarity into a gain-only coefficient set on the inherited m_coef: a0 carries
 * the linear gain and its sign, and the other four terms are set to zero.
 */
using System;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    /// <summary>
    /// Attn 계수 계산 클래스.
    /// </summary>
    public class AttnCoef : EQCoef
    {
        public Double g_nMaxChdivGain;
        public Double g_nMinChdivGain;

        public AttnCoef()
        {
            g_nMaxChdivGain = 15.0;
            g_nMinChdivGain = -15.0;
        }

        /// <summary>
        /// Attn 계수를 계산한다.
        /// </summary>
        public virtual void Calc(Double dGain, double dPolarity)
        {
            // Gain above g_nMaxChdivGain is clamped down to it. Any nonzero polarity becomes 1, so
            // Math.Pow(-1, dPolarity) is +1 or -1. For example, 6 dB with polarity 0 gives a0 of
            // about 1.995, and with polarity 2 it gives about -1.995.
            if (dGain > g_nMaxChdivGain)
            {
                dGain = g_nMaxChdivGain;
            }
            if (dPolarity != 0.0)
            {
                dPolarity = 1.0;
            }

            if (dGain < g_nMinChdivGain)
            {
                m_coef.a0 = (Math.Pow(-1, dPolarity) * Math.Pow(10, g_nMinChdivGain * 4.0 / 20.0));
            }
            else
            {
                m_coef.a0 = Math.Pow(-1, dPolarity) * Math.Pow(10, dGain / 20.0);
            }
            m_coef.a1 = 0.0;
            m_coef.a2 = 0.0;
            m_coef.b1 = 0.0;
            m_coef.b2 = 0.0;
        }
    }
}
