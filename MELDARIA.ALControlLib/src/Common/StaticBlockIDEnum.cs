using FilterType = MELDARIA.ALControlLib.Common.ControlParameterFormatProcessor.ControlFilterTypeConstant;

namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)Static block numbers sent with ControlFilterType.STATIC_BLOCK_ID: the low byte of
    /// the block's id in ControlFilterTypeConstant (0x8000 | number).
    /// </summary>
    internal enum StaticBlockIDEnum : byte {
        RX_COBRANET_OUTPUT_SETTING = FilterType.STATIC_COBRA_OUTPUT_SELECTOR & 0xFF,
    }
}
