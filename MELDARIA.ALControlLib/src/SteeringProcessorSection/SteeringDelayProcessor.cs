/*
 * Turns per-driver delay values into whole sample counts and fractional remainders, using a factor
 * of 48000. Calculate first resizes both tables to the driver count through Prepare, which calls
 * Release before allocating. While the tables are unallocated, UnitNum reports 0, so IsEnableIndex
 * rejects every index. Copy gives this object its own arrays with the source's contents.
 */
using System;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    /// <summary>
    /// 遅延値からパラメータ値を計算するクラス
    /// </summary>
    public sealed class SteeringDelayProcessor
    {
        /// <summary>
        /// 遅延テーブル
        /// </summary>
        public ushort[] SteeringDelay { get; private set; }

        /// <summary>
        /// 小数点以下の遅延テーブル
        /// </summary>
        public double[] AlphaDelay { get; private set; }

        private int UnitNum
        {
            get
            {
                // Both tables must be allocated; if either is null, the count is 0.
                if (this.AlphaDelay == null || this.SteeringDelay == null)
                    return 0; //メモリ未準備

                return this.AlphaDelay.Length;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SteeringDelayProcessor()
        {
            this.Release();
        }

        /// <summary>
        /// ドライバユニット数確定
        /// </summary>
        /// <param name="unit_num"></param>
        public void Prepare(int unit_num)
        {
            this.Release();

            // A count of 0 or less leaves both tables null after Release.
            if (unit_num <= 0)
                return;

            this.AlphaDelay = new Double[unit_num];
            this.SteeringDelay = new UInt16[unit_num];
        }

        /// <summary>
        /// リソースを解放
        /// </summary>
        public void Release()
        {
            this.AlphaDelay = null;
            this.SteeringDelay = null;
        }

        /// <summary>
        /// 各ドライバ別のパラメータ値を求める
        /// </summary>
        /// <param name="delay_obj"></param>
        /// <returns></returns>
        public bool Calculate(DelayParameter delay_obj)
        {
            if (delay_obj == null)
                return false;

            //遅延テーブルから、パラメータ値を計算する
            int delayNum = delay_obj.DriverUnitsCount;
            // Returning here leaves the previous tables and results untouched.
            if (delayNum <= 0 || delay_obj.Delay == null)
                return false;

            // Earlier results are discarded from here on, so a Calculate that reaches this point
            // always replaces them.
            this.Prepare(delayNum);

            for (int loop = 0; loop < delayNum; loop++)
            {
                // Delay must hold at least delayNum values. For example, 0.0010005 * 48000 =
                // 48.024, which gives SteeringDelay 48 and AlphaDelay about 0.024.
                double secDelay = delay_obj.Delay[loop] * Constant.DELAY_COEF;
                int uiSample = (int)secDelay;
                this.SteeringDelay[loop] = (ushort)(uiSample);
                this.AlphaDelay[loop] = secDelay - uiSample;
            }

            return true;

        }

        /// <summary>
        /// インデックスが有効な値か調べます
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Boolean IsEnableIndex(int index)
        {
            // A valid index runs from 0 to UnitNum - 1; when the tables are unallocated, every
            // index is rejected.
            if (this.UnitNum <= 0 || index < 0 || index >= this.UnitNum)
                return false;

            return true;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="souce"></param>
        public void Copy(SteeringDelayProcessor souce)
        {
            if (souce.AlphaDelay == null)
                this.AlphaDelay = null;
            else
            {
                // New arrays are allocated, so later changes to the source's tables do not show up
                // here. A null table in the source makes this one null too.
                this.AlphaDelay = new Double[souce.AlphaDelay.Length];
                souce.AlphaDelay.CopyTo(this.AlphaDelay, 0);
            }

            if (souce.SteeringDelay == null)
                this.SteeringDelay = null;
            else
            {
                this.SteeringDelay = new UInt16[souce.SteeringDelay.Length];
                souce.SteeringDelay.CopyTo(this.SteeringDelay, 0);
            }
        }

        public class Constant
        {
            /// <summary>
            /// 遅延時間に掛ける係数
            /// </summary>
            public const double DELAY_COEF = 48000.0f;
        }

    }//Classの終了
}
