/*
 * Holds the working values for the sound-pressure steering view: a frequency, an SPL range
 * maximum, an SPL range volume and a CD flag. The constructor applies the defaults from Constant
 * through SetDefault.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// プロジェクトパラメータ：音圧ステアリング情報
    /// </summary>
    public sealed class SteeringWorkParameter
    {
        /// <summary>
        /// 矢東コントロール プロジェクトパラメータ：音圧ステアリング情報 定数
        /// </summary>
        public class Constant
        {
            /// <summary>
            /// 周波数の既定値
            /// </summary>
            public const UInt32 FREQUENCY_DEFAULT = 2000;
            /// <summary>
            /// 規定SPLレンジのMaxの既定値
            /// </summary>
            public const Int32 SPL_RANGE_MAX_DEFAULT = 120;
            /// <summary>
            /// 規定SPLレンジの音量の既定値
            /// </summary>
            public const Int32 SPL_RANGE_VOLUME_DEFAULT = 35;
            /// <summary>
            /// 水平中心ゼロオフセットの既定値
            /// </summary>
            public const Int64 HORIZONTAL_ZERO_OFFSET_DEFAULT = 0;
            /// <summary>
            /// 垂直中心ゼロオフセットの既定値
            /// </summary>
            public const Int64 VIRTICAL_ZERO_OFFSET_DEFAULT = 0;
        }

        #region Properties

        /// <summary>
        /// 周波数
        /// </summary>
        public UInt32 Frequency { get; set; }

        /// <summary>
        /// 規定SPLレンジのMax
        /// </summary>
        public Int32 SplRangeMax { get; set; }

        /// <summary>
        /// 規定SPLレンジの音量
        /// </summary>
        public Int32 SplRangeVolume { get; set; }

        /// <summary>
        /// CD有効フラグ
        /// </summary>
        public bool IsEnableCD { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SteeringWorkParameter()
        {
            // With these defaults a new instance starts at frequency 2000, SPL range maximum 120
            // and volume 35.
            this.SetDefault();
        }
        /// <summary>
        /// 複製
        /// </summary>
        /// <param name="parameterClass">複製元</param>
        /// <returns>実行結果</returns>
        public Boolean Copy(SteeringWorkParameter parameterClass)
        {
            // A null source returns false and changes nothing.
            if (parameterClass == null)
            {
                return (false);
            }
            // Only Frequency, SplRangeMax and SplRangeVolume are taken from the source. IsEnableCD
            // keeps this instance's own value.
            this.Frequency = parameterClass.Frequency;
            this.SplRangeMax = parameterClass.SplRangeMax;
            this.SplRangeVolume = parameterClass.SplRangeVolume;
            return (true);
        }
        /// <summary>
        /// 設定（初期化）
        /// </summary>
        public void SetDefault()
        {
            // SetDefault assigns the same three values and does not touch IsEnableCD. After a
            // reset that flag still holds whatever it held before, which is false on a new
            // instance.
            this.Frequency = SteeringWorkParameter.Constant.FREQUENCY_DEFAULT;
            this.SplRangeMax = SteeringWorkParameter.Constant.SPL_RANGE_MAX_DEFAULT;
            this.SplRangeVolume = SteeringWorkParameter.Constant.SPL_RANGE_VOLUME_DEFAULT;
        }
    }
}
