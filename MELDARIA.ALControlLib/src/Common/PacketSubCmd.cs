/*
 * Gives each request that the library sends its bus command id. Every constant is a ushort cast of
 * TcpNetworkProcessor.ControlCommandENUM, so the two sets always agree. TcpSessionManager.Command
 * takes these ids, and because none of them has the 0x1000 FTP bit, they all go through the
 * request queue rather than the FTP upload. Some of them also make FormatRequest append project
 * data after the filter blocks.
 */
using Command = MELDARIA.ALControlLib.TcpNetworkProcessorSection.TcpNetworkProcessor.ControlCommandENUM;

namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)TCP要求コマンドID: the command id written in the TCP header of each request
    /// (ITcpNetworkProcessor.RequestCommand). The values are TcpNetworkProcessor.ControlCommandENUM.
    /// </summary>
    internal static class PacketSubCmd {
        public const ushort REQ_UNIT_SPEAKER_CHECK = (ushort)Command.CheckSpeaker;
        public const ushort REQ_UNIT_SPEAKER_SETUP = (ushort)Command.SetupBase;
        /// <summary>
        /// The id sent is CheckSync (0x0004), the device sync state check.
        /// </summary>
        public const ushort REQ_UNIT_COBRANET_DOMAIN_INFO = (ushort)Command.CheckSync;
        public const ushort REQ_UNIT_PARAMETER_SEND_FILTER = (ushort)Command.ControlFilter;
        public const ushort REQ_UNIT_PARAMETER_SEND_ROUTING = (ushort)Command.ControlRouting;
        public const ushort REQ_UNIT_PARAMETER_SEND_STATIC2 = (ushort)Command.ControlStatic;
        public const ushort REQ_UNIT_PARAMETER_STORE_STATIC = (ushort)Command.StoreStatic;
        /// <summary>
        /// UPDATE_FIRM sends CheckFwUpdateMode, the firmware update mode check. The firmware file
        /// itself goes by FTP.
        /// </summary>
        public const ushort REQ_UNIT_UPDATE_FIRM = (ushort)Command.CheckFwUpdateMode;
        public const ushort REQ_UNIT_FTP_COMPLETE = (ushort)Command.TransferFwComplete;
        public const ushort REQ_UNIT_CHECK_BINARY = (ushort)Command.CheckFwBinaryStatus;
        public const ushort REQ_UNIT_CHECK_FLUSH = (ushort)Command.CheckFwFlushingStatus;
        public const ushort REQ_UNIT_UPDATE_ID = (ushort)Command.UpdateUnitID;
        public const ushort REQ_UNIT_CTRL_MUTE_ALL = (ushort)Command.ExecMuteAll;
        public const ushort REQ_UNIT_CTRL_MUTE_STACK = (ushort)Command.ExecMuteStack;
        public const ushort REQ_UNIT_CTRL_MUTE_SPEAKER = (ushort)Command.ExecMuteSpeaker;
        public const ushort REQ_UNIT_CTRL_MUTE_UNIT = (ushort)Command.ExecMuteUnit;
        public const ushort REQ_UNIT_LOAD_PRESET = (ushort)Command.LoadPreset;
        public const ushort REQ_UNIT_STORE_PRESET = (ushort)Command.StorePreset;
        public const ushort REQ_UNIT_TRASH_PRESET = (ushort)Command.TrashPreset;
        /// <summary>
        /// FormatRequest takes the preset number from ByteAttribute1 and appends that preset's
        /// speaker blocks. For the stack's master speaker it also appends the preset's routing and
        /// steering simulation.
        /// </summary>
        public const ushort REQ_UNIT_PARAMETER_SEND_PRESET = (ushort)Command.UploadPreset;
        public const ushort REQ_UNIT_PARAMETER_RECEIVE_PRESET = (ushort)Command.DownloadPreset;
        public const ushort REQ_REGISTER_SYSTEM_PARAMETER = (ushort)Command.StoreSystemParam;
        public const ushort REQ_UPDATE_SYSTEM_TIMESTAMP = (ushort)Command.UpdateSystemTimestamp;
        /// <summary>
        /// DOWNLOAD_SYSTEM_PARAMETER sends UploadSystemParam. FormatRequest appends the 516-byte
        /// system block to it.
        /// </summary>
        public const ushort REQ_DOWNLOAD_SYSTEM_PARAMETER = (ushort)Command.UploadSystemParam;
        /// <summary>
        /// FormatRequest appends the name of the preset in ByteAttribute1, taken from the speaker's
        /// circle.
        /// </summary>
        public const ushort REQ_TRANSFER_PRESET_NAME = (ushort)Command.UploadPresetName;
        /// <summary>
        /// FormatRequest appends the record of the bundle whose id is in ByteAttribute1.
        /// </summary>
        public const ushort REQ_TRANSFER_BUNDLE_UNITNAME = (ushort)Command.UploadBundleName;
        public const ushort REQ_UNIT_PARAMETER_RECEIVE_STATIC = (ushort)Command.DownloadStaticAll;
        /// <summary>
        /// FormatRequest appends all preset names, every bundle record and the system block.
        /// </summary>
        public const ushort REQ_UNIT_PARAMETER_SEND_SYSTEM = (ushort)Command.UploadSystemAll;
        public const ushort REQ_UNIT_PARAMETER_RECEIVE_SYSTEM = (ushort)Command.DownloadSystemAll;
        public const ushort REQ_SPEAKER_EXEC_BLINK_LED = (ushort)Command.ControlLED;
        /// <summary>
        /// TRASH_PRESET_INDIV sends UploadCurrentPreset. FormatRequest appends the current speaker
        /// blocks, and for the master speaker the current routing and steering simulation.
        /// </summary>
        public const ushort REQ_UNIT_TRASH_PRESET_INDIV = (ushort)Command.UploadCurrentPreset;
        /// <summary>
        /// The appended data is built the same way as for REQ_UNIT_TRASH_PRESET_INDIV.
        /// </summary>
        public const ushort REQ_UNIT_SEND_PRESET_MISMATCH = (ushort)Command.UploadCurrentPresetAndChangePresetNo;
    }
}
