/*
 * Framing constants for the TCP link with speaker units: two ports, buffer sizes, and the byte
 * layout of the 16-byte message header. A frame of at most 1024 bytes splits into header, body and
 * a 2-byte CRC, so the body holds 1024 - 16 - 2 = 1006 bytes. Header offsets are chained from
 * field sizes, so resizing one field moves every later offset.
 */
using System;

namespace MELDARIA.ALControlLib.Common
{
    internal static class TcpCommConstant
    {
        /********************
            public constant
        ********************/

        // TCPポート
        public const int TCP_PORT_SYNC_COMM = 35301;
        public const int TCP_PORT_STATUS_COMM = 35302;

        // TCPバッファーサイズ
        public const int TCP_SEND_BUFFER_SIZE = 2048;
        public const int TCP_RECEIVE_BUFFER_SIZE = 2048;

        // １度に転送可能なTCP最大データサイズ
        public const int TCP_TRANS_BUFFER_SIZE = 1024;

        // TCPヘッダーサイズ
        public const int TCP_HEADER_SIZE = 16;

        // TCP CRCデータサイズ
        public const int TCP_CRC_SIZE = 2;

        // TCP ResultCodeサイズ
        public const int TCP_RESULT_SIZE = 2;

        // TCP Bodyサイズ
        public const int TCP_BODY_SIZE = TCP_TRANS_BUFFER_SIZE - TCP_HEADER_SIZE - TCP_CRC_SIZE;

        // ヘッダーの識別子
        public const int TCP_HEADER_IDENTIFY_CODE_SIZE = 4;
        /// <summary>
        /// The four header identify bytes are the ASCII characters of these literals, held as ints.
        /// </summary>
        public const int TCP_HEADER_IDENTIFY_CODE_0 = 'A';
        public const int TCP_HEADER_IDENTIFY_CODE_1 = 'L';
        public const int TCP_HEADER_IDENTIFY_CODE_2 = '8';
        public const int TCP_HEADER_IDENTIFY_CODE_3 = 'W';

        // 受信データオフセットサイズ
        public const int TCP_RECEIVE_OFFSET_IDENTIFY_CODE = 0;
        /// <summary>
        /// Offsets chain as 0, 4, 8, 10, 12: the four identify bytes, then a UInt32 sequence
        /// number, then a UInt16 command ID and a UInt16 parameter length, followed by the package
        /// ID.
        /// </summary>
        public const int TCP_RECEIVE_OFFSET_SEQUENCE_NUMBER = TCP_RECEIVE_OFFSET_IDENTIFY_CODE + TCP_HEADER_IDENTIFY_CODE_SIZE;
        public const int TCP_RECEIVE_OFFSET_COMMAND_ID = TCP_RECEIVE_OFFSET_SEQUENCE_NUMBER + sizeof(UInt32);
        public const int TCP_RECEIVE_OFFSET_PARAM_LENGTH = TCP_RECEIVE_OFFSET_COMMAND_ID + sizeof(UInt16);
        public const int TCP_RECEIVE_OFFSET_PACKAGE_ID = TCP_RECEIVE_OFFSET_PARAM_LENGTH + sizeof(UInt16);

        /// <summary>
        /// Indexes of the four identify bytes within the header.
        /// </summary>
        public const int TCP_RECEIVE_OFFSET_ID_0 = 0;
        public const int TCP_RECEIVE_OFFSET_ID_1 = 1;
        public const int TCP_RECEIVE_OFFSET_ID_2 = 2;
        public const int TCP_RECEIVE_OFFSET_ID_3 = 3;

        // 予約項目値
        public const Byte TCP_RESERVED_FIELD_VALUE = 0x00;

        /********************
            enum
        ********************/

        // メッセージタイプ
        // コマンドタイプ
        internal enum CommandTypeENUM : ushort
        {
            Notify = 0x0000,    //!< Notify
            Request = 0x0001,   //!< Request
            Answer = 0x0002,   //!< Answer
        }

        internal enum CommandResultValueENUM : ushort
        {
            Success = 0x0000,           //!< 成功
            CommError = 0x0001,         //!< 通信エラー
            ParameterError = 0x0002,    //!< 送信パラメータエラー
            CommandFailure = 0x0004,    //!< 受信パラメータエラー
        }
    }
}
