using FilterType = MELDARIA.ALControlLib.Common.ControlParameterFormatProcessor.ControlFilterTypeConstant;

namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)機能番号: the function a CONTROL_FILTER / CONTROL_STATIC request addresses (attr1 of
    /// ControlSpeakerParamTAG). Each is the id of the parameter block that carries it, so the
    /// values are those of ControlParameterFormatProcessor.ControlFilterTypeConstant.
    /// </summary>
    internal enum DeviceFunctionIndex : ushort {
        FUNC_SRD_08_INPUT_MUTE = FilterType.MUTE,
        FUNC_SRD_08_INPUT_GAIN = FilterType.GAIN,
        FUNC_SRD_08_XOVER_LPF_HPF = FilterType.LPF_HPF,
        FUNC_SRD_08_EQ = FilterType.EQ,
        FUNC_SRD_08_COMP_LIMITTER = FilterType.COMP,
        FUNC_SRD_08_LF_COMP_LIMITTER = FilterType.BAND_COMP,
        FUNC_SRD_08_DELAY = FilterType.DELAY,
        FUNC_SRD_08_STEERING_DELAY = FilterType.STEERING_DELAY,
        FUNC_SRD_08_STEERING_FILTER = FilterType.STEERING_FILTER,
        FUNC_SRD_08_CONTROL_AUTO_MIX = FilterType.AUTO_MIX,
        FUNC_SRD_08_MIXER_CONTROL = FilterType.FADER,
        FUNC_SRD_08_MIXER_MATRIX = FilterType.MATRIX,
        /// <summary>The group block carries the id of another block (attr2/attr3).</summary>
        FUNC_SRD_08_GROUP_UNLOCK_GET_STATE = FilterType.GROUP,
        FUNC_SRD_08_COBRANET_CONFIG_SET = FilterType.STATIC_COBRA,
        FUNC_SRD_08_POWER_ON_MEMORY_SET = FilterType.STATIC_POWER_ON_MEMORY,
        /// <summary>The bundle of a receiver (attr2: physical port, Rx A..D).</summary>
        FUNC_SRD_08_COBRANET_FILTER_SET = FilterType.STATIC_COBRA_BUNDLE,
        FUNC_SRD_08_COBRANET_FILTER_LOAD = FilterType.COBRA_BUNDLE,
    }
}
