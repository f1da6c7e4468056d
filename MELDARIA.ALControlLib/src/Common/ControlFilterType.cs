using FilterType = MELDARIA.ALControlLib.Common.ControlParameterFormatProcessor.ControlFilterTypeConstant;

namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)Filter ids of the static-area requests (ControlFilterInformation.FilterID).
    /// The first commit gives no value for STATIC_BLOCK_ID: 0x8000 is the top bit that marks the
    /// static block ids in ControlFilterTypeConstant, the block number following in ByteAttribute1.
    /// </summary>
    internal enum ControlFilterType : ushort {
        /// <summary>The static parameter area (selector STATICS).</summary>
        PARAM_BLOCK_STATIC = FilterType.STATICS,
        /// <summary>One static block; its number (StaticBlockIDEnum) is in ByteAttribute1.</summary>
        STATIC_BLOCK_ID = 0x8000,
        /// <summary>Every static block (the whole static configuration).</summary>
        PARAM_MS_SYSTEM_CONFIGURATION = FilterType.STATIC_ALL,
    }
}
