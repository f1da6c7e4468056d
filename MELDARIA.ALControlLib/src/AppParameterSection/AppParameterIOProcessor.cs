/*
 * Reads two binary configuration files from the folder of the executing assembly into an
 * AppParameter. application.cfg holds system, log, network and control-range settings, a speaker
 * product list and optional steering EQ and compressor blocks. appsimulation.cfg holds steering
 * simulation geometry, ranges and response tables. Import is the entry point and reads the
 * application file before the simulation file. Every field is read the same way: a fixed byte
 * count goes into a reused buffer, and a short read or a -1 converter result throws IOException.
 * Fields are found only by position, so the size constants and the read order together define each
 * layout.
 */
using System.IO;
using System.Reflection;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.AppParameterSection {

    /// <summary>
    /// Has no fields, so separate Import calls share no state except the AppParameter passed in.
    /// Each import method allocates its own buffer, stream and reader, and disposes them before it
    /// returns.
    /// </summary>
    public sealed class AppParameterIOProcessor {

        #region dataSise

        // temp buffer size
        const byte EXPORT_BUFFER_MAX_SIZE = 74;
        /// <summary>
        /// Both limits equal SPK_PRODUCT_SIZE. That is the size of the buffer the import methods
        /// actually allocate, and also the longest single read, one 74-byte product name.
        /// </summary>
        const byte IMPORT_BUFFER_MAX_SIZE = 74;

        //app param

        // APP_PARAM_T size definition
        public const int APP_PARAMETER_SECURITY_CODE_MAX    = 64;
        /// <summary>
        /// Length limits for the text fields of the parameter set. Each matching field in
        /// application.cfg is two bytes wider: 64 here against the 66-byte NW_FTP_USER_SIZE, and 72
        /// against the 74-byte SPK_PRODUCT_SIZE.
        /// </summary>
        public const int APP_PARAMETER_FTP_USER_MAX         = 64;
        public const int APP_PARAMETER_FTP_PASS_MAX         = 64;
        public const int APP_PARAMETER_FW_UPLOAD_FILE_MAX   = 64;
        public const int APP_PARAMETER_PRODUCT_ID_MAX       = 72;

        // SYSTEM_CONFIG_T size deginition
        const int IDENTIFY_CODE_SIZE    = 4; // uint32_t
        /// <summary>
        /// Version and firmware revision are 8 bytes each, converted by the 64-bit unsigned helper.
        /// The system block is 4 + 8 + 8 + 66 = 86 bytes, so the log limit starts at offset 86.
        /// </summary>
        const int SYSTEM_VERSION_SIZE   = 8; // uint64_t
        const int FW_VERSION_SIZE       = 8; // uint64_t
        /// <summary>
        /// All 66 bytes are consumed even when the text is shorter, so the next field always starts
        /// at the same offset.
        /// </summary>
        const int SECURITY_CODE_SIZE    = 66; // char * 65 + align

        // LOG_CONFIG_T size definition
        const int LOG_MAX_SIZE          = 4; // uint32_t

        // NETWORK_CONFIG_T size definition
        const int NW_SYNC_COMM_LOCAL_PORT_SIZE          = 2; // uint16_t
        /// <summary>
        /// Nineteen 2-byte network fields follow the 4-byte log limit: ports, intervals, timeouts,
        /// retry and scan counts. They occupy file offsets 90 to 127 in the order these constants
        /// are listed.
        /// </summary>
        const int NW_STATUS_COMM_LOCAL_PORT_SIZE        = 2; // uint16_t
        const int NW_SYNC_COMM_REMOTE_PORT_SIZE         = 2; // uint16_t
        const int NW_STATUS_COMM_LOCAL_REMOTE_SIZE      = 2; // uint16_t
        const int NW_UDP_COMM_LOCAL_PORT_SIZE           = 2; // uint16_t
        const int NW_UDP_COMM_LOCAL_REMOTE_SIZE         = 2; // uint16_t
        const int NW_STATUS_INTERVALS_SIZE              = 2; // uint16_t
        const int NW_REQUEST_RETRY_MAX_SIZE             = 2; // uint16_t
        const int NW_SYNC_COMM_TIMEOUT_SIZE             = 2; // uint16_t
        const int NW_STATUS_COMM_TIMEOUT_SIZE           = 2; // uint16_t
        const int NW_RECONNECT_INTERVAL_SIZE            = 2; // uint16_t
        const int NW_KEEPALIVE_INTERVAL_SIZE            = 2; // uint16_t
        const int NW_SCAN_COUNT_SIZE                    = 2; // uint16_t
        const int NW_SCAN_INTERVAL_SIZE                 = 2; // uint16_t
        const int NW_UDP_COMM_TIMEOUT_SIZE              = 2; // uint16_t
        const int NW_UDP_COMM_RETRY_MAX_SIZE            = 2; // uint16_t
        const int NW_UDP_RESET_INTERVAL_SIZE            = 2; // uint16_t
        const int NW_UDP_IP_CHANGING_SCAN_CNT_SIZE      = 2; // uint16_t
        const int NW_UDP_IP_CHANGING_SCAN_INTERVAL_SIZE = 2; // uint16_t
        /// <summary>
        /// Three 66-byte text fields close the network block, at offsets 128, 194 and 260. The
        /// control-range block therefore begins at offset 326.
        /// </summary>
        const int NW_FTP_USER_SIZE                      = 66; //char * 64 + align
        const int NW_FTP_PASS_SIZE                      = 66; //char * 64 + align
        const int NW_FW_UPLOAD_FILENAME_SIZE            = 66; //char * 64 + align

        // SPK_NIT_PARM_T size definition
        const int SPK_PRODUCT_COUNT_SIZE    = 2; // uint16_t
        /// <summary>
        /// Each product name occupies one 74-byte slot, preceded by a list count read with
        /// SPK_PRODUCT_COUNT_SIZE. The import buffers are allocated with this size because no
        /// single read is longer.
        /// </summary>
        const int SPK_PRODUCT_SIZE          = 74; // char * 72 + align

        // WPF limited HOST SteeringInit param size definition
        public const int STEERING_INIT_PARM_SPEAKER_NUM_MIN= 1;
        /// <summary>
        /// Bounds for the speaker count at the head of each steering block; a count outside 1 to 4
        /// makes the block be skipped. The maximum also sets how many blocks are attempted, because
        /// userProdIdx runs from 1 to 4.
        /// </summary>
        public const int STEERING_INIT_PARM_SPEAKER_NUM_MAX= 4;

        /// <summary>
        /// Width of every 2-byte count in the steering section. This covers the block's speaker
        /// count and also each speaker's EQ and compressor counts, which are all read with this
        /// constant.
        /// </summary>
        const int STEERING_INIT_PARM_SPEAKER_NUM_SIZE       = 2; // uint16_t

        /// <summary>
        /// Upper bound for a speaker's EQ count, and exclusive bound for each EQ record's offset.
        /// Valid offsets are therefore 0 to 5, and they index Param directly.
        /// </summary>
        const int STEERING_INIT_PARM_STEERING_EQ_NUM_MAX         = 6;
        // SPK_STEERING_EQ_CONFIGURE_T size defionition
        const int STEERING_INIT_PARM_STEERING_EQ_NUM_SIZE        = 2; // uint16_t
        // SPK_STEERING_EQ_CONFIGURE_T size defionition
        const int STEERING_INIT_PARM_STEERING_EQ_OFFSET_SIZE     = 1; // uint8_t
        // SPK_STEERING_EQ_CFG_T size definition
        const int STEERING_INIT_PARM_STEERING_EQ_EQTYPE_SIZE     = 1; // int8_t
        /// <summary>
        /// Field widths of one EQ record. The import reads their sum, 1 + 1 + 4 + 2 + 1 + 1 = 10
        /// bytes, and requires the count actually read to equal
        /// STEERING_INIT_PARM_STEERING_EQ_SIZE.
        /// </summary>
        const int STEERING_INIT_PARM_STEERING_EQ_FREQ_SIZE       = 4; // float
        const int STEERING_INIT_PARM_STEERING_EQ_GAIN_SIZE       = 2; // int16_t
        const int STEERING_INIT_PARM_STEERING_EQ_QIDX_SIZE       = 1; // int8_t
        const int STEERING_INIT_PARM_STEERING_EQ_USE_SIZE        = 1; // int8_t
        /// <summary>
        /// Total EQ record size. It is checked after each record read and passed to the EQ parser
        /// as the length to decode.
        /// </summary>
        const int STEERING_INIT_PARM_STEERING_EQ_SIZE            = 10; // EQ size

        /// <summary>
        /// Upper bound for a speaker's compressor count. Compressor offsets in the file are 1-based
        /// and must lie in 1 to 8, which maps them to Param slots 0 to 7.
        /// </summary>
        const int STEERING_INIT_PARM_STEERING_COMP_NUM_MAX       = 8;
        // SPK_STEERING_COMP_CONFIGURE_T size definition
        const int STEERING_INIT_PARM_STEERING_COMP_NUM_SIZE      = 2; // uint16_t
        // SPK_STEERING_COMP_CFG_T size definition
        const int STEERING_INIT_PARM_STEERING_COMP_CH_SIZE       = 1; // uint8_t
        /// <summary>
        /// Field widths of one compressor record. Together with the 1-byte channel they sum to 1 +
        /// 2 + 1 + 1 + 1 + 1 + 2 + 1 = 10 bytes, matching STEERING_INIT_PARM_STEERING_COMP_SIZE.
        /// </summary>
        const int STEERING_INIT_PARM_STEERING_COMP_THRESH_SIZE   = 2; // int16_t
        const int STEERING_INIT_PARM_STEERING_COMP_RATIO_SIZE    = 1; // int8_t
        const int STEERING_INIT_PARM_STEERING_COMP_KNEETYPE_SIZE = 1; // int8_t
        const int STEERING_INIT_PARM_STEERING_COMP_ATTACK_SIZE   = 1; // uint8_t
        const int STEERING_INIT_PARM_STEERING_COMP_RELEASE_SIZE  = 1; // uint8_t
        const int STEERING_INIT_PARM_STEERING_COMP_GAIN_SIZE     = 2; // int16_t
        const int STEERING_INIT_PARM_STEERING_COMP_USE_SIZE      = 1; // int8_t
        /// <summary>
        /// Total compressor record size. It is checked after each record read and passed to the
        /// compressor parser.
        /// </summary>
        const int STEERING_INIT_PARM_STEERING_COMP_SIZE          = 10; // COMP size

        // definition for control prameter
        const int TRIM_GAIN_MAX_SIZE            = 4; // int32_t
        /// <summary>
        /// Widths of the control-range fields in file order: 31 four-byte signed integers, 6
        /// eight-byte doubles and 2 two-byte shorts. That is 176 bytes in all, taking the file from
        /// offset 326 to 502.
        /// </summary>
        const int TRIM_GAIN_MIN_SIZE            = 4; // int32_t
        const int COMP_THRESH_MAX_SIZE          = 4; // int32_t
        const int COMP_THRESH_MIN_SIZE          = 4; // int32_t
        const int COMP_GAIN_MAX_SIZE            = 4; // int32_t
        const int COMP_GAIN_MIN_SIZE            = 4; // int32_t
        const int COMP_FREQUENCY_MAX_SIZE       = 8; // double
        const int COMP_FREQUENCY_MIN_SIZE       = 8; // double
        const int COMP_METER_THRESHOLD_MAX_SIZE = 4; // int32_t
        const int COMP_METER_THRESHOLD_MIN_SIZE = 4; // int32_t
        const int LPF_DEFAULT_FREQUENCY_SIZE    = 8; // double
        const int HPF_DEFAULT_FREQUENCY_SIZE    = 8; // double
        const int EQ_FREQ_MAX_SIZE              = 8; // double
        const int EQ_FREQ_MIN_SIZE              = 8; // double
        const int FADER_GAIN_MAX_SIZE           = 4; // int32_t
        const int FADER_GAIN_MIN_SIZE           = 4; // int32_t
        const int FADER_GAIN_MIN_DROP_SIZE      = 4; // int32_t
        const int FADER_GR_TRIM_MAX_SIZE        = 4; // int32_t
        const int FADER_GR_TRIM_MIN_SIZE        = 4; // int32_t
        const int FADER_GR_TRIM_MIN_DROP_SIZE   = 4; // int32_t
        const int GATE_THRESH_MAX_SIZE          = 4; // int32_t
        const int GATE_THRESH_MIN_SIZE          = 4; // int32_t
        const int GATE_HYSTERESIS_MAX_SIZE      = 4; // int32_t
        const int GATE_HYSTERESIS_MIN_SIZE      = 4; // int32_t
        const int GATE_DEPTH_MAX_SIZE           = 4; // int32_t
        const int GATE_DEPTH_MIN_SIZE           = 4; // int32_t
        const int DUCKER_PRIORITY_MAX_SIZE      = 4; // int32_t
        const int DUCKER_PRIORITY_MIN_SIZE      = 4; // int32_t
        const int DUCKER_DEPTH_MAX_SIZE         = 4; // int32_t
        const int DUCKER_DEPTH_MIN_SIZE         = 4; // int32_t
        const int GATE_METER_THRESH_MAX_SIZE    = 4; // int32_t
        const int GATE_METER_THRESH_MIN_SIZE    = 4; // int32_t
        const int RMS_METER_MAX_SIZE            = 4; // int32_t
        const int RMS_METER_MIN_SIZE            = 4; // int32_t
        const int DELAY_MAX_SIZE                = 4; // int32_t
        const int DELAY_MIN_SIZE                = 4; // int32_t
        const int LEVEL_MIN_SIZE                = 4; // int32_t
        /// <summary>
        /// The two level-meter limits are the only 16-bit control fields and are read as signed
        /// shorts, with the minimum before the maximum.
        /// </summary>
        const int LEVEL_METER_MIN_SIZE          = 2; // int16_t
        const int LEVEL_METER_MAX_SIZE          = 2; // int16_t
        #endregion

        /// <summary>
        /// app paramの取得処理
        /// </summary>
        /// <returns></returns>
        public bool Import(AppParameter appParameter) {

            // A null target returns false at once, without opening any file and without calling
            // SetDefault.
            if (null == appParameter) {
                return false;
            }

            try {

                // The application file is read first. The simulation file is opened only after
                // every application field has already been written into appParameter.
                ImportAppParameter(appParameter);
                ImportSimulationParameter(appParameter);
                // True is returned only when both files were read through their expected layouts
                // without any exception.
                return true;

            } catch {

                // 取得に失敗しているので、デフォルト値を設定し初期化する
                appParameter.SetDefault();
                // Catches every exception type: a missing file, a short read, a rejected identify
                // code, a converter failure or a division by zero in the simulation angle math. In
                // each case appParameter goes to SetDefault, even when application.cfg had already
                // been applied in full and only appsimulation.cfg failed.
                return false;
            }
        }

        #region common process
        /// <summary>
        /// ALApp環境設定paramファイルをImportする
        /// </summary>
        /// <returns></returns>
        void ImportAppParameter(AppParameter appParameter) {

            // One 74-byte buffer is reused for every field. Each read fills it from index 0 and
            // each conversion reads from index 0, so bytes left from a longer earlier read lie
            // only past the current field.
            byte[] buffer = new byte[SPK_PRODUCT_SIZE];
            // size takes the byte count each Read returned, and ret the converter status. Both are
            // overwritten for every field.
            int ret, size;

            // ALApp環境設定paramファイルパスをカレントディレクトリから相対パスで設定する
            var fileName = Path.Combine(
                 Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "application.cfg");

            // app paramファイルストリーム入力初期化
            Stream s = File.OpenRead(fileName);
            // The path is built from the executing assembly's folder, not the process's working
            // directory. If OpenRead fails there is no stream and the exception goes straight to
            // Import. Once the stream exists, this try disposes it on every exit, including the
            // early return after the product list.
            try {

                // app paramファイルストリーム入力バイナリ変換初期化
                BinaryReader br = new BinaryReader(s);
                // Reads use Read(byte[], int, int), which returns how many bytes it delivered. An
                // early end of file therefore shows up as a smaller count rather than as an
                // exception.
                try {

                    // system configのidentify codeをimport
                    size = br.Read(buffer, 0, IDENTIFY_CODE_SIZE);
                    // A count below 4 means the file ended early. It is turned into an IOException
                    // so that every layout failure takes the same path to Import's catch.
                    if (IDENTIFY_CODE_SIZE != size) {
                        throw new IOException();
                    }

                    uint identifyCode;
                    // The identify code is decoded with ConvertControlFormatProcessor rather than
                    // the net-byte-order helpers used for the other integers. A -1 result from any
                    // converter is treated as a failure.
                    ret = ConvertControlFormatProcessor.ConvertIdentifyCodeFormat2Value(out identifyCode, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }

                    // Identify Codeの照合
                    if (identifyCode != 0x414C3857u) {
                        // The decoded code must equal one fixed 32-bit constant, the same one
                        // checked at the head of appsimulation.cfg. Any other value stops the
                        // import before a single setting is stored.
                        throw new IOException();
                    }

                    // system configのosImageVersionをimport
                    size = br.Read(buffer, 0, SYSTEM_VERSION_SIZE);
                    // The OS image version occupies offsets 4 to 11.
                    if (SYSTEM_VERSION_SIZE != size) {
                        throw new IOException();
                    }

                    ulong version;
                    // Converted as an unsigned 64-bit value by the net-byte-order helper, as is
                    // the revision that follows.
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out version, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }

                    // Values are stored as soon as each one is decoded. A later failure therefore
                    // leaves earlier fields changed until Import's catch calls SetDefault.
                    appParameter.SystemConfig.Version = version;

                    // system configのosImageRevisionをimport
                    size = br.Read(buffer, 0, FW_VERSION_SIZE);
                    // The firmware revision occupies offsets 12 to 19 and is stored into
                    // SystemConfig.FarmwareVersion.
                    if (FW_VERSION_SIZE != size) {
                        throw new IOException();
                    }

                    ulong revision;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out revision, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.SystemConfig.FarmwareVersion = revision;

                    // system configのsecurityCodeをimport
                    size = br.Read(buffer, 0, SECURITY_CODE_SIZE);
                    // The security code field spans offsets 20 to 85.
                    if (SECURITY_CODE_SIZE != size) {
                        throw new IOException();
                    }

                    string securityCode;
                    ret = ConvertControlFormatProcessor.ConvertStringFormat2Value(out securityCode, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.SecurityConfig.SecurityCode = securityCode;

                    // log configのlogMaxをimport
                    size = br.Read(buffer, 0, LOG_MAX_SIZE);
                    if (LOG_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    uint log_max;
                    // The log limit is a 4-byte unsigned value at offsets 86 to 89.
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out log_max, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.LogConfig.LogMax = log_max;

                    // network configのsyncCommLocalPortをimport
                    size = br.Read(buffer, 0, NW_SYNC_COMM_LOCAL_PORT_SIZE);
                    // The network block starts at offset 90: nineteen 2-byte unsigned values
                    // follow back to back, each stored in the order shown. Swapping any two reads
                    // would silently assign values to the wrong properties.
                    if (NW_SYNC_COMM_LOCAL_PORT_SIZE != size) {
                        throw new IOException();
                    }

                    ushort port;
                    // port is reused for all six port fields, and interval, timeout and retry are
                    // reused in the same way. Each conversion overwrites the previous value before
                    // it is stored.
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out port, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.SyncCommLocalPort = port;

                    // network configのstatusCommLocalPortをimport
                    size = br.Read(buffer, 0, NW_STATUS_COMM_LOCAL_PORT_SIZE);
                    if (NW_STATUS_COMM_LOCAL_PORT_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out port, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.StatusCommLocalPort = port;

                    // network configのsyncCommRemotePortをimport
                    size = br.Read(buffer, 0, NW_SYNC_COMM_REMOTE_PORT_SIZE);
                    if (NW_SYNC_COMM_REMOTE_PORT_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out port, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.SyncCommRemotePort = port;

                    // network configのstatusCommRemotePortをimport
                    size = br.Read(buffer, 0, NW_STATUS_COMM_LOCAL_REMOTE_SIZE);
                    if (NW_STATUS_COMM_LOCAL_REMOTE_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out port, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.StatusCommRemotePort = port;

                    // network configのudpCommLocalPortをimport
                    size = br.Read(buffer, 0, NW_UDP_COMM_LOCAL_PORT_SIZE);
                    if (NW_UDP_COMM_LOCAL_PORT_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out port, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.UdpCommLocalPort = port;

                    // network configのudpCommRemotePortをimport
                    size = br.Read(buffer, 0, NW_UDP_COMM_LOCAL_REMOTE_SIZE);
                    if (NW_UDP_COMM_LOCAL_REMOTE_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out port, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.UdpCommRemotePort = port;

                    // network configのspeakerStatusIntervalをimport
                    size = br.Read(buffer, 0, NW_STATUS_INTERVALS_SIZE);
                    if (NW_STATUS_INTERVALS_SIZE != size) {
                        throw new IOException();
                    }

                    ushort interval;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out interval, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.SpeakerStatusInterval = interval;

                    // network configのrequestRetryMaxをimport
                    size = br.Read(buffer, 0, NW_REQUEST_RETRY_MAX_SIZE);
                    if (NW_REQUEST_RETRY_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    ushort retry;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out retry, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.RequestRetryMax = retry;

                    // network configのsyncCommTimeoutをimport
                    size = br.Read(buffer, 0, NW_SYNC_COMM_TIMEOUT_SIZE);
                    if (NW_SYNC_COMM_TIMEOUT_SIZE != size) {
                        throw new IOException();
                    }

                    ushort timeout;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out timeout, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.SyncCommTimeout = timeout;

                    // network configのstatusCommTimeoutをimport
                    size = br.Read(buffer, 0, NW_STATUS_COMM_TIMEOUT_SIZE);
                    if (NW_STATUS_COMM_TIMEOUT_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out timeout, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.StatusCommTimeout = timeout;

                    // network configのreconnectIntervalをimport
                    size = br.Read(buffer, 0, NW_RECONNECT_INTERVAL_SIZE);
                    if (NW_RECONNECT_INTERVAL_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out interval, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.ReconnectInterval = interval;

                    // network configのkeepAliveIntervalをimport
                    size = br.Read(buffer, 0, NW_KEEPALIVE_INTERVAL_SIZE);
                    if (NW_KEEPALIVE_INTERVAL_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out interval, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.KeepAliveInterval = interval;

                    // network configのnetworkScanCntをimport
                    size = br.Read(buffer, 0, NW_SCAN_COUNT_SIZE);
                    // Scan count and scan interval sit between the keep-alive interval and the UDP
                    // timeout. Only this read order tells them apart.
                    if (NW_SCAN_COUNT_SIZE != size) {
                        throw new IOException();
                    }

                    ushort scanCnt;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out scanCnt, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.NetworkScanCnt = scanCnt;

                    // network configのnetworkScanIntervalをimport
                    size = br.Read(buffer, 0, NW_SCAN_INTERVAL_SIZE);
                    if (NW_SCAN_INTERVAL_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out interval, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.NetworkScanInterval = interval;

                    // network configのudpCommTimeoutをimport
                    size = br.Read(buffer, 0, NW_UDP_COMM_TIMEOUT_SIZE);
                    if (NW_UDP_COMM_TIMEOUT_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out timeout, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.UdpCommTimeout = timeout;

                    // network configのudpCommRetryMaxをimport
                    size = br.Read(buffer, 0, NW_UDP_COMM_RETRY_MAX_SIZE);
                    if (NW_UDP_COMM_RETRY_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out retry, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.UdpCommRetryMax = retry;

                    // network configのipChangingResetIntervalをimport
                    size = br.Read(buffer, 0, NW_UDP_RESET_INTERVAL_SIZE);
                    if (NW_UDP_RESET_INTERVAL_SIZE != size) {
                        throw new IOException();
                    }

                    ushort ipChgResetInterval;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out ipChgResetInterval, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    // The three IP-changing values are 2-byte unsigned fields like the rest of the
                    // block. The last of them ends just before offset 128.
                    appParameter.NetworkConfig.IpChangingResetInterval = ipChgResetInterval;

                    // network configのipChangingScanCntをimport
                    size = br.Read(buffer, 0, NW_UDP_IP_CHANGING_SCAN_CNT_SIZE);
                    if (NW_UDP_IP_CHANGING_SCAN_CNT_SIZE != size) {
                        throw new IOException();
                    }

                    ushort ipChgScanCnt;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out ipChgScanCnt, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.IpChangingScanCnt = ipChgScanCnt;

                    // network configのipChangingScanIntervalをimport
                    size = br.Read(buffer, 0, NW_UDP_IP_CHANGING_SCAN_INTERVAL_SIZE);
                    if (NW_UDP_IP_CHANGING_SCAN_INTERVAL_SIZE != size) {
                        throw new IOException();
                    }

                    ushort ipChgScanInterval;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out ipChgScanInterval, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.IpChangingScanInterval = ipChgScanInterval;

                    // network configのftpUserをimport
                    size = br.Read(buffer, 0, NW_FTP_USER_SIZE);
                    // FTP user, FTP password and firmware upload file name are 66-byte text fields
                    // at offsets 128, 194 and 260. The full width is consumed whatever the text
                    // length.
                    if (NW_FTP_USER_SIZE != size) {
                        throw new IOException();
                    }

                    string ftpUser;
                    ret = ConvertControlFormatProcessor.ConvertStringFormat2Value(out ftpUser, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.FtpUser = ftpUser;

                    // network configのftpPasswordをimport
                    size = br.Read(buffer, 0, NW_FTP_PASS_SIZE);
                    if (NW_FTP_PASS_SIZE != size) {
                        throw new IOException();
                    }

                    string ftpPassword;
                    ret = ConvertControlFormatProcessor.ConvertStringFormat2Value(out ftpPassword, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.FtpPassword = ftpPassword;

                    // network configのfwUploadFileNameをimport
                    size = br.Read(buffer, 0, NW_FW_UPLOAD_FILENAME_SIZE);
                    if (NW_FW_UPLOAD_FILENAME_SIZE != size) {
                        throw new IOException();
                    }

                    string fwUploadFileName;
                    ret = ConvertControlFormatProcessor.ConvertStringFormat2Value(out fwUploadFileName, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.NetworkConfig.FwUploadFileName = fwUploadFileName;

                    // Control Configのimport

                    // control configのtrimGainMaxをimport
                    size = br.Read(buffer, 0, TRIM_GAIN_MAX_SIZE);
                    // The control-range block begins at offset 326. Every integer here is decoded
                    // as signed, so a value with the top bit set comes out negative.
                    if (TRIM_GAIN_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int trimGainMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out trimGainMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.TrimGainMax = trimGainMax;

                    // control configのtrimGainMinをimport
                    size = br.Read(buffer, 0, TRIM_GAIN_MIN_SIZE);
                    if (TRIM_GAIN_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int trimGainMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out trimGainMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.TrimGainMin = trimGainMin;

                    // control configのcompThreshMaxをimport
                    size = br.Read(buffer, 0, COMP_THRESH_MAX_SIZE);
                    // The compressor threshold, gain and meter-threshold limits are max/min pairs
                    // of 4-byte signed values. The two frequency doubles sit between the gain pair
                    // and the meter pair.
                    if (COMP_THRESH_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int compThreshMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out compThreshMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.CompThreshMax = compThreshMax;

                    // control configのcompThreshMinをimport
                    size = br.Read(buffer, 0, COMP_THRESH_MIN_SIZE);
                    if (COMP_THRESH_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int compThreshMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out compThreshMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.CompThreshMin = compThreshMin;

                    // control configのcompGainMaxをimport
                    size = br.Read(buffer, 0, COMP_GAIN_MAX_SIZE);
                    if (COMP_GAIN_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int compGainMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out compGainMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.CompGainMax = compGainMax;

                    // control configのcompGainMinをimport
                    size = br.Read(buffer, 0, COMP_GAIN_MIN_SIZE);
                    if (COMP_GAIN_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int compGainMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out compGainMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.CompGainMin = compGainMin;

                    // control configのcompFrequencyMaxをimport
                    size = br.Read(buffer, 0, COMP_FREQUENCY_MAX_SIZE);
                    // Frequency limits are 8-byte doubles converted with the net-byte-order double
                    // helper, again read into the start of the shared buffer.
                    if (COMP_FREQUENCY_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    double compFrequencyMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out compFrequencyMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.CompFrequencyMax = compFrequencyMax;

                    // control configのcompFrequencyMinをimport
                    size = br.Read(buffer, 0, COMP_FREQUENCY_MIN_SIZE);
                    if (COMP_FREQUENCY_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    double compFrequencyMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out compFrequencyMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.CompFrequencyMin = compFrequencyMin;

                    // control configのcompMeterThresholdMaxをimport
                    size = br.Read(buffer, 0, COMP_METER_THRESHOLD_MAX_SIZE);
                    if (COMP_METER_THRESHOLD_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int compMeterThresholdMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out compMeterThresholdMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.CompMeterThresholdMax = compMeterThresholdMax;

                    // control configのcompMeterThresholdMinをimport
                    size = br.Read(buffer, 0, COMP_METER_THRESHOLD_MIN_SIZE);
                    if (COMP_METER_THRESHOLD_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int compMeterThresholdMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out compMeterThresholdMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.CompMeterThresholdMin = compMeterThresholdMin;

                    // control configのlpfDefaultFrequencyをimport
                    size = br.Read(buffer, 0, LPF_DEFAULT_FREQUENCY_SIZE);
                    // The low-pass and high-pass defaults are single values rather than max/min
                    // pairs, read back to back after the compressor meter limits.
                    if (LPF_DEFAULT_FREQUENCY_SIZE != size) {
                        throw new IOException();
                    }

                    double lpfDefaultiFrequency;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out lpfDefaultiFrequency, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.LpfDefaultFrequency = lpfDefaultiFrequency;

                    // control configのhpfDefaultFrequencyをimport
                    size = br.Read(buffer, 0, HPF_DEFAULT_FREQUENCY_SIZE);
                    if (HPF_DEFAULT_FREQUENCY_SIZE != size) {
                        throw new IOException();
                    }

                    double hpfDefaultiFrequency;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out hpfDefaultiFrequency, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.HpfDefaultFrequency = hpfDefaultiFrequency;

                    // control configのeqFreqMaxをimport
                    size = br.Read(buffer, 0, EQ_FREQ_MAX_SIZE);
                    if (EQ_FREQ_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    double eqFreqMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out eqFreqMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.EQFreqMax = eqFreqMax;

                    // control configのeqFreqMinをimport
                    size = br.Read(buffer, 0, EQ_FREQ_MIN_SIZE);
                    if (EQ_FREQ_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    double eqFreqMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out eqFreqMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.EQFreqMin = eqFreqMin;

                    // control configのfaderGainMaxをimport
                    size = br.Read(buffer, 0, FADER_GAIN_MAX_SIZE);
                    if (FADER_GAIN_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int faderGainMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out faderGainMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.FaderGainMax = faderGainMax;

                    // control configのfaderGainMinをimport
                    size = br.Read(buffer, 0, FADER_GAIN_MIN_SIZE);
                    if (FADER_GAIN_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int faderGainMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out faderGainMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.FaderGainMin = faderGainMin;

                    // control configのfaderGainDropMinをimport
                    size = br.Read(buffer, 0, FADER_GAIN_MIN_DROP_SIZE);
                    // Each fader range has three fields in the order max, min, min-drop. The local
                    // faderGainDropMin is stored into FaderGainMinDrop.
                    if (FADER_GAIN_MIN_DROP_SIZE != size) {
                        throw new IOException();
                    }

                    int faderGainDropMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out faderGainDropMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.FaderGainMinDrop = faderGainDropMin;

                    // control configのfaderGrTrimMaxをimport
                    size = br.Read(buffer, 0, FADER_GR_TRIM_MAX_SIZE);
                    if (FADER_GR_TRIM_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int faderGrTrimMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out faderGrTrimMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.FaderGrTrimMax = faderGrTrimMax;

                    // control configのfaderGrTrimMinをimport
                    size = br.Read(buffer, 0, FADER_GR_TRIM_MIN_SIZE);
                    if (FADER_GR_TRIM_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int faderGrTrimMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out faderGrTrimMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.FaderGrTrimMin = faderGrTrimMin;

                    // control configのfaderGrTrimMinDropをimport
                    size = br.Read(buffer, 0, FADER_GR_TRIM_MIN_DROP_SIZE);
                    if (FADER_GR_TRIM_MIN_DROP_SIZE != size) {
                        throw new IOException();
                    }

                    int faderGrTrimDropMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out faderGrTrimDropMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.FaderGrTrimMinDrop = faderGrTrimDropMin;

                    // control configのgateThreshMaxをimport
                    size = br.Read(buffer, 0, GATE_THRESH_MAX_SIZE);
                    // Gate threshold, hysteresis and depth, then ducker priority and depth, then
                    // the gate meter, RMS meter and delay limits. Each comes as a max/min pair of
                    // 4-byte signed values.
                    if (GATE_THRESH_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int gateThreshMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out gateThreshMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.GateThreshMax = gateThreshMax;

                    // control configのgateThreshMinをimport
                    size = br.Read(buffer, 0, GATE_THRESH_MIN_SIZE);
                    if (GATE_THRESH_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int gateThreshMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out gateThreshMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.GateThreshMin = gateThreshMin;

                    // control configのgateHysteresisMaxをimport
                    size = br.Read(buffer, 0, GATE_HYSTERESIS_MAX_SIZE);
                    if (GATE_HYSTERESIS_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int gateHyteresisMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out gateHyteresisMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.GateHysteresisMax = gateHyteresisMax;

                    // control configのgateHysteresisMinをimport
                    size = br.Read(buffer, 0, GATE_HYSTERESIS_MIN_SIZE);
                    if (GATE_HYSTERESIS_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int gateHyteresisMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out gateHyteresisMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.GateHysteresisMin = gateHyteresisMin;

                    // control configのgateDepthMaxをimport
                    size = br.Read(buffer, 0, GATE_DEPTH_MAX_SIZE);
                    if (GATE_DEPTH_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int gateDepthMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out gateDepthMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.GateDepthMax = gateDepthMax;

                    // control configのgateDepthMinをimport
                    size = br.Read(buffer, 0, GATE_DEPTH_MIN_SIZE);
                    if (GATE_DEPTH_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int gateDepthMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out gateDepthMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.GateDepthMin = gateDepthMin;

                    // control configのduckerPriorityMaxをimport
                    size = br.Read(buffer, 0, DUCKER_PRIORITY_MAX_SIZE);
                    if (DUCKER_PRIORITY_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int duckerProirityMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out duckerProirityMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.DuckerPriorityMax = duckerProirityMax;

                    // control configのduckerPriorityMinをimport
                    size = br.Read(buffer, 0, DUCKER_PRIORITY_MIN_SIZE);
                    if (DUCKER_PRIORITY_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int duckerProirityMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out duckerProirityMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.DuckerPriorityMin = duckerProirityMin;

                    // control configのduckerDepthMaxをimport
                    size = br.Read(buffer, 0, DUCKER_DEPTH_MAX_SIZE);
                    if (DUCKER_DEPTH_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int duckerDepthMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out duckerDepthMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.DuckerDepthMax = duckerDepthMax;

                    // control configのduckerDepthMinをimport
                    size = br.Read(buffer, 0, DUCKER_DEPTH_MIN_SIZE);
                    if (DUCKER_DEPTH_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int duckerDepthMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out duckerDepthMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.DuckerDepthMin = duckerDepthMin;

                    // control configのgateMeterThreshMaxをimport
                    size = br.Read(buffer, 0, GATE_METER_THRESH_MAX_SIZE);
                    if (GATE_METER_THRESH_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int gateMeterThreshMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out gateMeterThreshMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.GateMeterThreshMax = gateMeterThreshMax;

                    // control configのgateMeterThreshMinをimport
                    size = br.Read(buffer, 0, GATE_METER_THRESH_MIN_SIZE);
                    if (GATE_METER_THRESH_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int gateMeterThreshMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out gateMeterThreshMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.GateMeterThreshMin = gateMeterThreshMin;

                    // control configのrmsMeterMaxをimport
                    size = br.Read(buffer, 0, RMS_METER_MAX_SIZE);
                    if (RMS_METER_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int rmsMeterMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out rmsMeterMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.RmsMeterMax = rmsMeterMax;

                    // control configのrmsMeterMinをimport
                    size = br.Read(buffer, 0, RMS_METER_MIN_SIZE);
                    if (RMS_METER_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int rmsMeterMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out rmsMeterMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.RmsMeterMin = rmsMeterMin;

                    // control configのdelayMaxをimport
                    size = br.Read(buffer, 0, DELAY_MAX_SIZE);
                    if (DELAY_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    int delayMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out delayMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.DelayMax = delayMax;

                    // control configのdelayMinをimport
                    size = br.Read(buffer, 0, DELAY_MIN_SIZE);
                    if (DELAY_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int delayMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out delayMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.DelayMin = delayMin;

                    // control configのsignalMinをimport
                    size = br.Read(buffer, 0, LEVEL_MIN_SIZE);
                    // The signalMin value is stored into LevelMin. It is followed by the two
                    // 2-byte meter limits, which end the control block at offset 502.
                    if (LEVEL_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    int signalMin;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out signalMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.LevelMin = signalMin;

                    // control configのsignalMeterMinをimport
                    size = br.Read(buffer, 0, LEVEL_METER_MIN_SIZE);
                    if (LEVEL_METER_MIN_SIZE != size) {
                        throw new IOException();
                    }

                    short signalMeterMin;
                    // Signed 16-bit conversion. The meter minimum precedes the maximum in the
                    // file.
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out signalMeterMin, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.LevelMeterMin = signalMeterMin;

                    // control configのsignalMeterMaxをimport
                    size = br.Read(buffer, 0, LEVEL_METER_MAX_SIZE);
                    if (LEVEL_METER_MAX_SIZE != size) {
                        throw new IOException();
                    }

                    short signalMeterMax;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out signalMeterMax, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    appParameter.ControlConfig.LevelMeterMax = signalMeterMax;

                    //iindividual にimportしたproduct listを格納する
                    //import 対象のspk prod数
                    size = br.Read(buffer, 0, SPK_PRODUCT_COUNT_SIZE);
                    // The product count sits at offsets 502 and 503, and the list starts at 504
                    // with 74 bytes per name. A count of 3 ends the list at offset 504 + 3 × 74 =
                    // 726.
                    if (SPK_PRODUCT_COUNT_SIZE != size) {
                        throw new IOException();
                    }

                    ushort cnt;
                    // The count is unsigned 16-bit, so up to 65535 names can be requested. Every
                    // one of them must be fully present or the loop below throws.
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out cnt, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }

                    // defaultのproduct listを格納
                    lock (appParameter.SpeakerUnit.SpeakerProducts.SyncRoot) {
                        // Clear runs before any name is read, so a failure on the first name
                        // leaves the list empty.
                        appParameter.SpeakerUnit.SpeakerProducts.Clear();
                        var i = 0;
                        // A count of 0 leaves the list empty. Duplicate names are added as they
                        // come, with no check.
                        for (i = 0; i < cnt; i++) {
                            // Each name fills the whole 74-byte buffer. The whole slot is consumed
                            // whatever the length of the text inside it.
                            size = br.Read(buffer, 0, SPK_PRODUCT_SIZE);
                            if (SPK_PRODUCT_SIZE != size) {
                                throw new IOException();
                            }

                            string prodString;
                            ret = ConvertControlFormatProcessor.ConvertStringFormat2Value(out prodString, buffer, 0);
                            if (-1 == ret) {
                                throw new IOException();
                            }
                            // ProductClassに登録
                            appParameter.SpeakerUnit.SpeakerProducts.Add(prodString);
                        }
                    }

                    //Eofを調べ、存在しなければ終了
                    if (s.Length == s.Position) {
                        return;
                    }

                    //userProductを格納してたら格納する
                    var userProdIdx = 0;
                    // user placed pr
                    for (userProdIdx = 1; userProdIdx <= STEERING_INIT_PARM_SPEAKER_NUM_MAX; userProdIdx++) {
                        // STEERING_INIT_PARM_T import

                        //    import 対象のスピーカ数
                        size = br.Read(buffer, 0, STEERING_INIT_PARM_SPEAKER_NUM_SIZE);
                        // Up to four steering blocks follow, for userProdIdx 1 to 4, each opening
                        // with a 2-byte speaker count. Once this section has started, every
                        // block's count must be present, so a file that ends after an early block
                        // throws and the whole import fails.
                        if (STEERING_INIT_PARM_SPEAKER_NUM_SIZE != size) {
                            throw new IOException();
                        }

                        ushort prodCnt;
                        ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out prodCnt, buffer, 0);
                        if (-1 == ret) {
                            throw new IOException();
                        }
                        // 初期化予定数がspkNumの範囲に入っていない場合はスキップ
                        if (STEERING_INIT_PARM_SPEAKER_NUM_MIN > prodCnt ||
                            STEERING_INIT_PARM_SPEAKER_NUM_MAX < prodCnt) {
                            // A count outside 1 to 4 moves on to the next userProdIdx right after
                            // the 2-byte count. No speaker data is read for this block, so the
                            // next block's count comes from the bytes that follow.
                            continue;
                        }

                        // EQ configureの取得
                        for (int spkOfst = 0; spkOfst < userProdIdx; spkOfst++) {
                            // The speaker loop runs userProdIdx times: once for block 1, four
                            // times for block 4. prodCnt only decides whether the block is read at
                            // all. Each pass reads one speaker's EQ list and then its compressor
                            // list.
                            size = br.Read(buffer, 0, STEERING_INIT_PARM_SPEAKER_NUM_SIZE);
                            if (size != STEERING_INIT_PARM_SPEAKER_NUM_SIZE) {
                                throw new IOException();
                            }
                            ushort eqNum;
                            // The EQ count is 2 bytes. Zero is allowed and gives this speaker an
                            // EQ configuration that keeps all its default slots.
                            ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out eqNum, buffer, 0);
                            if (-1 == ret) {
                                throw new IOException();
                            }
                            // 念のためEQ数上限でガード
                            if (eqNum > STEERING_INIT_PARM_STEERING_EQ_NUM_MAX) {
                                // A count above 6 throws before any record is read. Otherwise that
                                // many 10-byte records follow, so an EQ list occupies 2 + 10 ×
                                // eqNum bytes.
                                throw new IOException();
                            }

                            // Q_FILTER_SETTING_T list define
                            SpkSteeringEqConfigure spkSteerEqConfigure = new SpkSteeringEqConfigure();

                            // value is never written in this method. It therefore works as a
                            // default template, copied into initValue at the top of each record
                            // before parsing.
                            SpkSteeringEqCfgTAG value = new SpkSteeringEqCfgTAG(); //i.param[n] size==10
                            SpkSteeringEqCfgTAG initValue = new SpkSteeringEqCfgTAG();
                            // The parser fills offset by ref with the Param slot the record
                            // belongs to, and it is range-checked before use.
                            byte offset = 0; //i.param[n].offset size==1
                            // index is the parse position inside buffer, passed by ref to both
                            // record parsers. It is set back to 0 after every record so each parse
                            // starts at the first byte of the freshly read 10 bytes, and the
                            // compressor loop below reuses it.
                            int index = 0; // ファイルの先頭Byteの配列情報

                            // 生バイト列から
                            // 上限までの情報を取得
                            for (int i = 0; i < eqNum; i++) {
                                // default情報を退避
                                initValue._type = value._type;
                                // Reloading the template field by field means any field the parser
                                // leaves untouched holds a default, not a value from the previous
                                // record.
                                initValue._freq = value._freq;
                                initValue._gain = value._gain;
                                initValue._qindex = value._qindex;
                                initValue._use = value._use;

                                // CONTROL_PARAMETER_STEERING_EQ_TAG size define
                                size = br.Read(buffer, 0, (STEERING_INIT_PARM_STEERING_EQ_OFFSET_SIZE +
                                                    STEERING_INIT_PARM_STEERING_EQ_EQTYPE_SIZE +
                                                    STEERING_INIT_PARM_STEERING_EQ_FREQ_SIZE +
                                                    STEERING_INIT_PARM_STEERING_EQ_GAIN_SIZE +
                                                    STEERING_INIT_PARM_STEERING_EQ_QIDX_SIZE +
                                                    STEERING_INIT_PARM_STEERING_EQ_USE_SIZE)
                                );
                                // The requested length is the sum of the EQ field widths, 10. A
                                // shorter read means the file ended mid-record.
                                if (size != STEERING_INIT_PARM_STEERING_EQ_SIZE) { // param [n].array
                                    throw new IOException();
                                }
                                // Decodes one record from buffer starting at index, filling offset
                                // and initValue. A -1 result aborts the import.
                                ret = ControlParameterFormatProcessor.ControlParameterFormatSteeringEQ2Value(ref offset, ref initValue, buffer, ref index, STEERING_INIT_PARM_STEERING_EQ_SIZE);
                                if (-1 == ret) {
                                    throw new IOException();
                                }
                                // Offsets 0 to 5 are accepted and index Param directly; 6 or above
                                // throws.
                                if (0 > offset || STEERING_INIT_PARM_STEERING_EQ_NUM_MAX <= offset) {
                                    throw new IOException();
                                }
                                // Records are placed by their offset, not by read order. When two
                                // records share an offset the later one stays, and slots that no
                                // record names keep the defaults of the new
                                // SpkSteeringEqConfigure.
                                spkSteerEqConfigure.Param[offset]._type = initValue._type;
                                spkSteerEqConfigure.Param[offset]._freq = initValue._freq;
                                spkSteerEqConfigure.Param[offset]._gain = initValue._gain;
                                spkSteerEqConfigure.Param[offset]._qindex = initValue._qindex;
                                spkSteerEqConfigure.Param[offset]._use = initValue._use;

                                index = 0;
                            }
                            // copy import data for appParameter
                            appParameter.SpkSteeringInitialConfig[(uint)userProdIdx][spkOfst].SpkSteeringEqConfigure.Copy(spkSteerEqConfigure);

                            // Comp configureの取得
                            size = br.Read(buffer, 0, STEERING_INIT_PARM_SPEAKER_NUM_SIZE);
                            // The finished EQ list has now been copied into
                            // SpkSteeringInitialConfig for this block and speaker. The compressor
                            // list follows with the same shape: a 2-byte count capped at 8, then
                            // that many 10-byte records. Example: block 2 with 3 EQ and 1
                            // compressor record per speaker reads 2 + 2 × (2 + 30 + 2 + 10) = 90
                            // bytes.
                            if (STEERING_INIT_PARM_SPEAKER_NUM_SIZE != size) {
                                throw new IOException();
                            }
                            ushort compNum;
                            ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out compNum, buffer, 0);
                            if (-1 == ret) {
                                throw new IOException();
                            }
                            // 念のためCOMP数上限でガード
                            if (compNum > STEERING_INIT_PARM_STEERING_COMP_NUM_MAX) {
                                // More than 8 compressor records throws before any record is read.
                                throw new IOException();
                            }

                            // Q_FILTER_SETTING_T list define
                            SpkSteeringCompConfigure spkSteerCompConfigure = new SpkSteeringCompConfigure();

                            // compValue is only ever read, so it serves as the default template
                            // copied into compInitValue before each record, as with the EQ
                            // records.
                            SpkSteeringCompCfgTAG compValue = new SpkSteeringCompCfgTAG(); //i.param[n] size==10
                            SpkSteeringCompCfgTAG compInitValue = new SpkSteeringCompCfgTAG();
                            byte compOffset = 0; //i.param[n].offset size==1

                            // 生バイト列から
                            // 上限までの情報を取得
                            for (int i = 0; i < compNum; i++) {
                                // default情報を退避
                                compInitValue._thresh = compValue._thresh;
                                compInitValue._ratio = compValue._ratio;
                                compInitValue._kneetype = compValue._kneetype;
                                compInitValue._attack = compValue._attack;
                                compInitValue._release = compValue._release;
                                compInitValue._gain = compValue._gain;
                                compInitValue._use = compValue._use;

                                // CONTROL_PARAMETER_STEERING_EQ_TAG size define
                                size = br.Read(buffer, 0, (STEERING_INIT_PARM_STEERING_COMP_CH_SIZE +
                                                    STEERING_INIT_PARM_STEERING_COMP_THRESH_SIZE +
                                                    STEERING_INIT_PARM_STEERING_COMP_RATIO_SIZE +
                                                    STEERING_INIT_PARM_STEERING_COMP_KNEETYPE_SIZE +
                                                    STEERING_INIT_PARM_STEERING_COMP_ATTACK_SIZE +
                                                    STEERING_INIT_PARM_STEERING_COMP_RELEASE_SIZE +
                                                    STEERING_INIT_PARM_STEERING_COMP_GAIN_SIZE +
                                                    STEERING_INIT_PARM_STEERING_COMP_USE_SIZE));
                                // The requested length is 1 + 2 + 1 + 1 + 1 + 1 + 2 + 1 = 10.
                                // Anything shorter means the file ended inside a compressor
                                // record.
                                if (size != STEERING_INIT_PARM_STEERING_COMP_SIZE) { // param [n].array
                                    throw new IOException();
                                }
                                // The EQ loop left index at 0, and it was never moved when the EQ
                                // count was 0. The compressor parser therefore starts at the first
                                // byte of this record.
                                ret = ControlParameterFormatProcessor.ControlParameterFormatSteeringComp2Value(ref compOffset, ref compInitValue, buffer, ref index, STEERING_INIT_PARM_STEERING_COMP_SIZE);
                                if (-1 == ret) {
                                    throw new IOException();
                                }
                                // Compressor offsets are 1-based: 1 to 8 are accepted, while 0 or
                                // 9 and above throw.
                                if (0 >= compOffset || STEERING_INIT_PARM_STEERING_COMP_NUM_MAX < compOffset) {
                                    throw new IOException();
                                }
                                // compOffset 1 fills Param[0] and 8 fills Param[7]. As with EQ, a
                                // repeated offset keeps the later record and unnamed slots keep
                                // their defaults.
                                spkSteerCompConfigure.Param[compOffset - 1]._thresh = compInitValue._thresh;
                                spkSteerCompConfigure.Param[compOffset - 1]._ratio = compInitValue._ratio;
                                spkSteerCompConfigure.Param[compOffset - 1]._kneetype = compInitValue._kneetype;
                                spkSteerCompConfigure.Param[compOffset - 1]._attack = compInitValue._attack;
                                spkSteerCompConfigure.Param[compOffset - 1]._release = compInitValue._release;
                                spkSteerCompConfigure.Param[compOffset - 1]._gain = compInitValue._gain;
                                spkSteerCompConfigure.Param[compOffset - 1]._use = compInitValue._use;

                                index = 0;
                            }
                            // copy import data for appParameter
                            appParameter.SpkSteeringInitialConfig[(uint)userProdIdx][spkOfst].SpkSteeringCompConfigure.Copy(spkSteerCompConfigure);
                        }
                    }

                } finally {
                    // The reader is disposed first, then the stream in the outer finally. Both run
                    // on success, on the early return after the product list and on every thrown
                    // exception.
                    br.Dispose();
                }
            } finally {
                s.Dispose();
            }
        }

        /// <summary>
        /// ALApp Simulation用paramファイルをImportする
        /// </summary>
        /// <returns></returns>
        void ImportSimulationParameter(AppParameter appParameter) {
            // The same 74-byte reusable buffer as the application import. No simulation field is
            // longer than 8 bytes.
            byte[] buffer = new byte[SPK_PRODUCT_SIZE];
            int size, ret;

            // ALApp Simulation用paramファイルパスをカレントディレクトリから相対パスで設定する
            var fileName = Path.Combine(
                 Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "appsimulation.cfg");

            // simulation config paramファイルストリーム入力初期化
            Stream s = File.OpenRead(fileName);
            // The path is built the same way as for application.cfg, from the executing assembly's
            // folder. A missing file throws to Import after application.cfg has already been
            // applied.
            try {

                // simulation config paramファイルストリーム入力バイナリ変換初期化
                BinaryReader br = new BinaryReader(s);
                try {

                    // system configのidentify codeをimport
                    size = br.Read(buffer, 0, IDENTIFY_CODE_SIZE);
                    if (IDENTIFY_CODE_SIZE != size) {
                        throw new IOException();
                    }

                    uint flag;
                    ret = ConvertControlFormatProcessor.ConvertIdentifyCodeFormat2Value(out flag, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }

                    // The simulation file must carry the same identify code as application.cfg and
                    // is rejected on any other value.
                    if(flag != 0x414C3857u) {
                        throw new IOException();
                    }

                    // Fields are gathered into this local structure and handed to appParameter
                    // only at the end. A failure anywhere in this file therefore leaves
                    // SteeringParameter untouched.
                    SteeringSimulationParameterTAG simulationParam = new SteeringSimulationParameterTAG();
                    // Five 8-byte unsigned values come first, at offsets 4 to 43: unit height and
                    // width, map y offset, then map height and width.
                    size = br.Read(buffer, 0, sizeof(ulong));
                    if (sizeof(ulong) != size) {
                        throw new IOException();
                    }
                    ulong height;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out height, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitSize.height = height;

                    size = br.Read(buffer, 0, sizeof(ulong));
                    if (sizeof(ulong) != size) {
                        throw new IOException();
                    }
                    ulong width;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out width, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitSize.width = width;

                    size = br.Read(buffer, 0, sizeof(ulong));
                    if (sizeof(ulong) != size) {
                        throw new IOException();
                    }
                    ulong y_offset;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out y_offset, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.MapSize.y_offset = y_offset;

                    size = br.Read(buffer, 0, sizeof(ulong));
                    if (sizeof(ulong) != size) {
                        throw new IOException();
                    }
                    ulong map_size_height;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out map_size_height, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.MapSize.MapSize.height = map_size_height;

                    size = br.Read(buffer, 0, sizeof(ulong));
                    if (sizeof(ulong) != size) {
                        throw new IOException();
                    }
                    ulong map_size_width;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out map_size_width, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.MapSize.MapSize.width = map_size_width;

                    // Nine 8-byte signed values follow, at offsets 44 to 115: the driver unit
                    // distance, then x/y pairs for the front-top, front-bottom, back-top and
                    // back-bottom offsets.
                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long distance;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out distance, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.driver_units_distance = distance;

                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long front_top_x_pos;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out front_top_x_pos, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.FrontTopOffset.x_pos = front_top_x_pos;

                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long front_top_y_pos;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out front_top_y_pos, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.FrontTopOffset.y_pos = front_top_y_pos;

                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long front_bottom_x_pos;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out front_bottom_x_pos, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.FrontBottomOffset.x_pos = front_bottom_x_pos;

                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long front_bottom_y_pos;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out front_bottom_y_pos, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.FrontBottomOffset.y_pos = front_bottom_y_pos;

                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long back_top_x_pos;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out back_top_x_pos, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.BackTopOffset.x_pos = back_top_x_pos;

                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long back_top_y_pos;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out back_top_y_pos, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.BackTopOffset.y_pos = back_top_y_pos;

                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long back_bottom_x_pos;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out back_bottom_x_pos, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.BackBottomOffset.x_pos = back_bottom_x_pos;

                    size = br.Read(buffer, 0, sizeof(long));
                    if (sizeof(long) != size) {
                        throw new IOException();
                    }
                    long back_bottom_y_pos;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out back_bottom_y_pos, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SpeakerUnitDetailParam.BackBottomOffset.y_pos = back_bottom_y_pos;

                    // Five 8-byte doubles come next, at offsets 116 to 155: temperature, offset
                    // and coefficient for the sound velocity, then maximum SPL and measuring
                    // distance.
                    size = br.Read(buffer, 0, sizeof(double));
                    if (sizeof(double) != size) {
                        throw new IOException();
                    }
                    double celsius;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out celsius, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SoundVerocityParam.celsius_temperature = celsius;

                    size = br.Read(buffer, 0, sizeof(double));
                    if (sizeof(double) != size) {
                        throw new IOException();
                    }
                    double offset;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out offset, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SoundVerocityParam.offset = offset;

                    size = br.Read(buffer, 0, sizeof(double));
                    if (sizeof(double) != size) {
                        throw new IOException();
                    }
                    double coef;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out coef, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.SoundVerocityParam.coef = coef;

                    size = br.Read(buffer, 0, sizeof(double));
                    if (sizeof(double) != size) {
                        throw new IOException();
                    }
                    double max_spl;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out max_spl, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.MiscParam.max_spl = max_spl;

                    size = br.Read(buffer, 0, sizeof(double));
                    if (sizeof(double) != size) {
                        throw new IOException();
                    }
                    double distance_measure;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out distance_measure, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.MiscParam.distance_measure = distance_measure;

                    // Seven 4-byte signed integers close the fixed part, at offsets 156 to 183:
                    // octave band, frequency count, start and end, then angle step, start and end.
                    size = br.Read(buffer, 0, sizeof(int));
                    if (sizeof(int) != size) {
                        throw new IOException();
                    }
                    int octave_band;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out octave_band, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.MiscParam.octave_band = octave_band;

                    size = br.Read(buffer, 0, sizeof(int));
                    if (sizeof(int) != size) {
                        throw new IOException();
                    }
                    int freq_count;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out freq_count, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    // This count sizes the frequency table and the first dimension of both
                    // response tables below. It must match the data that follows exactly.
                    simulationParam.FreqParam.count = freq_count;

                    size = br.Read(buffer, 0, sizeof(int));
                    if (sizeof(int) != size) {
                        throw new IOException();
                    }
                    int freq_start;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out freq_start, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.FreqParam.start = freq_start;

                    size = br.Read(buffer, 0, sizeof(int));
                    if (sizeof(int) != size) {
                        throw new IOException();
                    }
                    int freq_end;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out freq_end, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.FreqParam.end = freq_end;

                    size = br.Read(buffer, 0, sizeof(int));
                    if (sizeof(int) != size) {
                        throw new IOException();
                    }
                    int angle_step;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out angle_step, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.AngleParam.step = angle_step;

                    size = br.Read(buffer, 0, sizeof(int));
                    if (sizeof(int) != size) {
                        throw new IOException();
                    }
                    int angle_start;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out angle_start, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.AngleParam.start = angle_start;

                    size = br.Read(buffer, 0, sizeof(int));
                    if (sizeof(int) != size) {
                        throw new IOException();
                    }
                    int angle_end;
                    ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out angle_end, buffer, 0);
                    if (-1 == ret) {
                        throw new IOException();
                    }
                    simulationParam.AngleParam.end = angle_end;

                    // The frequency table length is copied from FreqParam.count before any array
                    // is built.
                    simulationParam.ArithmetricParam.freq_count = simulationParam.FreqParam.count;
                    // Integer division of the angle span by the step: for start 0, end 90 and step
                    // 10 it gives 9. A step of 0 throws DivideByZeroException, which Import's
                    // catch handles.
                    simulationParam.ArithmetricParam.angle_count = (simulationParam.AngleParam.end - simulationParam.AngleParam.start) / simulationParam.AngleParam.step;
                    // The count is then doubled and one is added, giving 2 × 9 + 1 = 19 columns in
                    // the example. This is the second dimension of both response tables.
                    simulationParam.ArithmetricParam.angle_count = 2 * simulationParam.ArithmetricParam.angle_count + 1;
                    // A negative frequency count makes this array creation throw, which also ends
                    // in Import's catch.
                    simulationParam.ArithmetricParam.freqs = new double[simulationParam.ArithmetricParam.freq_count];
                    // freq_count doubles follow the 184-byte fixed part, one per frequency. With 3
                    // frequencies they take 24 bytes.
                    for (int i = 0; i < simulationParam.FreqParam.count; i++) {
                        size = br.Read(buffer, 0, sizeof(double));
                        if (sizeof(double) != size) {
                            throw new IOException();
                        }
                        double freqs;
                        ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out freqs, buffer, 0);
                        if (-1 == ret) {
                            throw new IOException();
                        }
                        simulationParam.ArithmetricParam.freqs[i] = freqs;
                    }

                    // Magnitudes are read row by row, all angles of the first frequency before the
                    // second. With 3 frequencies and 19 angles that is 57 doubles, 456 bytes.
                    simulationParam.ArithmetricParam.mags = new double[simulationParam.ArithmetricParam.freq_count, simulationParam.ArithmetricParam.angle_count];
                    for (int i = 0; i < simulationParam.ArithmetricParam.freq_count; i++) {
                        for (int j = 0; j < simulationParam.ArithmetricParam.angle_count; j++) {
                            size = br.Read(buffer, 0, sizeof(double));
                            if (sizeof(double) != size) {
                                throw new IOException();
                            }
                            double mags;
                            ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out mags, buffer, 0);
                            if (-1 == ret) {
                                throw new IOException();
                            }
                            simulationParam.ArithmetricParam.mags[i, j] = mags;
                        }
                    }

                    // Phases follow the magnitudes in the same row-major order and count. The
                    // whole example file is therefore 184 + 24 + 456 + 456 = 1120 bytes, and any
                    // bytes after that are not read.
                    simulationParam.ArithmetricParam.phases = new double[simulationParam.ArithmetricParam.freq_count, simulationParam.ArithmetricParam.angle_count];
                    for (int i = 0; i < simulationParam.ArithmetricParam.freq_count; i++) {
                        for (int j = 0; j < simulationParam.ArithmetricParam.angle_count; j++) {
                            size = br.Read(buffer, 0, sizeof(double));
                            if (sizeof(double) != size) {
                                throw new IOException();
                            }
                            double phases;
                            ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2DoubleValue(out phases, buffer, 0);
                            if (-1 == ret) {
                                throw new IOException();
                            }
                            simulationParam.ArithmetricParam.phases[i, j] = phases;
                        }
                    }

                    // The completed structure is passed by ref to SteeringParameter.Set. This is
                    // the only point where this method writes to appParameter.
                    appParameter.SteeringParameter.Set(ref simulationParam);

                } finally {
                    // Disposal runs on success and on every exception, as in ImportAppParameter.
                    br.Dispose();
                }
            } finally {
                s.Dispose();
            }
        }
        #endregion
    }
}
