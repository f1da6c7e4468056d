using System;
using System.Numerics;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
	/// <summary>
	/// PEQのMG比算出
	/// PEQのMG比を算出するメソッドを提供します
	/// </summary>
	/// <create>2010/11/2</create>
	/// <update>2011/4/14</update>
	/// <remarks>--</remarks>
	public sealed class PeqProcessor
	{
		#region Enum

		/// <summary>
		/// 種別Enum
		/// フィルタの種別を指定します
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		/// <remarks>残りは項目分オーダー</remarks>
		internal enum PEQ_TYPE
		{
			/// <summary>
			/// スルー
			/// </summary>
			/// <remarks>6dB/oct</remarks>
			THROUGH = 0,
			/// <summary>
			/// PEQ
			/// </summary>
			/// <remarks>6dB/oct</remarks>
			PEQ,
			/// <summary>
			/// HPF 6dB
			/// </summary>
			/// <remarks>6dB/oct</remarks>
			HPF_6DB,
			/// <summary>
			/// HPF 12dB
			/// </summary>
			/// <remarks>12dB/oct</remarks>
			HPF_12DB,
			/// <summary>
			/// LPF 6dB
			/// </summary>
			/// <remarks>6dB/oct</remarks>
			LPF_6DB,
			/// <summary>
			/// LPF 12dB
			/// </summary>
			/// <remarks>12dB/oct</remarks>
			LPF_12DB,
			/// <summary>
			/// Highshelving
			/// </summary>
			/// <remarks>6dB/oct</remarks>
			HIGH_SHELVING,
			/// <summary>
			/// Low-shelving
			/// </summary>
			/// <remarks>6dB/oct</remarks>
			LOW_SHELVING,
			/// <summary>
			/// XOVER LPF BW24
			/// </summary>
			/// <remarks>24dB/oct</remarks>
			XOVER_LPF_BW24,
		}

		#endregion

		#region Variable declaration

		/// <summary>
		/// s0配列
		/// </summary>
		/// <remarks>--</remarks>
		private Complex[] s0;
		/// <summary>
		/// mg配列
		/// </summary>
		/// <remarks>65個</remarks>
		private double[] mg;

		#endregion

		#region Variable property

		/// <summary>
		/// 種別プロパティ

		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		/// <remarks>--</remarks>
		public uint type { get; set; }

		/// <summary>
		/// 周波数プロパティ
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		/// <remarks>--</remarks>
		public double freq { get; set; }

		/// <summary>
		/// 利得プロパティ
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		/// <remarks>--</remarks>
		public double gain { get; set; }

		/// <summary>
		/// Qプロパティ
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		/// <remarks>--</remarks>
		public double q { get; set; }

		/// <summary>
		/// バイパスプロパティ
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		/// <remarks>--</remarks>
		public bool bypass { get; set; }

		#endregion

		#region Variable method

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		public PeqProcessor()
		{
			// 初期化
			Prepare();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		public void Prepare()
		{
			// 設定値クリア
			type = (uint)PEQ_TYPE.THROUGH;
			freq = 1000;
			gain = 0;
			q = 4.318;
			bypass = false;

			// 配列等確保
			s0 = new Complex[65];
			// Both arrays hold 65 points: bins 0..64 of a 128-point grid, covering DC up to half
			// the 48 kHz sample rate.
			mg = new double[65];

			int i;
			// mg配列初期化
			for (i = 0; i < 65; i++)
			{
				mg[i] = 1;	// 全要素1を設定
			}

			// s0配列初期化
			for (i = 0; i < 65; i++)
			{
				double tan = (((double)i) / 128 * 2 * Math.PI);
				// This is the bilinear-transform frequency variable j·tan(w/2) =
				// j·sin(w)/(1+cos(w)) with w = 2πi/128. At i = 64, w = π makes the denominator 0,
				// so that point has no usable value.
				s0[i] = Math.Sin(tan) / (1 + Math.Cos(tan)) * Complex.ImaginaryOne;
			}
			// The Nyquist bin is overwritten with bin 63 because its own formula divides by
			// 1+cos(π) = 0.
			s0[64] = s0[63];
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		public void Release()
		{
			// 配列参照クリア
			this.s0 = null;
			this.mg = null;
		}

		/// <summary>
		/// MG配列の取得
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		/// <returns>MG配列</returns>
		public double[] PEQ_GetMg()
		{
			// 配列返却
			return mg;
		}

		/// <summary>
		/// パラメータからMG比を算出
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		public void PEQ_Param2Mg()
		{
			// バイパスがOnの時
			if (bypass == true)
			{
				// スルー処置して返却
				PEQ_Param2MgThrough();
				return;
			}

			// MG比算出
			// Fs = 48kHz
			double fc;
			// This is the cutoff as a digital angular frequency at Fs = 48 kHz. For example, 1000
			// Hz gives about 0.1309 rad.
			fc = 2.0 * Math.PI * freq / 48000.0;

			// 処理用S配列の作成
			double tmp_wc = 1 / Math.Tan(fc / 2);
			Complex[] tS = new Complex[65];
			for (int i = 0; i < 65; i++)
			{
				tS[i] = tmp_wc * s0[i];
			}

			// FilterTypeが0の場合は通さず値を返す
			switch (type)
			{
				case (uint)PEQ_TYPE.THROUGH:
					PEQ_Param2MgThrough();
					break;
				case (uint)PEQ_TYPE.PEQ:
					PEQ_Param2MgPEQ(tS);
					break;
				case (uint)PEQ_TYPE.HPF_6DB:
					PEQ_Param2MgHPF06(tS);
					break;
				case (uint)PEQ_TYPE.HPF_12DB:
					PEQ_Param2MgHPF12(tS);
					break;
				case (uint)PEQ_TYPE.LPF_6DB:
					PEQ_Param2MgLPF06(tS);
					break;
				case (uint)PEQ_TYPE.LPF_12DB:
					PEQ_Param2MgLPF12(tS);
					break;
				case (uint)PEQ_TYPE.HIGH_SHELVING:
					PEQ_Param2MgHighShelving(tS);
					break;
				case (uint)PEQ_TYPE.LOW_SHELVING:
					PEQ_Param2MgLowShelving(tS);
					break;
				case (uint)PEQ_TYPE.XOVER_LPF_BW24:
					PEQ_Param2MgXOverLPF_BW24(tS);
					break;
			}
		}

		/// <summary>
		/// MG配列への設定(スルー)
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgThrough()
		{
			// すべて1にして返す
			for (int i = 0; i < 65; i++)
			{
				mg[i] = 1;
			}
		}

		/// <summary>
		/// MG配列への設定(PEQ)
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgPEQ(Complex[] s_)
		{
			// ゲインをもとに係数の求め方を変える
			// Gain>=0の時
			//  H(s) = (S * S + S * SQRT(G) / Q + 1) / (S * S + S / SQRT(G) / Q + 1)
			// Gain < 0の時
			//  H(s) = (S * S + S / SQRT(G) / Q + 1) / (S * S + S * SQRT(G) / Q + 1)

			double rt = Math.Sqrt(Math.Pow(10, gain / 20));

			Complex a, b;
			// For a cut, the gain term goes into the denominator's damping, so the magnitude at
			// the centre becomes 1/G instead of G.
			if (gain < 0)
			{
				for (int i = 0; i < 65; i++)
				{
					a = s_[i] * s_[i] + s_[i] * (1 / q) + 1;
					b = s_[i] * s_[i] + s_[i] * (1 / rt / rt / q) + 1;

					mg[i] = Complex.Abs(a / b);
				}
			}
			else
			{
				for (int i = 0; i < 65; i++)
				{
					a = s_[i] * s_[i] + s_[i] * (rt * rt / q) + 1;
					b = s_[i] * s_[i] + s_[i] * (1 / q) + 1;

					mg[i] = Complex.Abs(a / b);
				}
			}
		}

		/// <summary>
		/// HPF 06dB
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgHPF06(Complex[] s_)
		{
			// 関数形
			//  H(s) = (S) / (S + 1)
			Complex a, b;
			for (int i = 0; i < 65; i++)
			{
				a = s_[i];
				b = s_[i] + 1;

				mg[i] = Complex.Abs(a / b);
			}
		}

		/// <summary>
		/// HPF 12dB
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgHPF12(Complex[] s_)
		{
			// 関数形
			//  H(s) = (S * S) / (S * S + S * 1 / Q + 1)
			Complex a, b;
			for (int i = 0; i < 65; i++)
			{
				a = s_[i] * s_[i];
				b = s_[i] * s_[i] + s_[i] * (1 / q) + 1;

				mg[i] = Complex.Abs(a / b);
			}
		}

		/// <summary>
		/// LPF 06dB
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgLPF06(Complex[] s_)
		{
			// 関数形
			//  H(s) = 1 / (S + 1)
			Complex a;
			for (int i = 0; i < 65; i++)
			{
				a = s_[i] + 1;;

				mg[i] = Complex.Abs(1 / a);
			}
		}

		/// <summary>
		/// LPF 12dB
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgLPF12(Complex[] s_)
		{
			// 関数形
			//  H(s) = 1 / (S * S + S * 1 / Q + 1)
			Complex a;
			for (int i = 0; i < 65; i++)
			{
				a = s_[i] * s_[i] + s_[i] * (1 / q) + 1;

				mg[i] = Complex.Abs(1 / a);
			}
		}

		/// <summary>
		/// HighSelving
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgHighShelving(Complex[] s_)
		{
			// 関数形
			// Gain>=0の時
			// H(s) = (S * S * SQRT(G) + S * SQRT(2) * SQRT(SQRT(G)) + 0) / (S * S + S * SQRT(2) + 1)
			// Gain<0の時
			// H(s) = (S * S + S * SQRT(2) + 1) / (S * S * SQRT(G) + S * SQRT(2) * SQRT(SQRT(G)) + 0)
			double gg = Math.Pow(10, Math.Abs(gain) / 20);

			Complex a, b;
			if (gain < 0)
			{
				for (int i = 0; i < 65; i++)
				{
					a = s_[i] * s_[i] + s_[i] * 2 + 1;
					b = s_[i] * s_[i] * gg + s_[i] * (2 * Math.Sqrt(gg)) + 1;

					mg[i] = Complex.Abs(a / b);
				}
			}
			else
			{
				for (int i = 0; i < 65; i++)
				{
					a = s_[i] * s_[i] * gg + s_[i] * (2 * Math.Sqrt(gg)) + 1;
					b = s_[i] * s_[i] + s_[i] * 2 + 1;

					mg[i] = Complex.Abs(a / b);
				}
			}
		}

		/// <summary>
		/// Low-shelving
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgLowShelving(Complex[] s_)
		{
			// 関数形
			// Gain>=0の時
			// H(s) =（S * S + S * SQRT(2) * SQRT(SQRT(G)) + SQRT(G))/（S * S + S * SQRT(2) + 1)
			// Gain<0の時
			// H(s) =（S * S + S * SQRT(2) + 1)/（S * S + S * SQRT(2) * SQRT(SQRT(G)) + SQRT(G))

			double gg = Math.Pow(10, Math.Abs(gain) / 20);

			Complex a, b;
			if (gain < 0)
			{
				for (int i = 0; i < 65; i++)
				{
					a = s_[i] * s_[i] + s_[i] * 2 + 1;
					b = s_[i] * s_[i] + s_[i] * (2 * Math.Sqrt(gg)) + gg;

					mg[i] = Complex.Abs(a / b);
				}
			}
			else
			{
				for (int i = 0; i < 65; i++)
				{
					a = s_[i] * s_[i] + s_[i] * (2 * Math.Sqrt(gg)) + gg;
					b = s_[i] * s_[i] + s_[i] * 2 + 1;

					mg[i] = Complex.Abs(a / b);
				}
			}
		}

		/// <summary>
		/// XOVER
		/// </summary>
		/// <create>2011/4/14</create>
		/// <update>2011/4/14</update>
		private void PEQ_Param2MgXOverLPF_BW24(Complex[] s_)
		{
			// 関数形
			// H(s)=(S * S + S * 1.30656 + 1) * (S * S + S * 0.5412 + 1)
			//  Note: 7/19のカットオフは-3dB固定で31.25Hz(fc=2*pi*fc;   dac=(fc/2/2/pi)*2 ex) fc=30.(5Hz)dac=61.03(Hz)六角以降が114Hz=2K(48k/21)
			//        then fc=6.28*30.52/48k=0.003996 dac=31.26
			//        BW12 HPF=0.7071          LPF=0.7071
			//        BW24 LPF/HPFは以下

			double[] db = { 1.30656, 0.5412 };

			Complex a, b;
			for (int i = 0; i < 65; i++)
			{
				// The stored values are divided into 1 here, so each biquad's damping term is
				// 1/db[k].
				a = s_[i] * s_[i] + s_[i] * (1 / db[0]) + 1;
				b = s_[i] * s_[i] + s_[i] * (1 / db[1]) + 1;
				// The two second-order sections are cascaded by multiplying them, which gives the
				// 24 dB/oct slope.
				mg[i] = Complex.Abs(1 / (a * b));

			}
		}

		#endregion
	}
}
