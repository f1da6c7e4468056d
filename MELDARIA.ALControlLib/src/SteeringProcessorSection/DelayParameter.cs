/*
 * Computes a delay for each driver unit of a line of speaker units from a steering angle and a
 * beam width, and stores it in Delay. Calculate reallocates Delay for the unit count, adds a
 * linear steering delay from CalculateDelay to a curved spread from CalculateClothoid, and shifts
 * the sum so that its smallest value is zero. In multi-steering mode each half of the line gets
 * its own beam, and AddDelayMultiSteering joins the end of the first half to the start of the
 * second before the final shift. Unit counts that are not positive multiples of 4 are refused and
 * leave Delay null.
 */
using System;
using System.Linq;

using System.Xml.Serialization;

using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    public sealed class DelayParameter
    {
        public struct ParameterTAG
        {
            public double speaker_unit_height;
            public double sound_verocity;
            public bool is_multi_steering;
            public SteeringBeamTAG first_beam;
            public SteeringBeamTAG second_beam;
        }

        private int _unitNum = 0;
        /// <summary>
        /// Zero whenever Delay is null, because Prepare and Release set both together.
        /// </summary>
        public int DriverUnitsCount { get { return _unitNum; } }
        public double[] Delay { get; private set; }

        /// <summary>
        /// Copy of the caller's parameters, read by the helper methods and replaced on each
        /// Calculate.
        /// </summary>
        private ParameterTAG _param;

        public DelayParameter()
        {
            this.Release();
        }

        /// <summary>
        /// 計算のための領域を確保
        /// </summary>
        public void Prepare(int unit_num)
        {
            this.Release();

            // Release has already run, so a refused count leaves no array from an earlier call
            // behind.
            if (this.IsEnableUnitNum(unit_num) == false)
            {
                return;
            }

            //ユニット数はメンバに保存する
            _unitNum = unit_num;

            //領域生成
            Delay = new double[unit_num];
        }

        /// <summary>
        /// 確保した場所の解放など後始末
        /// </summary>
        public void Release()
        {
            _unitNum = 0;
            Delay = null;
        }

        /// <summary>
        /// ディレイ計算
        /// </summary>
        public bool Calculate(int unit_num, ref ParameterTAG param)
        {
            // Prepare always reallocates, so results from an earlier call are discarded even when
            // the unit count is the same.
            this.Prepare(unit_num);    //内部で配列の準備
            //エラーチェック
            if ((_unitNum <= 0) || (this.Delay == null))
            {
                return false;
            }

            // The struct is copied into _param; nothing is written back to the caller through ref.
            _param = param;

            double[] delay_multi;
            double[] dispersion;
            double[] dispersion2;

            //マルチステアリングなしの時
            if (_param.is_multi_steering == false)
            {
                //計算実施
                dispersion = new double[_unitNum];
                CalculateDelay(_unitNum, Delay, _param.first_beam._angle);

                CalculateClothoid(_unitNum, dispersion, _param.first_beam._band);

                //合計をセットする
                AddDelay(dispersion);
            }
            //マルチステアリングありの時
            else
            {
                // The helpers fill their arrays only when half_unit_num is itself a multiple of 4,
                // so full results need unit_num to be a multiple of 8; with 12 units, the halves
                // of 6 leave those arrays at zero.
                int half_unit_num = _unitNum / 2;
                delay_multi = new double[half_unit_num];
                dispersion = new double[half_unit_num];
                dispersion2 = new double[half_unit_num];

                //計算実施
                CalculateDelay(half_unit_num, Delay, _param.first_beam._angle);
                CalculateClothoid(half_unit_num, dispersion, _param.first_beam._band);

                // The second beam goes into its own buffer, which AddDelayMultiSteering copies
                // into the upper half of Delay; the first beam above filled only the lower half.
                CalculateDelay(half_unit_num, delay_multi, _param.second_beam._angle);
                CalculateClothoid(half_unit_num, dispersion2, _param.second_beam._band);

                //合計をセットする
                AddDelayMultiSteering(delay_multi, dispersion, dispersion2);
            }

            return true;
        }

        /// <summary>
        /// ステアリング角度よりディレイ値を算出
        /// </summary>
        /// <param name="unit_num">計算に使うユニット数</param>
        /// <param name="delay">計算に使うユニット数にあわせた配列</param>
        private bool CalculateDelay(int unit_num, double[] delay, double beam_angle)
        {
            //エラーチェック
            if ((IsEnableUnitNum(unit_num) == false) || (delay == null))
            {
                return false;
            }

            {
                //ディレイ０に初期化
                for (int i = 0; i < unit_num; ++i)
                {
                    delay[i] = (double)0;
                }
            }

            // A zero angle leaves every steering delay at zero, so only the clothoid spread shapes
            // the result.
            if (beam_angle == 0.0)
            {
                return true;
            }

            //左向きステアリング
            if (beam_angle < 0.0)
            {
                //左向きはディレイ0から算出される時間だけ進んでから放音スタート
                for (int i = 1; i < unit_num; ++i)
                {
                    // When the Sin term is negative, the leading minus makes the delays grow with
                    // the index, starting from 0 at unit 0.
                    delay[i] = -(_param.speaker_unit_height * (double)i  * Math.Sin(SteeringUtilityProcessor.deg2rad(beam_angle)) / _param.sound_verocity);
                }
            }
            //右向き
            else
            {
                //右向きは一番右側はディレイ0で
                //それ以外からの出力は最初に右で出力する音が始端音より遅れるように右周りに出力する
                delay[unit_num - 1] = 0.0;

                for (int i = unit_num - 2; i >= 0; --i)
                {
                    // Mirror of the left case, counted from the last unit: with 4 units and k =
                    // speaker_unit_height times the Sin term divided by sound_verocity, the delays
                    // are 3k, 2k, k and 0 from index 0.
                    delay[i] = (_param.speaker_unit_height * (double)(unit_num - 1 - i ) * Math.Sin(SteeringUtilityProcessor.deg2rad(beam_angle)) / _param.sound_verocity);
                }
            }
            return true;
        }

        /// <summary>
        /// ビーム幅より台形分散を算出
        /// </summary>
        /// <param name="unit_num">計算に使うユニット数</param>
        /// <param name="dispersion">計算に使うユニット数にあわせた配列</param>
        private bool CalculateClothoid(int unit_num, double[] dispersion, double beam_band)
        {
            //エラーチェック
            if ((IsEnableUnitNum(unit_num) == false) || (dispersion == null))
            {
                return false;
            }

            double[] increment_angle = new double[unit_num];
            double[] accumulation_angle = new double[unit_num];

            //ディレイ０に初期化
            for (int i = 0; i < unit_num; ++i)
            {
                increment_angle[i] = (double)0;
                accumulation_angle[i] = (double)0;
                dispersion[i] = (double)0;
            }

            // The denominator is 2n³ + 3n² − 5n + 6; for 4 units it is 128 + 48 − 20 + 6 = 162, so
            // angle = 12 × beam_band / 162.
            double angle = (beam_band * (double)12) / (((double)2 * Math.Pow((double)unit_num, 3.0))
                                                      + ((double)3 * Math.Pow((double)unit_num, 2.0))
                                                      - ((double)5 * unit_num) + (double)6);
            for (int i = 1; i < unit_num; ++i)
            {
                // i * (i + 1) / 2 is always a whole number, so the integer division loses nothing:
                // the increments are 1, 3 and 6 times angle for i = 1, 2, 3, and the accumulated
                // angles are 1, 4 and 10 times angle.
                increment_angle[i] = angle * (i * (i + 1) / 2);
                accumulation_angle[i] = accumulation_angle[i - 1] + increment_angle[i];
            }

            for (int i = 0; i < unit_num; ++i)
            {
                if (i == 0)
                {
                    dispersion[i] = 0.0;
                }
                else
                {
                    // Each unit adds one unit height times the Sin of its accumulated angle, so
                    // the spread bends further with each unit, starting from 0 at unit 0.
                    dispersion[i] = dispersion[i - 1] + _param.speaker_unit_height * Math.Sin(SteeringUtilityProcessor.deg2rad(accumulation_angle[i]));
                }
            }

            for (int i = 0; i < unit_num; ++i)
            {
                // Dividing by sound_verocity turns these distances into times, so they can be
                // added to the steering delays.
                dispersion[i] /= _param.sound_verocity;
            }

            return true;
        }

        /// <summary>
        /// ディレイ値をセットする
        /// </summary>
        private bool AddDelay(double[] dispersion)
        {
            if (dispersion == null)
            {
                return false;
            }

            // Delay still holds the steering delays from CalculateDelay, so each entry becomes
            // steering delay plus spread.
            for (int i = 0; i < _unitNum; ++i)
            {
                Delay[i] += dispersion[i];
            }

            // Subtracting the minimum makes the earliest unit start at 0 and keeps every delay
            // non-negative, without changing the gaps between units.
            double min_val = Delay.Min();

            for (int i = 0; i < _unitNum; ++i)
            {
                Delay[i] -= min_val;
            }

            return true;
        }

        /// <summary>
        /// マルチステアリング時のデュレイ値をセットする
        /// 最小のビーム始端を０とし、それにあわせた値になっているかどうかは不明
        /// 普通ありえない設定なので。
        /// </summary>
        private bool AddDelayMultiSteering(double[] delay_multi, double[] dispersion, double[] dispersion2)
        {
            //エラーチェック
            if ((IsEnableUnitNum(_unitNum) == false) || (delay_multi == null) || (dispersion == null) || (dispersion2 == null))
            {
                return false;
            }

            int half_num = _unitNum / 2;

            //加算
            double[] add_buf = new double[half_num];
            for (int i = 0; i < half_num; ++i)
            {
                add_buf[i] = Delay[i] + dispersion[i];
                // delay_multi belongs to the caller and is updated in place.
                delay_multi[i] += dispersion2[i];
            }

            //マルチステアリング絶対始端補正
            //１st側始端が２nd側より遅い場合
            if (add_buf[half_num - 1] > delay_multi[0])
            {
                // When the last unit of the first half fires later than the first unit of the
                // second half, the second half is pushed back by the gap; for example, 0.5 against
                // 0.2 adds 0.3 to every second-half value.
                double add_val = add_buf[half_num - 1] - delay_multi[0];
                for (int i = 0; i < half_num; ++i)
                {
                    delay_multi[i] += add_val;
                }
            }
            //２nd側始端が１st側より遅い場合
            else
            {
                // Otherwise the first half is pushed back, so in both cases add_buf[half_num - 1]
                // ends up equal to delay_multi[0].
                double add_val = delay_multi[0] - add_buf[half_num - 1];
                for (int i = 0; i < half_num; ++i)
                {
                    add_buf[i] += add_val;
                }
            }

            for (int i = 0; i < half_num; ++i)
            {
                Delay[i] = add_buf[i];
            }

            for (int i = half_num; i < _unitNum; ++i)
            {
                // The upper half takes the second beam in order, so Delay[half_num] holds
                // delay_multi[0].
                Delay[i] = delay_multi[i - half_num];
            }

            //最小値を０にする
            double min_val = Delay.Min();
            // Same final shift as AddDelay: the smallest delay across both halves becomes 0.
            for (int i = 0; i < _unitNum; ++i)
            {
                Delay[i] -= min_val;
            }

            return true;
        }

        /// <summary>
        /// ユニット数が計算に耐えられるか
        /// </summary>
        private bool IsEnableUnitNum(int unit_num)
        {
            //4の倍数以外は無効
            if ((unit_num <= 0) || ((unit_num % 4) != 0))
            {
                // Zero, negative counts and counts such as 6 or 10 are refused, while 4, 8 and 12
                // pass.
                return false;
            }
            return true;

        }
    }
}
