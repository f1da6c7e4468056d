/*
 * Computes an SPL map for one stack at one frequency from several complex maps. Composite checks
 * its inputs, calls Prepare to allocate the per-speaker weight array _filterF, and fills the
 * weights in CalculateFilterF. It then sums the weighted complex maps cell by cell in
 * CompositeComplexMap and converts each summed cell to a power value in spl_map through
 * ComplexMap2SplMap. _filterF is the state shared between these steps, so Prepare has to run
 * before the weights are written.
 */
using System;
using System.Threading.Tasks;
using System.Numerics;

using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
	sealed public class SteeringCompositionProcessor
	{
		private Complex[] _filterF;

		#region パブリック関数

		//事前処理
		public void Prepare()
		{
			//念のためクリア
			Release();

			//スピーカ数分の配列数を作る
			_filterF = new Complex[4];
		}

		//後処理
		public void Release()
		{
			_filterF = null;
		}
		#endregion

		#region パブリック関数
		/// <summary>
		/// Returns false at the first failing step; spl_map is written only in the last step, so an
		/// earlier failure leaves it untouched.
		/// </summary>
		public bool Composite(UInt16 stack_id, UInt32 freq, ComplexMapManager maps, SplMapInformation spl_map)
		{
			if (maps == null || spl_map == null)
			{
				return false;
			}

			if (maps.ComplexMapCount <= 0)
			{
				return false;
			}

			//事前処理
			Prepare();

			//フィルタ係数の決定
			Boolean ret = CalculateFilterF(stack_id, freq);
			if (ret == false)
			{
				return false;
			}

			//合成する
			var composited_map = new ComplexMapInformation();
			ret = CompositeComplexMap(maps, composited_map);
			if (ret == false)
			{
				return false;
			}

			//同周波数の合成複素マップからPowMapを算出する
			return ComplexMap2SplMap(freq, composited_map, spl_map);
		}

		#endregion

		#region プライベート関数

		private Boolean ComplexMap2SplMap(UInt32 freq, ComplexMapInformation src_map, SplMapInformation spl_map)
		{
			if (src_map == null || spl_map == null)
			{
				return false;
			}

			if (src_map.ComplexMap == null)
			{
				return false;
			}

			var steering_parameter = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;
			var spl_map_h = (Int32)steering_parameter.SplMapHeight;
			var spl_map_w = (Int32)steering_parameter.SplMapWidth;

			//並列処理設定
			var parallel_option = new ParallelOptions();
			// Uses all but one processor, never fewer than one: 8 cores give 7, and a single core
			// gives 1.
			parallel_option.MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - 1);//指定したスレッドの上限であり、必ずしも使われるわけではない。

			// Each parallel iteration handles one row wk_v and writes only cells in that row, so
			// rows need no locking.
			Parallel.For(0, spl_map_h, parallel_option, (wk_v) =>
			{
				//変化分の高さから
				for (Int32 u = 0; u < spl_map_w; u++)
				{
					//複素マップをもとにスプレッドマップを作成する
					spl_map.SetSpl(u, wk_v, freq, SteeringUtilityProcessor.calculatePow(src_map.ComplexMap[u, wk_v].Real, src_map.ComplexMap[u, wk_v].Imaginary));
				}
			});

			return true;
		}

		private Boolean CompositeComplexMap(ComplexMapManager maps, ComplexMapInformation composited_map)
		{
			if (maps == null || composited_map == null || _filterF == null)
			{
				return false;
			}

			if (maps.ComplexMapCount <= 0 || composited_map.ComplexMap == null)
			{
				return false;
			}

			var steering_parameter = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;
			var spl_map_h = (Int32)steering_parameter.SplMapHeight;
			var spl_map_w = (Int32)steering_parameter.SplMapWidth;

			//合成対象のマップ数を取得
			var map_cnt = maps.ComplexMapCount;

			//並列処理設定
			var parallel_option = new ParallelOptions();
			parallel_option.MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - 1);//指定したスレッドの上限であり、必ずしも使われるわけではない。

			Parallel.For(0, spl_map_h, parallel_option, (wk_v) =>
			{
				//変化分の高さから
				for (Int32 u = 0; u < spl_map_w; u++)
				{
					//合成複素マップの初期化
					composited_map.ComplexMap[u, wk_v] = 0;

					double wk_real = 0;
					double wk_imaginary = 0;

					//フィルタ係数の決定数分まわす
					for (Int32 i = 0; i < map_cnt; i++)
					{
						//i番目のマップ取得
						ComplexMapInformation wk_map = maps.GetComplexMap(i);

						// Missing maps are skipped and contribute nothing to the sum.
						if (wk_map == null)
						{
							continue;
						}

						//合成する
						var c = _filterF[i] * wk_map.ComplexMap[u, wk_v];

						// With unit weights, two maps holding 1+2i and 3−1i at a cell sum to 4+1i.
						wk_real += c.Real;
						wk_imaginary += c.Imaginary;
					}

					//対象座標に合成して代入
					composited_map.ComplexMap[u, wk_v] = new Complex(wk_real, wk_imaginary);
				}
			});

			return true;
		}

		private Boolean CalculateFilterF(UInt16 stack_id, UInt32 freq)
		{
			StackInformation stack;
			try
			{
				// A lookup that throws is treated like a missing stack and reported as false.
				stack = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.StackManager.ListFind(stack_id);
			}
			catch (Exception)
			{
				return false;
			}

			if (stack == null)
			{
				return false;
			}

			//スタックのスピーカ数が0または、配列がnullの場合はエラー
			if (stack._speakerCnt <= 0 || stack._speaker == null)
			{
				return false;
			}

			var filter_processor = new FilterFProcessor();

			for (Int32 i = 0; i < stack._speakerCnt; i++)
			{
				// Each speaker weight is set to 1+0i, so the composite is the plain sum of the
				// maps.
				_filterF[i] = new Complex(1.0, 0);
			}

			return true;
		}
		#endregion
	}
}
