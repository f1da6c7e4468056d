/*
 * Computes per-unit steering delays and filters by running a SteeringDelayProcessor and then a
 * SteeringFilterProcessor, and exposes their results. Calculate must run the delay step first,
 * because the filter step takes the delay processor's AlphaDelay as input. The getters read the
 * two processors' current results and return 0 or null for an invalid unit index or when there are
 * no results. Copy and Release forward to both processors.
 */
using System;

using MELDARIA.ALControlLib.SteeringProcessorSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    #region  SteeringParameterProcessor
    /// <summary>
    /// ステアリングパラメータ処理クラス
    /// </summary>
    public sealed class SteeringParameterProcessor
    {
        private readonly SteeringDelayProcessor _delayProcessor = new SteeringDelayProcessor();
        private readonly SteeringFilterProcessor _filterProcessor = new SteeringFilterProcessor();

        #region プロパティ
        public UInt16[] SteeringDelay { get { return this._delayProcessor.SteeringDelay; } }
        public SteeringFilterProcessor.UnitSteeringFilterTAG[] SteeringFilters { get { return this._filterProcessor.Param; } }

        #endregion プロパティ
        #region コンストラクタ
        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// 領域の開放処理を実行する
        /// </summary>
        public void Release()
        {
            this._delayProcessor.Release();
            this._filterProcessor.Release();
        }

        /// <summary>
        /// ステアリングパラメータの算出処理を実行する
        /// </summary>
        /// <param name="delay_obj"></param>
        /// <param name="fir_obj"></param>
        /// <returns></returns>
        public bool Calculate(DelayParameter delay_obj, FirParameter fir_obj)
        {
            if (delay_obj == null || fir_obj == null)
            {
                return false;
            }

            // The unit count comes from the delay parameters alone, and the filter step is given
            // the same count.
            int unit_num = delay_obj.DriverUnitsCount;
            if (unit_num <= 0)
            {
                return false;
            }

            bool result;

            // If the delay step fails, the filter step is not run. If the filter step fails, the
            // delay results just computed stay in place while false is returned.
            result = this._delayProcessor.Calculate(delay_obj);
            if (result == false)
            {
                return false;
            }

            // AlphaDelay is read only here, after the delay calculation has succeeded.
            result = this._filterProcessor.Calculate(unit_num, fir_obj, this._delayProcessor.AlphaDelay);
            if (result == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ユニットのインデックスに対応したステアリングディレイを取得する
        /// </summary>
        /// <param name="unit_index">取得対象のユニットインデックス</param>
        /// <returns>ユニットインデックスのステアリングディレイ</returns>
        public UInt16 GetSteeringDelay(int unit_index)
        {
            // The delay processor decides whether the index is valid; an index it rejects, or a
            // null delay array, gives 0.
            if (this._delayProcessor.IsEnableIndex(unit_index) == false || this._delayProcessor.SteeringDelay == default(UInt16[]))
            {
                return 0;
            }
            else
            {
                return this._delayProcessor.SteeringDelay[unit_index];
            }
        }

        /// <summary>
        /// ユニットのインデックスに対応したステアリングフィルタを取得する
        /// </summary>
        /// <param name="unit_index">取得対象のユニットインデックス</param>
        /// <returns>ユニットインデックスのステアリングフィルタ</returns>
        public float[] GetSteeringFilter(int unit_index)
        {
            if (this._filterProcessor.IsEnableIndex(unit_index) == false || this._filterProcessor.Param == default(SteeringFilterProcessor.UnitSteeringFilterTAG[]))
            {
                return default(float[]);
            }
            else
            {
                // Returns the _filter array held in the filter processor's Param element itself,
                // not a copy.
                return this._filterProcessor.Param[unit_index]._filter;
            }
        }

        /// <summary>
        /// インスタンスの複製を実行する
        /// </summary>
        /// <param name="souce">複製対象</param>
        public void Copy(SteeringParameterProcessor souce)
        {
            // souce must not be null; its fields are read directly, so null throws
            // NullReferenceException.
            this._delayProcessor.Copy(souce._delayProcessor);
            this._filterProcessor.Copy(souce._filterProcessor);
        }

        #endregion メソッド
    }
    #endregion SteeringParameterProcessor
}
