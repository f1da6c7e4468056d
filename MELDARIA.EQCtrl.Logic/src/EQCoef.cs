/*
 * Turns one EQ band's parameters into a single set of biquad-style coefficients held in m_coef.
 * Calc checks the band's mode, then looks up the filter kind in a dispatch table built by the
 * constructor and runs the matching private calculator. Each calculator clamps its inputs, derives
 * tangent or sine terms from the frequency and the sample rate CONSTVALUE.FS, and overwrites all
 * five coefficients. Frequency limits mostly come from the application entity reached through the
 * MainControlProcessor singleton, while gain and Q limits are literals per kind. IsThrough and
 * Apply read the result, so they reflect whichever Calc ran last.
 */
using System;
using System.Collections.Generic;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.EQCtrl.Logic
{
    public class EQCoef
    {
        /// <summary>
        /// EQ 演算係数
        /// </summary>
        protected COEF m_coef;

        // 種類毎の演算関数テーブル
        private Dictionary<FILTERKIND, Action<EQParam>> m_tblCalc;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EQCoef()
        {
            // m_coef is created once and reused; every calculator below writes all five of its
            // fields or calls Reset, so no value from a previously selected filter kind survives a
            // later Calc.
            m_coef = new COEF();
            // Maps each of the eleven kinds listed here to its calculator; the mapping is fixed
            // for the object's lifetime.
            m_tblCalc = new Dictionary<FILTERKIND, Action<EQParam>>
                { { FILTERKIND.Thru,       ThruCoef_Calc },     // スルー
                  { FILTERKIND.PEQ,        PEQCoef_Calc },      // PEQ
                  { FILTERKIND.LPF6,       LPF6Coef_Calc },     // LPF6
                  { FILTERKIND.LPF12,      LPF12Coef_Calc },    // LPF12
                  { FILTERKIND.HPF6,       HPF6Coef_Calc },     // HPF6
                  { FILTERKIND.HPF12,      HPF12Coef_Calc },    // HPF12
                  { FILTERKIND.APF,        APFCoef_Calc },      // APF
                  { FILTERKIND.LoAttBst,   LoAttBstCoef_Calc }, // 低域アッテネート/ブースト
                  { FILTERKIND.HiAttBst,   HiAttBstCoef_Calc }, // 高域アッテネート/ブースト
                  { FILTERKIND.Notch,      NotchCoef_Calc },     // ノッチ
                  { FILTERKIND.HornEQ,     HornEQCoef_Calc }    // ホーンEQ
                };
        }

        //機側ADFシステムのホーンEQテーブル
        private static readonly double[]g_tbHEQFreq =
{
	21989.0,	21248.0 ,	20736.0 ,	20345.0 ,	20034.0 ,	19779.0 ,	19566.0 ,	19387.0 ,	19234.0,	19103.0, 
	18989.0,	18891.0 ,	18806.0 ,	18731.0 ,	18666.0 ,	18608.0 ,	18558.0 ,	18514.0 ,	18474.0,	18440.0, 
	18409.0,	18382.0 ,	18358.0 ,	18337.0 ,	18318.0 ,	18301.0 ,	18287.0 ,	18273.0 ,	18262.0,	18251.0, 
	18242.0,	18234.0 ,	18226.0 ,	18220.0 ,	18214.0 ,	18209.0 
};

        /// <summary>
        /// 演算実行
        /// </summary>
        /// <param name="eqParam"></param>
        public virtual void Calc(EQParam eqParam)
        {
            // A mode of 0 skips the table and restores pass-through coefficients, whatever
            // fkFilter says. eqParam is a struct passed by value, so the clamping the calculators
            // do changes only this copy and never the caller's values.
            if (eqParam.nFilterMode != 0)
            {
                Action<EQParam> dlg;
                dlg = m_tblCalc[eqParam.fkFilter];
                if (dlg != null) dlg(eqParam);
            }
            else
            {
                m_coef.Reset();
            }
        }

        /// <summary>
        /// a0 以外オール0の場合、スルー
        /// </summary>
        /// <returns></returns>
        public Boolean IsThrough()
        {
            // Compares exactly against the values Reset writes. A PEQ at 0 dB has a flat response
            // but nonzero a1, a2, b1 and b2, so it is not reported as through.
            if (m_coef.a0 == 1.0 && m_coef.a1 == 0.0 && m_coef.a2 == 0.0 && m_coef.b1 == 0.0 && m_coef.b2 == 0.0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hands the coefficient object itself, with index 0, to the callback, so anything the
        /// callback writes into it changes the state later read by IsThrough.
        /// </summary>
        public virtual void Apply(Action<COEF, int> dlgOperation)
        {
            dlgOperation(m_coef, 0);
        }

        /// <summary>
        /// COEF 計算（スルー）
        /// </summary>
        /// <param name="eqParam"></param>
        private void ThruCoef_Calc(EQParam eqParam)
        {
            m_coef.Reset();
        }

        /// <summary>
        /// COEF 計算（PEQ）
        /// </summary>
        /// <param name="eqParam"></param>
        private void PEQCoef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            // Gain is held to ±15 dB and Q to 0.01–70; the frequency bounds above are fetched from
            // the singleton anew at each comparison.
            if (eqParam.dGain < -15) eqParam.dGain = -15;
            else if (eqParam.dGain > 15) eqParam.dGain = 15;
            if (eqParam.dQValue < 0.01) eqParam.dQValue = 0.01;
            else if (eqParam.dQValue > 70) eqParam.dQValue = 70;

            double A, tmp2, bunbo;

            // 角周波数設定
            double w0 = Math.PI * eqParam.dFreq / CONSTVALUE.FS;

            // 利得算出
            A = Math.Pow(10, Math.Abs(eqParam.dGain) / 20);

            // w0 is π·f/FS, half the normalized angular frequency, so tan(w0) is the
            // bilinear-transform prewarped term. tmp is tan/Q, and w0 is then reused to hold
            // A·tan/Q.
            double tan = Math.Tan(w0);
            double tmp = tan / eqParam.dQValue;
            tmp2 = tan * tan;
            w0 = A * tan / eqParam.dQValue;

            // Both branches share a1 and b1 and only swap tmp and w0 between numerator and
            // denominator, so a cut of −g dB is the exact inverse of a boost of +g dB, with A
            // always built from |dGain|. Example: dGain = −6 gives A ≈ 1.995 and the cut branch;
            // at dGain = 0, A = 1 makes w0 equal tmp and the numerator equals the denominator.
            if (eqParam.dGain < 0) // A ＜ 1 の場合 
            {
                bunbo = (1 + w0 + tmp2);
                m_coef.a0 = (1 + tmp + tmp2) / bunbo;
                m_coef.a1 = 2 * (tmp2 - 1) / bunbo;
                m_coef.a2 = (1 - tmp + tmp2) / bunbo;
                // b1 and b2 are the denominator's z⁻¹ and z⁻² terms with their sign flipped, the
                // convention used throughout this class.
                m_coef.b1 = 2 * (1 - tmp2) / bunbo;
                m_coef.b2 = (-1) * (1 - w0 + tmp2) / bunbo;
            }
            else  // A>= 1 の場合
            {
                bunbo = (1 + tmp + tmp2);
                m_coef.a0 = (1 + w0 + tmp2) / bunbo;
                m_coef.a1 = 2 * (tmp2 - 1) / bunbo;
                m_coef.a2 = (1 - w0 + tmp2) / bunbo;
                m_coef.b1 = 2 * (1 - tmp2) / bunbo;
                m_coef.b2 = (-1) * (1 - tmp + tmp2) / bunbo;
            }
        }

        /// <summary>
        /// COEF 計算（LPF6）
        /// </summary>
        /// <param name="eqParam"></param>
        private void LPF6Coef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }

            // 角周波数設定
            double w0 = Math.PI * eqParam.dFreq / CONSTVALUE.FS;

            // dAlpha scales the prewarped term and so moves the effective cutoff. The one-pole
            // section leaves a2 and b2 at 0, and a0 = a1 makes the numerator sum 2t/(1+t), equal
            // to 1 − b1, giving unity gain at DC.
            double tan = Math.Tan(w0) * eqParam.dAlpha;

            m_coef.a0 = tan / (1 + tan);
            m_coef.a1 = m_coef.a0;
            m_coef.a2 = 0;
            m_coef.b1 = (1 - tan) / (1 + tan);
            m_coef.b2 = 0;
        }

        /// <summary>
        /// COEF 計算（LPF12）
        /// </summary>
        /// <param name="eqParam"></param>
        private void LPF12Coef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            // Q is limited to 0.5–2.562915 for both 12 dB/oct kinds; at 0.5 the analog prototype's
            // two poles coincide on the real axis.
            if (eqParam.dQValue < 0.5) eqParam.dQValue = 0.5;
            else if (eqParam.dQValue > 2.562915) eqParam.dQValue = 2.562915;

            double tmp, tmp2, bunbo;

            // 角周波数設定
            double w0 = Math.PI * eqParam.dFreq / CONSTVALUE.FS;

            tmp = Math.Tan(w0) * eqParam.dAlpha;
            double tmp1 = tmp / eqParam.dQValue;
            // With t = tan(w0)·dAlpha, tmp1 = t/Q and tmp2 = t². Setting a0 = a2 = t²/bunbo and a1
            // = 2·a0 makes the numerator sum 4t²/bunbo, which equals 1 − b1 − b2, so DC gain is
            // exactly 1.
            tmp2 = tmp * tmp;
            bunbo = 1 + tmp1 + tmp2;
            m_coef.a0 = tmp2 / bunbo;
            m_coef.a2 = m_coef.a0;
            m_coef.a1 = 2 * m_coef.a0;
            m_coef.b1 = 2 * (1 - tmp2) / bunbo;
            m_coef.b2 = (-1) * (1 - tmp1 + tmp2) / bunbo;
        }

        /// <summary>
        /// COEF 計算（HPF6）
        /// </summary>
        /// <param name="eqParam"></param>
        private void HPF6Coef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }

            // 角周波数設定
            double w0 = Math.PI * eqParam.dFreq / CONSTVALUE.FS;

            // Dividing by dAlpha here while LPF6 multiplies means that with dAlpha > 1 the
            // low-pass cutoff moves up and the high-pass cutoff moves down. a1 = −a0 puts a zero
            // at DC, and at the Nyquist frequency numerator and denominator both come to 2/(1+t),
            // giving gain 1.
            double tan = Math.Tan(w0) / eqParam.dAlpha;

            m_coef.a0 = 1 / (1 + tan);
            m_coef.a1 = (-1) * m_coef.a0;
            m_coef.a2 = 0;
            m_coef.b1 = (1 - tan) / (1 + tan);
            m_coef.b2 = 0;
        }

        /// <summary>
        /// COEF 計算（HPF12）
        /// </summary>
        /// <param name="eqParam"></param>
        private void HPF12Coef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            if (eqParam.dQValue < 0.5) eqParam.dQValue = 0.5;
            else if (eqParam.dQValue > 2.562915) eqParam.dQValue = 2.562915;

            double tmp, tmp1, tmp2, bunbo;

            // 角周波数設定
            double w0 = Math.PI * eqParam.dFreq / CONSTVALUE.FS;

            tmp = Math.Tan(w0) / eqParam.dAlpha;
            tmp1 = tmp / eqParam.dQValue;
            tmp2 = tmp * tmp;
            bunbo = 1 + tmp1 + tmp2;
            // a0 = a2 = 1/bunbo and a1 = −2·a0 give a double zero at DC; at the Nyquist frequency
            // numerator and denominator are both 4/bunbo, so the passband gain there is 1.
            m_coef.a0 = 1 / bunbo;
            m_coef.a2 = m_coef.a0;
            m_coef.a1 = (-2) * m_coef.a0;
            m_coef.b1 = 2 * (1 - tmp2) / bunbo;
            m_coef.b2 = (-1) * (1 - tmp1 + tmp2) / bunbo;
        }

        /// <summary>
        /// COEF 計算（APF）
        /// </summary>
        /// <param name="eqParam"></param>
        private void APFCoef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            if (eqParam.dQValue < 0.266666667) eqParam.dQValue = 0.266666667;
            else if (eqParam.dQValue > 69.24876028) eqParam.dQValue = 69.24876028;

            double w0, tmp, bunbo;

            double wt = Math.PI * eqParam.dFreq / CONSTVALUE.FS;

            // This kind works with sines: tmp = 2·sin(wt) and w0 becomes sin(wt)/Q. Since tmp² − 2
            // = −2·cos(2·wt), a1 carries the cosine of the full normalized angle.
            w0 = 1 / (eqParam.dQValue * 2);
            tmp = 2 * Math.Sin(wt);
            w0 = w0 * tmp;
            bunbo = (1 + w0);
            m_coef.a0 = (1 - w0) / bunbo;
            m_coef.a1 = (tmp * tmp - 2) / bunbo;
            // a2 = 1 with b1 = −a1 and b2 = −a0 makes the numerator the mirror image of the
            // denominator 1 + a1·z⁻¹ + a0·z⁻², so the magnitude is 1 at every frequency and only
            // the phase changes.
            m_coef.a2 = 1;
            m_coef.b1 = -m_coef.a1;
            m_coef.b2 = -m_coef.a0;
        }

        /// <summary>
        /// COEF 計算（低域アッテネート/ブースト）
        /// </summary>
        /// <param name="eqParam"></param>
        private void LoAttBstCoef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > 500)
            {
                // The low shelf's upper frequency limit is the literal 500, not EQFreqMax.
                eqParam.dFreq = 500;
            }
            if (eqParam.dGain < -15) eqParam.dGain = -15;
            else if (eqParam.dGain > 15) eqParam.dGain = 15;

            double gai, mg, sq, rg, wt, bunbo;

            wt = Math.PI * eqParam.dFreq / CONSTVALUE.FS;

            // 利得算出
            gai = Math.Pow(10, Math.Abs(eqParam.dGain) / 20);

            mg = Math.Tan(wt);
            double bb = mg * mg;

            sq = Math.Sqrt(gai);

            rg = sq * mg;
            // With rg = √gai·tan, the boost branch gives DC gain gai and gain 1 at the Nyquist
            // frequency; the cut branch swaps numerator and denominator terms, giving DC gain
            // 1/gai. Example: dGain = +6 gives gai ≈ 1.995, raising the lowest frequencies by
            // about 6 dB while the top stays at 0 dB.
            if (eqParam.dGain >= 0)
            {
                bunbo = ((1 + mg) * (1 + mg));
                m_coef.a0 = ((1 + rg) * (1 + rg)) / bunbo;
                m_coef.a1 = 2 * (gai * bb - 1) / bunbo;
                m_coef.a2 = ((1 - rg) * (1 - rg)) / bunbo;
                m_coef.b1 = 2 * (1 - bb) / bunbo;
                m_coef.b2 = (-1) * ((1 - mg) * (1 - mg)) / bunbo;
            }
            else
            {
                bunbo = ((1 + rg) * (1 + rg));
                m_coef.a0 = ((1 + mg) * (1 + mg)) / bunbo;
                m_coef.a1 = 2 * (bb - 1) / bunbo;
                m_coef.a2 = ((1 - mg) * (1 - mg)) / bunbo;
                m_coef.b1 = 2 * (1 - gai * bb) / bunbo;
                m_coef.b2 = (-1) * ((1 - rg) * (1 - rg)) / bunbo;
            }
        }

        /// <summary>
        /// COEF 計算（高域アッテネート/ブースト）
        /// </summary>
        /// <param name="eqParam"></param>
        private void HiAttBstCoef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < 6000)
            {
                // The high shelf's lower frequency limit is the literal 6000, not EQFreqMin.
                eqParam.dFreq = 6000;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            if (eqParam.dGain < -15) eqParam.dGain = -15;
            else if (eqParam.dGain > 15) eqParam.dGain = 15;

            double gai, mg, sq, wt, bunbo;

            wt = Math.PI * eqParam.dFreq / CONSTVALUE.FS;

            // 利得算出
            gai = Math.Pow(10, Math.Abs(eqParam.dGain) / 20);

            mg = Math.Tan(wt);
            double bb = mg * mg;

            sq = Math.Sqrt(gai);

            // Mirror of the low shelf: the boost branch gives gain 1 at DC and gai at the Nyquist
            // frequency, and the cut branch gives 1/gai there. Example: dGain = −9 gives gai ≈
            // 2.818 and the cut branch, about −9 dB at the top.
            if (eqParam.dGain >= 0)
            {
                bunbo = ((1 + mg) * (1 + mg));
                m_coef.a0 = ((sq + mg) * (sq + mg)) / bunbo;
                m_coef.a1 = 2 * (bb - gai) / bunbo;
                m_coef.a2 = ((sq - mg) * (sq - mg)) / bunbo;
                m_coef.b1 = 2 * (1 - bb) / bunbo;
                m_coef.b2 = (-1) * ((1 - mg) * (1 - mg)) / bunbo;
            }
            else
            {
                bunbo = ((sq + mg) * (sq + mg));
                m_coef.a0 = ((1 + mg) * (1 + mg)) / bunbo;
                m_coef.a1 = 2 * (bb - 1) / bunbo;
                m_coef.a2 = ((1 - mg) * (1 - mg)) / bunbo;
                m_coef.b1 = 2 * (gai - bb) / bunbo;
                m_coef.b2 = (-1) * ((sq - mg) * (sq - mg)) / bunbo;
            }
        }

        /// <summary>
        /// COEF 計算（ノッチ）
        /// </summary>
        /// <param name="eqParam"></param>
        private void NotchCoef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (eqParam.dFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                eqParam.dFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            if (eqParam.dQValue < 8.651358596) eqParam.dQValue = 8.651358596;
            else if (eqParam.dQValue > 69.24876028) eqParam.dQValue = 69.24876028;

            double w0, rg, sq, wt, bunbo;

            wt = 3.14159265 * eqParam.dFreq / CONSTVALUE.FS;

            w0 = 1 / (eqParam.dQValue * 2);
            sq = 2 * Math.Sin(wt);
            // rg = sin(wt)/Q as in APF. a0 = a2 with a1 = (sq² − 2)/bunbo puts the numerator zeros
            // on the unit circle at angle 2·wt, the normalized angle of dFreq. Numerator and
            // denominator both sum to sq²/bunbo, so the gain at DC is 1.
            rg = w0 * sq;
            bunbo = (1 + rg);
            m_coef.a0 = 1 / bunbo;
            m_coef.a1 = (sq * sq - 2) / bunbo;
            m_coef.a2 = 1 / bunbo;
            m_coef.b1 = -m_coef.a1;
            m_coef.b2 = (-1) * (1 - rg) / bunbo;
        }

        /// <summary>
        /// COEF 計算（ホーンEQ）
        /// </summary>
        /// <param name="eqParam"></param>
        private void HornEQCoef_Calc(EQParam eqParam)
        {
            // 範囲補正
            if (eqParam.dGain < 0) eqParam.dGain = 0;
            else if (eqParam.dGain > 18) eqParam.dGain = 18;
            // The horn EQ needs a gain that rounds to at least one half-decibel step; smaller
            // gains leave it as pass-through, which also keeps the table index at 0 or more.
            if (Convert.ToInt32(eqParam.dGain * 2.0) <= 0)
            {
                m_coef.Reset();
                return;
            }
            //周波数の差し換え
            eqParam.dFreq = g_tbHEQFreq[Convert.ToInt32(eqParam.dGain * 2.0) - 1];

            double A, tmp, bunbo;

            // 角周波数設定
            double w0 = (2.0 * Math.PI * eqParam.dFreq) / CONSTVALUE.FS;

            // 微調のため利得算出
            tmp = Math.Sin(w0) - 1;
            // This kind uses the full angle 2π·f/FS rather than the half angle used elsewhere; tmp
            // = (sin w0 − 1)/cos w0 becomes the pole term of a first-order section.
            bunbo = Math.Cos(w0);
            tmp = tmp/bunbo;
            // w0 is reused for the decibel value dGain + 1.6, so A is the linear gain reached at
            // the top end.
            w0 = eqParam.dGain + 1.6;
            A = Math.Pow(10,w0 /20.0);

            // First-order shelf: a0 + a1 = 1 + tmp matches 1 − b1, so DC gain is 1, while a0 − a1
            // = (1 − tmp)·A over 1 + b1 = 1 − tmp gives gain A at the Nyquist frequency. Example:
            // dGain = 6 gives A = 10^(7.6/20) ≈ 2.40.
            m_coef.a0 = (1+ tmp + (1-tmp) * A) / 2;
            m_coef.a1 = (1 + tmp - (1-tmp) *  A) / 2;
            m_coef.a2 = 0;
            m_coef.b1 = -tmp;
            m_coef.b2 = 0;
        }
    }
}
