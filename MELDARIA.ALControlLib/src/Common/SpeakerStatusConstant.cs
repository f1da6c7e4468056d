/*
 * Shared sentinels, state enums and packed status structures for speaker units. Identity and
 * network sentinels mark fields whose value is not yet known. Several enums track scanning, IP
 * changing, firmware checking and synchronization. The trailing constants decode alarm and status
 * bitfields: the alarm bits give one bit per channel pair per byte, so a single uint reports
 * temperature and over-current for eight channels plus unit-wide faults.
 */
using System;

namespace MELDARIA.ALControlLib.Common
{
    public static class SpeakerStatusConstant
    {
        /********************
            public constant
        ********************/
        // deviceID
        public const ushort MIN_DEVICE_ID = 0x0001;                     // 最小値
        /// <summary>
        /// Device IDs reserve both ends of the ushort range: 0x0000 means not yet determined and
        /// 0xFFFF means invalid. Assigned IDs therefore begin at MIN_DEVICE_ID, and a
        /// zero-initialized field reads as unknown rather than invalid.
        /// </summary>
        public const ushort INVALID_DEVICE_ID = 0xffff;                 // 無効値
        public const ushort UNKNOWN_DEVICE_ID = 0x0000;                 // 不定

        // UnitID
        public const ushort INVALID_UNIT_ID = 0xFFFF;                   // 無効値
        /// <summary>
        /// Unit IDs use the same convention as device IDs: zero for undetermined, all ones for
        /// invalid.
        /// </summary>
        public const ushort UNKNOWN_UNIT_ID = 0x0000;                   // 不定

        // SpeakerID
        public const ushort INVALID_SPEAKER_ID = 0xFFFF;                // 無効値

        // FW version
        public const ulong INVALID_FW_VERSION = 0xffffffffffffffff;     // 無効値

        // MAC address
        public const ulong INVALID_MAC_ADDRESS = 0x0000000000000000;    // 無効値

        // IP address
        public const uint INVALID_IP_ADDRESS = 0x00000000;              // 無効値

        // DHCP
        public const byte DHCP_ENABLE = 0x01;                           // DHCP enable
        /// <summary>
        /// DHCP mode is a one-byte flag with only 0x00 and 0x01 named, matching the 1/0 meaning
        /// noted on the _dhcpMode field of DetectedDeviceTAG.
        /// </summary>
        public const byte DHCP_DISABLE = 0x00;                          // DHCP disable

        // Web port number
        public const ushort INVALID_WEB_PORT = 0x0000;                  // 無効値

        /// <summary>
        /// Members after Idle take implicit consecutive values, Requested = 1 through Scanning = 5,
        /// so inserting a member renumbers the later ones. InvalidStatus is pinned at 0xFFFF, far
        /// outside that run.
        /// </summary>
        public enum IPChangingStatusENUM
        {
            Idle = 0,
            Requested,
            WaitWriteAck,
            WaitResetAck,
            WaitScanning,
            Scanning,
            InvalidStatus = 0xFFFF,
        }

        public enum SpeakerDeviceTypeENUM
        {
            Sub = 0,
            Main,
        }
        /// <summary>
        /// Values run implicitly from Idle = 0 to CommError = 10, with the three error states after
        /// all progress states. A member added in the middle shifts the numeric value of every
        /// error code after it.
        /// </summary>
        public enum UnitCheckStatusENUM
        {
            Idle = 0,                       //!< Idle
            Checking,                       //!< Version checking
            CheckCompleted,                 //!< Version check completion
            FwTransferring,                 //!< File transfer
            FwFileChecking,                 //!< File CRC checking
            FwFlashWriting,                 //!< Flash writing
            FwReloading,                    //!< FW reloading
            FwResultChecking,               //!< resablt checking
            VersionError,                   //!< Version error
            NewerVersionError,              //!< New version error
            CommError,                      //!< TCP Communication error
        }

        /********************
            public struct
        ********************/
        public struct DetectedDeviceTAG                                                             // UDPにて検出したデバイスの情報
        {
            public Byte _writeMode;                                         // 一時的(0)/永続的(1)
            public Byte _dhcpMode;                                          // DHCP(1)/固定IP(0)
            /// <summary>
            /// The MAC is packed into a ulong, whose invalid marker is INVALID_MAC_ADDRESS. The
            /// IPv4 address, mask, gateway and DNS fields are each packed into a uint, whose
            /// invalid marker is INVALID_IP_ADDRESS.
            /// </summary>
            public ulong _mac;                                              // macアドレス
            public uint _ip;                                                // ipアドレス
            public uint _subnetMask;                                        // ネットマスク
            public uint _gateway;                                           // デフォルトゲートウェイ
            public Byte _dnsEnable;                                         // DNS自動取得(1:自動取得, 0:マニュアル設定)
            public uint _primaryDns;                                        // DNSサーバ
            public uint _secondaryDns;                                      // DNSサーバ
            public ushort _webPort;                                         // Webポート番号
            public string _modelName;                                       // システムモデル名
            public string _name;                                            // スピーカ名称
            public string _systemName;                                      // スタック名称
        }

        /// <summary>
        /// Byte-backed with explicit values 0 to 3, so a unit status fits in one byte.
        /// </summary>
        public enum SpeakerUnitStatusENUM : byte
        {
            NotDetect = 0x00,
            Udp_Detect = 0x01,
            Tcp_Detect = 0x02,
            Changing_IP = 0x03
        }

        public enum SyncStatusENUM
        {
            NoSync = 0,
            SyncNow,
            SyncComplete
        };

        public enum SyncDirectionENUM
        {
            NoDirection = 0,
            PcToUnit,
            UnitToPc
        }

        public enum MuteStatusENUM
        {
            Off = 0,
            On = 1,
        }

        /// <summary>
        /// Members take their values from SpeakerStatusTypeConstant, so casting between this enum
        /// and those int codes gives 0 for Disconnect and 1 for Connect.
        /// </summary>
        public enum ConnectionStatusENUM
        {
            Disconnect = SpeakerStatusTypeConstant.DISCONNECTED,
            Connect = SpeakerStatusTypeConstant.CONNECTED,
        }

        /// <summary>
        /// No member has the value zero, so a default or zero-initialized value of this type names
        /// neither interface.
        /// </summary>
        public enum CobraNetInterfaceENUM : byte
        {
            PRIMARY = 0x01,
            SECONDARY = 0x02,
        }

        /// <summary>
        /// Default and Min share the value 0, so Enum.ToString of 0 may return either name. The
        /// named range is 0 to Max = 7.
        /// </summary>
        public enum CobraNetLinkStatusENUM : byte
        {
            Default = 0x00,
            Min = 0x00,
            Max = 0x07
        }

        public struct CobraNetStatusTAG
        {
            /// <summary>
            /// These are raw byte fields; the struct itself does not tie _currentIF to
            /// CobraNetInterfaceENUM or the link bytes to CobraNetLinkStatusENUM.
            /// </summary>
            public byte _currentIF;
            public byte _primaryLink;
            public byte _secondaryLink;
        }

        /*****************************************************************
            スピーカ機器アラーム・ステータス情報
         ****************************************************************/
        public struct StatusArithmeticFloatTAG
        {
            public float _arithmetricValue;
            public float _rawValue;
        }

        public struct GateStatusTAG
        {
            public byte _ch;
            public float _rawRms;
            public float _rawReduction;
            public byte _gateClose;
        }

        public struct DuckerStatusTAG
        {
            public byte _ch;
            public float _rawReduction;
        }

        public struct DuckerPriorityStatusTAG
        {
            public byte _priority;
        }

        /// <summary>
        /// Explicit values 0 to 6 keep each area's number fixed even if members are reordered.
        /// </summary>
        public enum LevelAreaENUM
        {
            AnalogInput = 0,
            CobraNetInput = 1,
            MatrixOutput = 2,
            ProcessorInput = 3,
            ProcessorOutput = 4,
            Output = 5,
            CobraNetOutput = 6,
        }

        public enum CompAreaENUM
        {
            Comp = 0,
            BandComp = 1,
            OutputComp = 2,
        }

        public struct LevelStatusTAG
        {
            public byte _area;
            public byte _ch;
            public float _rawLevel;
        }

        public struct CompRdStatusTAG
        {
            public byte _area;
            public byte _ch;
            public byte _offset;
            public float _rawPeak;
            public float _rawRms;
            public float _rawReduction;
        }

        /// <summary>
        /// Bits 0 to 3 hold temperature alarms, one bit per channel pair: 0/1, 2/3, 4/5 and 6/7.
        /// </summary>
        public const uint SPEAKER_IMPEDIMENT_BIT_TEMP_01 = 0x00000001;                                          // 温度異常 0/1
        public const uint SPEAKER_IMPEDIMENT_BIT_TEMP_23 = 0x00000002;                                          // 温度異常 2/3
        public const uint SPEAKER_IMPEDIMENT_BIT_TEMP_45 = 0x00000004;                                          // 温度異常 4/5
        public const uint SPEAKER_IMPEDIMENT_BIT_TEMP_67 = 0x00000008;                                          // 温度異常 6/7

        /// <summary>
        /// Bits 8 to 11 repeat the same channel-pair layout for over-current. Shifting a
        /// temperature bit left by 8 gives the matching over-current bit; for pair 4/5, 0x00000004
        /// becomes 0x00000400.
        /// </summary>
        public const uint SPEAKER_IMPEDIMENT_BIT_OVER_CURRENT_01 = 0x00000100;                                  // 過 電 流 0/1
        public const uint SPEAKER_IMPEDIMENT_BIT_OVER_CURRENT_23 = 0x00000200;                                  // 過 電 流 2/3
        public const uint SPEAKER_IMPEDIMENT_BIT_OVER_CURRENT_45 = 0x00000400;                                  // 過 電 流 4/5
        public const uint SPEAKER_IMPEDIMENT_BIT_OVER_CURRENT_67 = 0x00000800;                                  // 過 電 流 6/7

        /// <summary>
        /// Bits 16 to 19 carry unit-wide faults rather than per-channel ones.
        /// </summary>
        public const uint SPEAKER_IMPEDIMENT_BIT_VCC = 0x00010000;                                              // 電 源 電 圧
        public const uint SPEAKER_IMPEDIMENT_BIT_COBRANET_DSP = 0x00020000;                                     // コブラネット
        public const uint SPEAKER_IMPEDIMENT_BIT_DSP = 0x00040000;                                              // Ｄ Ｓ Ｐ
        public const uint SPEAKER_IMPEDIMENT_BIT_FAULT_IN = 0x00080000;                                         // 故   障   入   力
        /// <summary>
        /// The network bit sits alone at bit 31, apart from the other groups.
        /// </summary>
        public const uint SPEAKER_IMPEDIMENT_BIT_NETWORK = 0x80000000;                                          // ネットワーク

        /// <summary>
        /// ORs every impediment bit except NETWORK, giving 0x000F0F0F. Masking a status word with
        /// it keeps bits 0-3, 8-11 and 16-19 and clears bit 31; for example, 0x80000102 &amp; mask
        /// = 0x00000102.
        /// </summary>
        public const uint SPEAKER_IMPEDIMENT_MASK_NORTIFIED = SPEAKER_IMPEDIMENT_BIT_TEMP_01 |
                                                              SPEAKER_IMPEDIMENT_BIT_TEMP_23 |
                                                              SPEAKER_IMPEDIMENT_BIT_TEMP_45 |
                                                              SPEAKER_IMPEDIMENT_BIT_TEMP_67 |
                                                              SPEAKER_IMPEDIMENT_BIT_OVER_CURRENT_01 |
                                                              SPEAKER_IMPEDIMENT_BIT_OVER_CURRENT_23 |
                                                              SPEAKER_IMPEDIMENT_BIT_OVER_CURRENT_45 |
                                                              SPEAKER_IMPEDIMENT_BIT_OVER_CURRENT_67 |
                                                              SPEAKER_IMPEDIMENT_BIT_VCC |
                                                              SPEAKER_IMPEDIMENT_BIT_COBRANET_DSP |
                                                              SPEAKER_IMPEDIMENT_BIT_DSP |
                                                              SPEAKER_IMPEDIMENT_BIT_FAULT_IN;

        public const ushort SPEAKER_STATUS_BIT_COBRA_LOCK   = 0x0001; //!< コブラ接続があるかどうか 0:接続 1:非接続
        /// <summary>
        /// The status mask equals the cobra-lock bit alone, so masking a status word with it keeps
        /// bit 0 and clears every other bit.
        /// </summary>
        public const ushort SPEAKER_STATUS_BIT_MASK = SPEAKER_STATUS_BIT_COBRA_LOCK;   
    }

}
