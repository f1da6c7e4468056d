/*
 * Names the ids and value ranges that the project file reader checks. EnumParaGeterID takes every
 * block id from ControlParameterFormatProcessor.ControlFilterTypeConstant, the same source the
 * writer uses, so a block read back is recognized by the id it was written with; ERROR is the
 * invalid-filter id. The remaining enums fix the routing mode byte, the steering channel bounds,
 * the speaker and steering EQ number bounds, and the first matrix output channel.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// プロジェクトファイルのパラメータブロックID。書込み側(ControlParameterFormatProcessor)が書く
    /// ブロックヘッダと同じ値で、読込み時の判別に使う。
    /// </summary>
    internal enum EnumParaGeterID : ushort
    {
        ERROR = ControlParameterFormatProcessor.ControlFilterTypeConstant.INVALID_FILTER,
        POM_VOLUME = ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_POWER_ON_MEMORY,
        SPK_MUTE = ControlParameterFormatProcessor.ControlFilterTypeConstant.MUTE,
        SPK_GAIN = ControlParameterFormatProcessor.ControlFilterTypeConstant.GAIN,
        SPK_FILTER1 = ControlParameterFormatProcessor.ControlFilterTypeConstant.LPF_HPF,
        SPK_EQ = ControlParameterFormatProcessor.ControlFilterTypeConstant.EQ,
        SPK_COMP = ControlParameterFormatProcessor.ControlFilterTypeConstant.COMP,
        SPK_BCOMP1 = ControlParameterFormatProcessor.ControlFilterTypeConstant.BAND_COMP,
        SPK_DELAY = ControlParameterFormatProcessor.ControlFilterTypeConstant.DELAY,
        /// <summary>
        /// SPK_MIXER carries the id of the system link delay block, not of a mixer block.
        /// </summary>
        SPK_MIXER = ControlParameterFormatProcessor.ControlFilterTypeConstant.SYSTEM_LINK_DELAY,
        /// <summary>
        /// The steering blocks have ids of their own, separate from the speaker blocks above.
        /// </summary>
        SPEAKER_STEERING_GAIN = ControlParameterFormatProcessor.ControlFilterTypeConstant.STEERING_GAIN,
        SPEAKER_STEERING_EQ = ControlParameterFormatProcessor.ControlFilterTypeConstant.STEERING_EQ,
        SPEAKER_STEERING_DELAY = ControlParameterFormatProcessor.ControlFilterTypeConstant.STEERING_DELAY,
        SPEAKER_STEERING_FIR = ControlParameterFormatProcessor.ControlFilterTypeConstant.STEERING_FILTER,
        SPEAKER_STEERING_COMP = ControlParameterFormatProcessor.ControlFilterTypeConstant.STEERING_COMP,
        IN_AUMIX = ControlParameterFormatProcessor.ControlFilterTypeConstant.AUTO_MIX,
        IN_GATE = ControlParameterFormatProcessor.ControlFilterTypeConstant.GATE,
        IN_DUCKER = ControlParameterFormatProcessor.ControlFilterTypeConstant.DUCKER,
        IN_FADER = ControlParameterFormatProcessor.ControlFilterTypeConstant.FADER,
        MX_MATRIX = ControlParameterFormatProcessor.ControlFilterTypeConstant.MATRIX,
        IN_SELECTOR = ControlParameterFormatProcessor.ControlFilterTypeConstant.PROCESSOR_INPUT_SELECTOR,
        CO_IN_SELECTOR = ControlParameterFormatProcessor.ControlFilterTypeConstant.COBRA_INPUT_SELECTOR,
        CO_OUT_SELECTOR = ControlParameterFormatProcessor.ControlFilterTypeConstant.COBRA_OUTPUT_SELECTOR,
        /// <summary>
        /// CO_BUNDLE shares its id with DeviceFunctionIndex.FUNC_SRD_08_COBRANET_FILTER_LOAD, and
        /// STATIC_COBRA_BUNDLE shares its id with FUNC_SRD_08_COBRANET_FILTER_SET.
        /// </summary>
        CO_BUNDLE = ControlParameterFormatProcessor.ControlFilterTypeConstant.COBRA_BUNDLE,
        STATIC_COBRA_SELECTOR = ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_COBRA_INPUT_SELECTOR,
        STATIC_COBRA_OUTSEL = ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_COBRA_OUTPUT_SELECTOR,
        STATIC_COBRA_BUNDLE = ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_COBRA_BUNDLE,
    }

    /// <summary>ルーティングの拡張モード(1 バイト)</summary>
    internal enum EnumAdvancedMode : byte
    {
        NORMAL = 0,
        ADVANCED = 1,
    }

    /// <summary>ステアリングのチャンネル番号(1～8、SpkSteeringConfigure.GetChIndex)</summary>
    internal enum EnumSteeringChannel
    {
        /// <summary>
        /// Only the bounds are named. Channels 2 to 7 are plain values between them.
        /// </summary>
        CHANNEL1 = 1,
        CHANNEL8 = 8,
    }

    /// <summary>スピーカ EQ の番号(0～7)</summary>
    internal enum EnumEqFilterNo : byte
    {
        /// <summary>
        /// FLAT (0) is the lower bound. The upper bound is Constant.SYS_EQ_POINT_NUM, so it follows
        /// the system's EQ point count.
        /// </summary>
        FLAT = 0,
        EQ_FILTER_MAX = Constant.SYS_EQ_POINT_NUM,
    }

    /// <summary>ステアリング EQ の番号(0～5)</summary>
    internal enum EnumSteeringEqFilterNo : byte
    {
        /// <summary>
        /// The same scheme as the speaker EQ, but the upper bound follows
        /// Constant.SYS_STEER_EQ_POINT_NUM.
        /// </summary>
        FLAT = 0,
        EQ_FILTER_MAX = Constant.SYS_STEER_EQ_POINT_NUM,
    }

    /// <summary>マトリックス出力チャンネル(1～2)</summary>
    internal enum EnumMatrixToChannel
    {
        OUT_CH1 = 1,
    }
}
