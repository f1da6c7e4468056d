/*
 * Holds the parameter set for the steering simulation and exposes each group through read-only
 * properties that all read the one stored _param. A new instance, or a call to SetDefault, builds
 * a fresh set from the Constant values, stores it through Set and resets Unit to Meter. Set and
 * Get replace or read the whole set at once. SoundVelocity, SplMapWidth and SplMapHeight are
 * worked out from the stored set on every read, so they always follow whatever Set last stored.
 * Only Unit is persisted: Import reads it from a per-user registry value and Export writes it
 * there, and both ignore any registry error.
 */
using System;

using MELDARIA.ALControlLib.Common;

using Microsoft.Win32;

namespace MELDARIA.ALControlLib.AppParameterSection
{
    public sealed class SteeringSimulateParameter
    {
        /// <summary>
        /// 矢東コントロール アプリケーションパラメータ：首振りシミュレーション 定数
        /// </summary>
        public class Constant
        {
            /// <summary>
            /// Defaults that SetDefault copies into a fresh parameter set. Changing one here
            /// changes what every new instance and every SetDefault call starts with, but it does
            /// not change values already stored through Set.
            /// </summary>
            public const UInt64 SPEAKER_UNIT_SIZE_HEIGHT_DEFAULT = 895;
            public const UInt64 SPEAKER_UNIT_SIZE_WIDTH_DEFAULT = 255;

            /// <summary>
            /// SplMapHeight adds the y offset to the map height. With these defaults the canvas
            /// height is 300 + 5 = 305 and the width stays 800.
            /// </summary>
            public const UInt64 MAP_SIZE_Y_OFFSET_DEFAULT = 5;
            public const UInt64 MAP_SIZE_MAPSIZE_HEIGHT_DEFAULT = 300;
            public const UInt64 MAP_SIZE_MAPSIZE_WIDTH_DEFAULT = 800;

            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_DRIVER_UNITS_DISTANCE_DEFAULT = 111;

            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_FRONTTOPOFFSET_X_POS_DEFAULT = -9;
            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_FRONTTOPOFFSET_Y_POS_DEFAULT = -58;

            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_FRONTBOTTOMOFFSET_X_POS_DEFAULT = -9;
            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_FRONTBOTTOMOFFSET_Y_POS_DEFAULT = 58;

            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_BACKTOPOFFSET_X_POS_DEFAULT = 246;
            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_BACKTOPOFFSET_Y_POS_DEFAULT = -58;

            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_BACKBOTTOMOFFSET_X_POS_DEFAULT = 246;
            public const Int64 SPEAKER_UNIT_DETAIL_PARAM_BACKBOTTOMOFFSET_Y_POS_DEFAULT = 58;

            /// <summary>
            /// These three values feed SoundVelocity as (offset + coef × temperature) × 1000. With
            /// 331.5, 0.61 and 15 that is (331.5 + 9.15) × 1000 = 340650.
            /// </summary>
            public const double SOUND_VEROCITY_PARAM_CELSIUS_TEMPERATURE_DEFAULT = 15;
            public const double SOUND_VEROCITY_PARAM_OFFSET_DEFAULT = 331.5;
            public const double SOUND_VEROCITY_PARAM_COEF_DEFAULT = 0.61;

            public const double MISC_PARAM_MAX_SPL_DEFAULT = 140;
            public const double MISC_PARAM_DISTANCE_MEASURE_DEFAULT = 2000;
            public const int MISC_PARAM_OCTAVE_BAND_DEFAULT = 48;

            /// <summary>
            /// SetDefault copies the frequency and angle ranges as they are, with no check between
            /// start, end and count.
            /// </summary>
            public const int FREQ_PARAM_COUNT_DEFAULT = 481;
            public const int FREQ_PARAM_START_DEFAULT = 20;
            public const int FREQ_PARAM_END_DEFAULT = 20000;

            public const int ANGLE_PARAM_STEP_DEFAULT = 1;
            public const int ANGLE_PARAM_START_DEFAULT = 0;
            public const int ANGLE_PARAM_END_DEFAULT = 180;

            /// <summary>
            /// After a reset there is no computed data: both counts are zero and SetDefault sets
            /// the freqs, mags and phases arrays to null.
            /// </summary>
            public const int ARITHMETRIC_PARAM_FREQ_COUNT_DEFAULT = 0;
            public const int ARITHMETRIC_PARAM_ANGLE_COUNT_DEFAULT = 0;
        }

        public class RegSubKeyConstant
        {
            /// <summary>
            /// Name of the registry value that holds Unit. Import and Export both use it, so
            /// renaming it makes units saved earlier unreadable.
            /// </summary>
            public const string UNIT = "SteeringUnit";
        }

        /// <summary>
        /// The one stored parameter set. Every group property and derived value below reads from
        /// it, and only SetDefault and Set replace it.
        /// </summary>
        private SteeringSimulationParameterTAG _param;

        /// <summary>
        /// ユニット サイズ
        /// </summary>
        public ContentsSizeTAG SpeakerUnitSize { get { return _param.SpeakerUnitSize; } }

        /// <summary>
        /// マップ サイズ
        /// </summary>
        public MapContentsSizeTAG MapSize { get { return _param.MapSize; } }

        /// <summary>
        /// ユニット詳細 パラメータ
        /// </summary>
        public SpeakerUnitContentsParameterTAG SpeakerUnitDetailParam { get { return _param.SpeakerUnitDetailParam; } }

        /// <summary>
        /// 音速 パラメータ
        /// </summary>
        public SoundVerocityParameterTAG SoundVerocityParam { get { return _param.SoundVerocityParam; } }

        /// <summary>
        /// その他 パラメータ
        /// </summary>
        public SteeringSimulationMiscTAG MiscParam { get { return _param.MiscParam; } }

        /// <summary>
        /// 周波数 パラメータ
        /// </summary>
        public SteeringSimulationFrequencyTAG FreqParam { get { return _param.FreqParam; } }

        /// <summary>
        /// 角度 パラメータ
        /// </summary>
        public SteeringSimulationAngleTAG AngleParam { get { return _param.AngleParam; } }

        /// <summary>
        /// 演算 パラメータ
        /// </summary>
        public SteeringSimulationArithmeticTAG ArithmetricParam { get { return _param.ArithmetricParam; } }

        // カウンター作成後、整音音圧マップ画面で利用するため、余分に取得() 下部に続く...
        /// <summary>
        /// 首振りシミュレーション 音圧分布マップ キャンパス幅
        /// </summary>
        public UInt64 SplMapWidth { get { return _param.MapSize.MapSize.width; } }

        /// <summary>
        /// 首振りシミュレーション 音圧分布マップ キャンパス高
        /// </summary>
        public UInt64 SplMapHeight { get { return _param.MapSize.MapSize.height + _param.MapSize.y_offset; } }
        // カウンター作成後、整音音圧マップ画面で利用するため、余分に取得(ここまで)

        // 音速
        /// <summary>
        /// 音速(計算済み)
        /// </summary>
        public double SoundVelocity { get { return ((SoundVerocityParam.offset + SoundVerocityParam.coef * SoundVerocityParam.celsius_temperature) * 1000.0); } }

        // 距離単位
        /// <summary>
        /// 距離単位切替(UI用)
        /// </summary>
        public SteeringDistanceUnit Unit { get;set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SteeringSimulateParameter()
        {
            // Calling SetDefault here means every instance has a complete set and a Unit of Meter
            // before Import or Set is used.
            SetDefault();
        }

        /// <summary>
        /// 初期化 ※モデライザ¥ip.drv.ini参照
        /// </summary>
        public void SetDefault()
        {
            // The set is built in a local variable and stored through Set at the end, so _param is
            // replaced in a single assignment rather than field by field.
            SteeringSimulationParameterTAG param = new SteeringSimulationParameterTAG();

            param.SpeakerUnitSize.height = Constant.SPEAKER_UNIT_SIZE_HEIGHT_DEFAULT;
            param.SpeakerUnitSize.width = Constant.SPEAKER_UNIT_SIZE_WIDTH_DEFAULT;

            param.MapSize.y_offset = Constant.MAP_SIZE_Y_OFFSET_DEFAULT;
            param.MapSize.MapSize.height = Constant.MAP_SIZE_MAPSIZE_HEIGHT_DEFAULT;
            param.MapSize.MapSize.width = Constant.MAP_SIZE_MAPSIZE_WIDTH_DEFAULT;

            param.SpeakerUnitDetailParam.driver_units_distance = Constant.SPEAKER_UNIT_DETAIL_PARAM_DRIVER_UNITS_DISTANCE_DEFAULT;

            param.SpeakerUnitDetailParam.FrontTopOffset.x_pos = Constant.SPEAKER_UNIT_DETAIL_PARAM_FRONTTOPOFFSET_X_POS_DEFAULT;
            param.SpeakerUnitDetailParam.FrontTopOffset.y_pos = Constant.SPEAKER_UNIT_DETAIL_PARAM_FRONTTOPOFFSET_Y_POS_DEFAULT;
            param.SpeakerUnitDetailParam.FrontBottomOffset.x_pos = Constant.SPEAKER_UNIT_DETAIL_PARAM_FRONTBOTTOMOFFSET_X_POS_DEFAULT;
            param.SpeakerUnitDetailParam.FrontBottomOffset.y_pos = Constant.SPEAKER_UNIT_DETAIL_PARAM_FRONTBOTTOMOFFSET_Y_POS_DEFAULT;

            param.SpeakerUnitDetailParam.BackTopOffset.x_pos = Constant.SPEAKER_UNIT_DETAIL_PARAM_BACKTOPOFFSET_X_POS_DEFAULT;
            param.SpeakerUnitDetailParam.BackTopOffset.y_pos = Constant.SPEAKER_UNIT_DETAIL_PARAM_BACKTOPOFFSET_Y_POS_DEFAULT;

            param.SpeakerUnitDetailParam.BackBottomOffset.x_pos = Constant.SPEAKER_UNIT_DETAIL_PARAM_BACKBOTTOMOFFSET_X_POS_DEFAULT;
            param.SpeakerUnitDetailParam.BackBottomOffset.y_pos = Constant.SPEAKER_UNIT_DETAIL_PARAM_BACKBOTTOMOFFSET_Y_POS_DEFAULT;

            param.SoundVerocityParam.celsius_temperature = Constant.SOUND_VEROCITY_PARAM_CELSIUS_TEMPERATURE_DEFAULT;
            param.SoundVerocityParam.offset = Constant.SOUND_VEROCITY_PARAM_OFFSET_DEFAULT;
            param.SoundVerocityParam.coef = Constant.SOUND_VEROCITY_PARAM_COEF_DEFAULT;

            param.MiscParam.max_spl = Constant.MISC_PARAM_MAX_SPL_DEFAULT;
            param.MiscParam.distance_measure = Constant.MISC_PARAM_DISTANCE_MEASURE_DEFAULT;
            param.MiscParam.octave_band = Constant.MISC_PARAM_OCTAVE_BAND_DEFAULT;

            param.FreqParam.count = Constant.FREQ_PARAM_COUNT_DEFAULT;
            param.FreqParam.start = Constant.FREQ_PARAM_START_DEFAULT;
            param.FreqParam.end = Constant.FREQ_PARAM_END_DEFAULT;

            param.AngleParam.step = Constant.ANGLE_PARAM_STEP_DEFAULT;
            param.AngleParam.start = Constant.ANGLE_PARAM_START_DEFAULT;
            param.AngleParam.end = Constant.ANGLE_PARAM_END_DEFAULT;

            param.ArithmetricParam.freq_count = Constant.ARITHMETRIC_PARAM_FREQ_COUNT_DEFAULT;
            param.ArithmetricParam.angle_count = Constant.ARITHMETRIC_PARAM_ANGLE_COUNT_DEFAULT;
            param.ArithmetricParam.freqs = null;
            param.ArithmetricParam.mags = null;
            param.ArithmetricParam.phases= null;

            this.Set(ref param);

            // Unit is assigned separately because it is not part of the stored parameter set. This
            // is the value that remains when Import later finds nothing in the registry.
            this.Unit = SteeringDistanceUnit.Meter;
            return;
        }

        public void Import()
        {
            // レジストリから読込
            try
            {
                // OpenSubKey returns null when the key is absent, and GetValue returns null when
                // the value is missing. In either case the next step throws, the empty catch
                // swallows the exception, and Unit keeps its previous value.
                using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL"))
                {
                    // The stored DWORD comes back boxed as an int and is unboxed straight to
                    // SteeringDistanceUnit. Any number is accepted, including one that matches no
                    // defined member.
                    this.Unit = (SteeringDistanceUnit)registryKey.GetValue(RegSubKeyConstant.UNIT);
                }
            }
            catch
            {
            }
            return;
        }

        public void Export()
        {
            // レジストリへ書出
            try
            {
                // CreateSubKey opens the key, or creates it when it is absent. Any failure to open
                // or write is swallowed, and nothing is reported to the caller.
                using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL"))
                {
                    // Writing the enum as a DWORD lets Import unbox it back as an int.
                    registryKey.SetValue(RegSubKeyConstant.UNIT, this.Unit, RegistryValueKind.DWord);
                }
            }
            catch
            {
            }
            return;
        }

        /// <summary>
        /// 設定
        /// </summary>
        public void Set(ref SteeringSimulationParameterTAG param)
        {
            // Replaces the whole set. SoundVelocity, SplMapWidth and SplMapHeight reflect the new
            // values on their next read.
            this._param = param;
        }
        /// <summary>
        /// 取得
        /// </summary>
        public SteeringSimulationParameterTAG Get()
        {
            return this._param;
        }
    }
}
