namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// データ読み書き定数群
    /// </summary>
    public static class DeviceScanConstant {
        /// <summary>
        /// UDP通信識別コード(0x9F38A581)
        /// </summary>
        public const uint UDP_COMM_IDENTIFY_CODE = 0x9F38A581;
        /// <summary>
        /// UDP通信プロトコルバージョン
        /// </summary>
        public const ushort UDP_COMM_PROTOCOL_VERSION = 0x100;


        /// <summary>
        /// 装置走査コマンドID
        /// </summary>
        public const byte UDP_COMM_COMMAND_ID_SCANNING = 0x90;

        /// <summary>
        /// 装置応答コマンドID
        /// </summary>
        public const byte UDP_COMM_COMMAND_ID_REPORT = 0x91;

        /// <summary>
        /// 書き込み要求コマンドID
        /// </summary>
        public const byte UDP_COMM_COMMAND_ID_WRITE = 0xA0;

        /// <summary>
        /// 書き込み応答コマンドID
        /// </summary>
        public const byte UDP_COMM_COMMAND_ID_WRITE_ACK = 0xA1;

        /// <summary>
        /// 動作制御要求コマンドID
        /// </summary>
        public const byte UDP_COMM_COMMAND_ID_CONTROL = 0xB0;

        /// <summary>
        /// 動作制御応答コマンドID
        /// </summary>
        public const byte UDP_COMM_COMMAND_ID_CONTROL_ACK = 0xB1;

        /// <summary>
        /// (内部使用)制御要求コマンドID
        /// </summary>
        internal enum ControlIdENUM : byte {
            /// <summary>設定リセット</summary>
            Reset = 0x00,
            /// <summary>試験開始要求</summary>
            TestStart = 0x01,
            /// <summary>試験終了要求</summary>
            TestStop = 0x02,
        }

        /// <summary>
        /// (内部使用)書き込み応答結果ステータス
        /// </summary>
        internal enum WriteAckStatusENUM : byte {
	        /// <summary>書き込み結果：正常動作</summary>
            Success      = 0x00,
	        /// <summary>書き込み結果：無効状態</summary>
            WriteDisable = 0x01,
	        /// <summary>書き込み結果：不正なIPアドレス</summary>
            InvalidIp    = 0x11,
        }

        /// <summary>
        /// (内部使用)制御応答結果ステータス
        /// </summary>
        internal enum ControlAckStatusENUM : byte {
            /// <summary>制御結果：正常動作</summary>
            Success		= 0x00,
            /// <summary>制御結果：制御要求拒否</summary>
            Forbidden	= 0x01
	    }


        /// <summary>
        /// (内部使用)汎用ヘッダー構造体 
        /// </summary>
        public struct DeviceScanHeaderTAG {
            /// <summary>識別子</summary>
            public uint _identifyCode;
            /// <summary>プロトコルバージョン</summary>
            public ushort _protocolVersion;
            /// <summary>コマンドID</summary>
            public byte _commandId;
        }

        /// <summary>
        /// (内部使用)書き込み要求応答データ構造体 
        /// </summary>
        public struct DeviceScanWriteAckTAG {
            /// <summary>書き込み結果</summary>
            /// <remarks>WriteAckStatusENUM を参照</remarks>
            public byte _status; 
        }

        /// <summary>
        /// (内部使用)制御応答データ構造体 
        /// </summary>
        public struct DeviceScanControlAckTAG {
            /// <summary>制御ID </summary>
            public byte _controlCommand;
            /// <summary>制御結果</summary>
            public byte _status;
        }
    }


}
