/*
 * Gathers the constants for sending and receiving sync parameters. Each one is an alias of a value
 * defined elsewhere, so it cannot drift from its source: the preset count that TcpSessionManager
 * uses as the number of preset names in the system data, the completed sync status, and the
 * special numbers sent in place of a preset number.
 */
namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)同期パラメータ受信・送信の定数群
    /// </summary>
    internal static class LibConstant {
        /// <summary>プリセット数(プリセット番号は 1～32)</summary>
        public const int PRESET_FUNC_LEN = Constant.SYS_SPK_PRESET_NUM;

        /// <summary>
        /// 同期状態(SpeakerSyncStatus.SyncStatus)。値は SpeakerStatusConstant.SyncStatusENUM。
        /// </summary>
        internal static class SYNC_STATUS {
            public const ushort COMPLETE = (ushort)SpeakerStatusConstant.SyncStatusENUM.SyncComplete;
        }

        /// <summary>
        /// プリセット番号の代わりに渡す特別な番号(255:カレント、254:スタティック、253:システム)
        /// </summary>
        internal enum SET_COMMAND_PRESET_NUMBER : byte {
            CURRENT = ControlParameterFormatProcessor.ControlFilterTypeConstant.CURRENT_WORK,
            FIXED_PARAMETER = ControlParameterFormatProcessor.ControlFilterTypeConstant.STATICS,
            COMMON_SYSTEM_PARAMETER = ControlParameterFormatProcessor.ControlFilterTypeConstant.SYSTEM,
        }
    }
}
