/*
 * Computes the complex frequency response of one speaker's signal chain at a single frequency.
 * CalculateFilterF looks the speaker up through the MainControlProcessor singleton, evaluates nine
 * stages (mute, pre-filter, EQ, steering EQ, limiter, band limiter, steering limiter, gain,
 * steering gain) and multiplies the results. Most stages turn their configuration into biquad
 * coefficients with EQCoef or AttnCoef, then pass them through CalculateComplex to get_iir_tf,
 * which evaluates the transfer function at a 48 kHz sample rate. A failed lookup or a null
 * configuration yields unity (1+0j), so that stage leaves the product unchanged. An active mute
 * yields zero.
 */
using System;
using System.Numerics;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
	/// <summary>
	/// スピーカーのフィルタ係数処理クラス
	/// </summary>
	/// <create>2011/04/04</create>
	/// <update>2011/04/04</update>
	public sealed class FilterFProcessor
	{
		/// <summary>
		/// スピーカーのフィルター特性取得エラー時にデフォルト値（y=1）を返す
		/// </summary>
		/// <returns>スピーカーのフィルター特性</returns>
		private Complex GetDefaultFilterF()
		{
			return new Complex(1, 0);
		}

		/// <summary>
		/// スピーカーのフィルター特性を取得する
		/// </summary>
		/// <param name="speaker_id"></param>
		/// <param name="freq">周波数　単位：Hｚ</param>
		/// <returns>スピーカーのフィルター特性</returns>
		public Complex CalculateFilterF(UInt16 speaker_id, UInt32 freq)
		{
			// スピーカー取得
			SpkInformation spk_info;
			try
			{
                // Any exception thrown along this lookup chain yields unity for the whole speaker.
                spk_info = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind(speaker_id);
			}
			catch (Exception)
			{
				return GetDefaultFilterF();
			}
            SpkConfigure config = spk_info.SpkConfigure;
			if (config == null)
			{
				return GetDefaultFilterF();
			}

			// The nine indices 0..8 must match the bound of the combining loop below.
			Complex[] f = new Complex[9];

			// 各フィルターの特性
			f[0] = CalculateMuteFilterF(config.SpkMuteConfigure, freq);
			f[1] = CalculatePfFilterF(config.SpkFilterConfigure, freq);
			f[2] = CalculateEqFilterF(config.SpkEqConfigure, freq);
            f[3] = CalculateSteeringEqFilterF(config.SpkSteeringConfigure.SpkSteeringEqConfigure, freq);
			f[4] = CalculateCompFilterF(config.SpkCompConfigure, freq);
			f[5] = CalculateBandCompFilterF(config.SpkBandCompConfigure, freq);
            f[6] = CalculateSteeringCompFilterF(config.SpkSteeringConfigure.SpkSteeringCompConfigure, freq);
			f[7] = CalculateGainFilterF(config.SpkGainConfigure, freq);
            f[8] = CalculateSteeringGainFilterF(config.SpkSteeringConfigure.SpkSteeringGainConfigure, freq);

			// 各フィルター特性の合成
			int num;
			// Cascading stages multiplies their responses, so magnitudes multiply and phases add.
			// For example, stage gains of 0.5 and 2 combine to 1, and a muted stage (0) makes the
			// whole result 0.
			Complex f_all = f[0];
			for (num = 1; num < 9; num++)
			{
				f_all *= f[num];
			}

			return f_all;
		}

		/// <summary>
		/// ミュートのフィルター特性を算出する
		/// </summary>
		/// <param name="config">ミュートの情報</param>
		/// <param name="freq">周波数　単位：Hｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculateMuteFilterF(SpkMuteConfigure config, Double freq)
		{
			if (config == null)
			{
				return GetDefaultFilterF();
			}
			// MUTE=0であれば、フィルター特性（位相・利得）は影響を与えない
			// MUTE=1であれば、フィルター特性は0にする
			if (config.Mute == 1)
			{
				// A zero response zeroes the whole product in CalculateFilterF, whatever the other
				// stages give. Any Mute value other than 1 passes unity.
				return new Complex(0.0, 0.0);
			}
			return new Complex(1.0, 0.0);
		}

		/// <summary>
		/// Pre-FilteringのLPF/HPFのフィルター特性を算出する
		/// </summary>
		/// <param name="config">Pre-FilteringのLPF/HPFの情報</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculatePfFilterF(SpkFilterConfigure config, Double freq)
		{
			if (config == null)
			{
				return GetDefaultFilterF();
			}

			EQCoef _EQ_coef = new EQCoef();
			// eq_param is a struct reused for all four bands. Each branch writes all six fields,
			// so nothing carries over from the previous band.
			EQParam eq_param = default(EQParam);

			Complex[] f = new Complex[4];
			Complex f_all = new Complex(0.0, 0.0);

			for (int i = 0; i < 4; i++)
			{
				if (config.Param[i]._use != 1)
				{
					// An unused band becomes Thru with every parameter set to zero.
					eq_param.fkFilter = FILTERKIND.Thru;
					eq_param.nFilterMode = 0;
					eq_param.dFreq = 0;
					eq_param.dGain = 0;
					eq_param.dQValue = 0;
					eq_param.dAlpha = 0;
				}
				else
				{
					eq_param.fkFilter = (FILTERKIND)config.Param[i]._type;
					eq_param.nFilterMode = 1;
					eq_param.dFreq = GetFreq(config.Param[i]._freq);
					// Pre-filter bands always use a gain of GetGain(0), which is 0.0.
					eq_param.dGain = GetGain(0);
					eq_param.dQValue = GetQValue(eq_param.fkFilter, config.Param[i]._qindex1);
                    eq_param.dAlpha = GetAlpha(config.Param[i]._qindex2);
				}
                // Calc must run before Coef is read, and Coef must be read before the next band's
                // Calc replaces it.
                _EQ_coef.Calc(eq_param);

				f[i] = CalculateComplex(_EQ_coef.Coef, freq);

				// The first band seeds the product; multiplying into f_all's initial zero would
				// make the result 0.
				if (i == 0)
				{
					f_all = f[i];
				}
				else
				{
					f_all *= f[i];
				}
			}

			return f_all;
		}

		/// <summary>
		/// EQのフィルター特性を算出する
		/// </summary>
		/// <param name="config">EQの情報</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculateEqFilterF(SpkEqConfigure config, Double freq)
		{
			if (config == null)
			{
				return GetDefaultFilterF();
			}

			EQCoef _EQ_coef = new EQCoef();
			EQParam eq_param = default(EQParam);

			Complex[] f = new Complex[8];
			Complex f_all = new Complex(0.0, 0.0);

			for (int i = 0; i < 8; i++)
			{
				if (config.Param[i]._use != 1)
				{
					eq_param.fkFilter = FILTERKIND.Thru;
					eq_param.nFilterMode = 0;
					eq_param.dFreq = 0;
					eq_param.dGain = 0;
					eq_param.dQValue = 0;
					eq_param.dAlpha = 0;
				}
				else
				{
					eq_param.fkFilter = (FILTERKIND)config.Param[i]._type;
					eq_param.nFilterMode = 1;
					eq_param.dFreq = GetFreq(config.Param[i]._freq);
					eq_param.dGain = GetGain(config.Param[i]._gain);
					eq_param.dQValue = GetQValue(eq_param.fkFilter, config.Param[i]._qindex);
					// EQ bands use a fixed alpha of 1 instead of the table lookup the pre-filter
					// uses.
					eq_param.dAlpha = 1;
				}
				_EQ_coef.Calc(eq_param);

				f[i] = CalculateComplex(_EQ_coef.Coef, freq);

				if (i == 0)
				{
					f_all = f[i];
				}
				else
				{
					f_all *= f[i];
				}
			}

			return f_all;
		}

		/// <summary>
		/// ステアリングEQのフィルター特性を算出する
		/// </summary>
        /// <param name="config">ステアリングEQの情報</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculateSteeringEqFilterF(SpkSteeringEqConfigure config, Double freq)
		{
			if (config == null)
			{
				return GetDefaultFilterF();
			}

			EQCoef _EQ_coef = new EQCoef();
			EQParam eq_param;

			Complex[] f = new Complex[6];
			Complex f_all = new Complex(0.0, 0.0);

			// All six bands are evaluated as Thru, so apart from the null check, config does not
			// affect the result.
			for (int i = 0; i < 6; i++)
			{
				{
					eq_param.fkFilter = FILTERKIND.Thru;
					eq_param.nFilterMode = 0;
					eq_param.dFreq = 0;
					eq_param.dGain = 0;
					eq_param.dQValue = 0;
					eq_param.dAlpha = 0;
				}

				_EQ_coef.Calc(eq_param);

				f[i] = CalculateComplex(_EQ_coef.Coef, freq);

				if (i == 0)
				{
					f_all = f[i];
				}
				else
				{
					f_all *= f[i];
				}
			}

			return f_all;
		}

		/// <summary>
		/// リミッターのフィルター特性を算出する
		/// </summary>
		/// <param name="config">リミッターの情報</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculateCompFilterF (SpkCompConfigure config, Double freq)
		{
			Complex f = new Complex(0.0, 0.0);

			if (config == null)
			{
				return GetDefaultFilterF();
			}
			AttnCoef _Attn_coef = new AttnCoef();
			try
			{
				// The limiter stages take their limits from the CompGain pair in ControlConfig,
				// and a failure reading them returns unity.
				_Attn_coef.g_nMaxChdivGain = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompGainMax;
				_Attn_coef.g_nMinChdivGain = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompGainMin;
			}
			catch (Exception)
			{
				return GetDefaultFilterF();
			}

            double gain;
			double polarity = 0;
			//ON:発動　OFF:非発動は真値でプログラムを作成する
			if (config.Use != 1)
			{
				// A disabled limiter passes gain 0, with polarity 0, to Calc.
				gain = 0;
			}
			else
			{
				// config.Gain goes to Calc unscaled, whereas the gain stages divide their value by
				// 10 through GetGain.
				gain = config.Gain;
			}

			_Attn_coef.Calc(gain, polarity);
			f = CalculateComplex(_Attn_coef.Coef, freq);

			return f;
		}

		/// <summary>
		/// バンドリミッターのフィルター特性を算出する
		/// </summary>
		/// <param name="config">バンドリミッターの情報</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculateBandCompFilterF(SpkBandCompConfigure config, Double freq)
		{
			if (config == null)
			{
				return GetDefaultFilterF();
			}

			// Both the null path and this path give 1+0j, so this stage never changes the product.
			return new Complex(1.0, 0.0);
		}

		/// <summary>
		/// ステアリングリミッターのフィルター特性を算出する
		/// </summary>
        /// <param name="config">ステアリングリミッターの情報</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculateSteeringCompFilterF(SpkSteeringCompConfigure config, Double freq)
		{
			Complex f = new Complex(0.0, 0.0);

			if (config == null)
			{
				return GetDefaultFilterF();
			}
			AttnCoef _Attn_coef = new AttnCoef();
			try
			{
				_Attn_coef.g_nMaxChdivGain = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompGainMax;
				_Attn_coef.g_nMinChdivGain = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompGainMin;
			}
			catch (Exception)
			{
				return GetDefaultFilterF();
			}
            Complex[] steeringComp = new Complex[8];

			// The eight entries are cascaded the same way as the EQ bands, and each entry's _gain
			// is also passed unscaled.
			for (int i = 0; i < 8; i++)
			{
				double gain;
				double polarity = 0;
				//ON:発動　OFF:非発動は真値でプログラムを作成する
				if (config.Param[i]._use != 1)
				{
					gain = 0;
				}
				else
				{
					gain = config.Param[i]._gain;
				}

				_Attn_coef.Calc(gain, polarity);
				steeringComp[i] = CalculateComplex(_Attn_coef.Coef, freq);

				if (i == 0)
				{
					f = steeringComp[i];
				}
				else
				{
					f *= steeringComp[i];
				}
			}

			return f;
		}

		/// <summary>
		/// GAINのフィルター特性を算出する
		/// </summary>
		/// <param name="config">GAINの情報</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculateGainFilterF(SpkGainConfigure config, Double freq)
		{
			Complex f = new Complex(0.0, 0.0);

			if (config == null)
			{
				return GetDefaultFilterF();
			}
			AttnCoef _Gain_coef = new AttnCoef();
			try
			{
				// This stage uses the TrimGain limits rather than the CompGain pair. It is also
				// the only stage that applies config.Polarity; the others pass polarity 0.
				_Gain_coef.g_nMaxChdivGain = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.TrimGainMax;
				_Gain_coef.g_nMinChdivGain = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.TrimGainMin;
			}
			catch (Exception)
			{
				return GetDefaultFilterF();
			}

			double gain = GetGain(config.Gain);
			double polarity = config.Polarity;
			_Gain_coef.Calc(gain, polarity);
			f = CalculateComplex(_Gain_coef.Coef, freq);

			return f;
		}

		/// <summary>
		/// ステアリングGAINのフィルター特性を算出する
		/// </summary>
        /// <param name="config">ステアリングGAINの情報</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns>フィルタ特性</returns>
		private Complex CalculateSteeringGainFilterF(SpkSteeringGainConfigure config, Double freq)
		{
			Complex f = new Complex(0.0, 0.0);

			if (config == null)
			{
				return GetDefaultFilterF();
			}
			AttnCoef _Gain_coef = new AttnCoef();
			try
			{
				// Steering gain uses fixed limits of 10.0 and -70.0 rather than values read from
				// ControlConfig.
				_Gain_coef.g_nMaxChdivGain = 10.0;
				_Gain_coef.g_nMinChdivGain = -70.0;
			}
			catch (Exception)
			{
				return GetDefaultFilterF();
			}
			double gain = GetGain(config.Gain);
			double polarity = 0;
			_Gain_coef.Calc(gain, polarity);
			f = CalculateComplex(_Gain_coef.Coef, freq);

			return f;
		}


		/// <summary>
		/// デジタルフィルタ用各パラメータを算出する
		/// </summary>
		/// <param name="freq">周波数</param>
		/// <returns>各パラメータ値</returns>
		private Double GetFreq(int freq)
		{
			// Divides by 10000; for example, 10000000 becomes 1000.0.
			return (freq / 10000.0);
		}

		/// <summary>
		/// デジタルフィルタ用各パラメータを算出する
		/// </summary>
		/// <param name="gain">フィルタのゲイン</param>
		/// <returns>各パラメータ値</returns>
		private Double GetGain(int gain)
		{
			// Divides by 10; for example, 60 becomes 6.0 and -35 becomes -3.5.
			return (gain / 10.0);
		}

		/// <summary>
		/// デジタルフィルタ用各パラメータを算出する
		/// </summary>
		/// <param name="filter">フィルタの種類</param>
		/// <param name="qindex">Ｑ値</param>
		/// <returns>各パラメータ値</returns>
		private Double GetQValue(FILTERKIND filter, int qindex)
		{
			return SteeringUtilityProcessor.GetQValue(filter, qindex);
		}

		/// <summary>
		/// デジタルフィルタ用各パラメータを算出する
		/// </summary>
		/// <param name="index">ALPHAパラメータのインデックス</param>
		/// <returns>各パラメータ値</returns>
		private Double GetAlpha(int index)
		{
			// An out-of-range index, such as -1 or the table's Length, falls back to the first
			// entry instead of throwing.
			if (index < 0 || index >= SteeringCommonConstant.tbAlphaValue.Length)
			{
				return SteeringCommonConstant.tbAlphaValue[0];
			}
			return SteeringCommonConstant.tbAlphaValue[index];
		}


		/// <summary>
		/// 係数から複素数を算出する
		/// </summary>
		/// <param name="coef">係数</param>
		/// <param name="freq">周波数　単位：Ｈｚ</param>
		/// <returns></returns>
		private Complex CalculateComplex(COEF coef, Double freq)
		{
			if (coef == null)
			{
				return GetDefaultFilterF();
			}

			// 係数をgetIIR_TF用の形式に変換
			Double[] bDouble = new Double[3];
			Double[] aDouble = new Double[3];
			// The a-terms are the numerator and the b-terms are the feedback. Storing the
			// denominator as [1, -b1, -b2] gives H(z) = (a0 + a1 z^-1 + a2 z^-2) / (1 - b1 z^-1 -
			// b2 z^-2).
			bDouble[0] = coef.a0;
			bDouble[1] = coef.a1;
			bDouble[2] = coef.a2;
			aDouble[0] = 1.0;
			aDouble[1] = (-1.0) * coef.b1;
			aDouble[2] = (-1.0) * coef.b2;

			// 係数から複素数ゲインを算出する
			return get_iir_tf(freq, bDouble, aDouble);
		}

		/// <summary>
		/// IIR のゲイン特性算出
		/// </summary>
		/// <param name="freq_">周波数 </param>
		/// <param name="b_">分子の係数配列</param>
		/// <param name="a_">分母の係数配列</param>
		/// <returns>ゲイン特性</returns>
		public Complex get_iir_tf(double freq_, double[] b_, double[] a_)
		{
			double b0 = b_[0];
			double b1 = b_[1];
			double b2 = b_[2];
			double a0 = a_[0];
			double a1 = a_[1];
			double a2 = a_[2];

			// Every stage assumes a 48000 sample rate. w = cos ω − j sin ω equals e^{-jω}, which
			// is z^-1 on the unit circle.
			double exp_w = 2 * Math.PI * freq_ / 48000;
			Complex w = Math.Cos(exp_w) - Math.Sin(exp_w) * Complex.ImaginaryOne;
			// Worked example: at freq_ = 12000, ω = π/2, so w = -j and w² = -1, and the result is
			// (b0 - b2 - j b1) / (a0 - a2 - j a1). At freq_ = 0, w = 1, and the result is the sum
			// of b divided by the sum of a.
			Complex y_upper = b0 + b1 * w + b2 * w * w;
			Complex y_lower = a0 + a1 * w + a2 * w * w;

			// A zero denominator gives non-finite components rather than an exception.
			return y_upper / y_lower;
		}
	}
}
