/*
 * Assembles one outgoing packet in a fixed 1024-byte buffer, with Length tracking how many bytes
 * are filled. The calls must run in order: CreateHeaderBlock writes a 16-byte header from offset
 * 0, SetParameterBlock copies the payload to offset 16 and records its size, and SetFooterField
 * appends a 2-byte CRC over everything written. Multi-byte fields are written through
 * HostNetByteOrderProcessor in network byte order.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    /// <summary>
    /// TCPの制御コマンドに関する情報を保持し、内部パケット作成を行うクラス
    /// </summary>
    public sealed class TcpControlCommand
    {
        #region プロパティ

        /// <summary>
        /// コマンドの長さを取得/設定します。
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// コマンドのバッファを取得/設定します。
        /// </summary>
        public byte[] Buffer { get; set; }

        /// <summary>
        /// フラグメントIDを取得/設定します。
        /// </summary>
        public byte PackageID { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コマンド送信クラスのインスタンスを初期化します。
        /// </summary>
        public TcpControlCommand()
        {
            Length = 0;
            // 1024 bytes fit the largest packet: 16 header + 1006 payload + 2 CRC.
            Buffer = new byte[1024];
        }

        #endregion

        /// <summary>
        /// Only Length is reset; old bytes stay in Buffer until overwritten.
        /// </summary>
        public void Clear()
        {
            Length = 0;
        }

        #region パブリックメソッド

        /// <summary>
        /// パケットのヘッダー部を作成して追加します(Lengthの初期値は0)
        /// </summary>
        /// <param name="seq_number">パケットのRTPヘッダーのシーケンス番号</param>
        /// <param name="command_type">パケットの制御コマンドのタイプ</param>
        /// <param name="command_id">パケットの制御コマンドのID</param>
        /// <param name="package_index">パケットの識別番号</param>
        public void CreateHeaderBlock(ushort seq_number, ushort command_type, ushort command_id, byte package_index)
        {
            Clear();

            // Each helper writes at the given offset and returns the next offset: the fixed ID
            // fills bytes 0 to 3, then sequence 4-5, type 6-7 and command ID 8-9.
            Length = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(0x414C3857u, Buffer, Length);                                  //固有ID
            Length = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(seq_number, Buffer, Length);                                   //SEQ_NUMBER
            Length = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(command_type, Buffer, Length);                                 //コマンドタイプ
            Length = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(command_id, Buffer, Length);                                   //コマンドID
            // Bytes 10 and 11 start as zero; SetParameterBlock later puts the payload length
            // there.
            Buffer[Length++] = 0x00;                                                                                                             //コマンドサブID LSB側入りだった
            Buffer[Length++] = 0x00;                                                                                                             //コマンドサブID MSB側入りだった
            // Fragment number at byte 12, then three zero bytes bring Length to 16.
            Buffer[Length++] = package_index;                                                                                                    //フラグメント
            Buffer[Length++] = 0x00;                                                                                                             //未使用
            Buffer[Length++] = 0x00;                                                                                                             //未使用
            Buffer[Length++] = 0x00;                                                                                                             //未使用
        }

        /// <summary>
        /// ペイロード部を作成して追加します(Lengthの更新も行います)
        /// </summary>
        /// <param name="length">書き込むデータの長さ</param>
        /// <param name="buffer">書き込むデータ</param>
        /// <returns>処理成功:true/処理失敗:false</returns>
        public bool SetParameterBlock(int length, byte[] buffer)
        {
            // 1006 is the most that still leaves 16 + 1006 + 2 = 1024, so header, payload and CRC
            // fit the buffer.
            if (length <= 0 || length > 1006 || buffer == null) { return false; }

            // Any failure of the copy, such as a source array shorter than length, returns false
            // before Length or the length field change.
            try
            {
                // The payload always lands at offset 16, so CreateHeaderBlock must have run just
                // before for Length and the data to line up.
                System.Array.Copy(buffer, 0, Buffer, 16, length);
            }
            catch (System.ArgumentNullException)
            {
                return false;
            }
            catch (System.RankException)
            {
                return false;
            }
            catch (System.ArrayTypeMismatchException)
            {
                return false;
            }
            catch (System.InvalidCastException)
            {
                return false;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return false;
            }
            catch (System.ArgumentException)
            {
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }

            // Written big-endian into bytes 10 and 11; the returned offset is discarded, so Length
            // is not moved by this write.
            HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16((ushort)length, Buffer, 10);       //現フラグメントのペイロード長
            // For example a 100-byte payload after the header gives 16 + 100 = 116.
            Length += length;

            return true;
        }
        /// <summary>
        /// フッターを追加します(Lengthの更新も行います)
        /// </summary>
        /// <returns>処理成功:true/処理失敗:false</returns>
        public bool SetFooterField()
        {
            // At least a full header must be present and at most 1022 bytes, leaving two bytes for
            // the CRC.
            if (Length < 16 ||
                Length > 1022) { return false; }

            Crc16Processor crcProcessor = Crc16Processor.GetInstance();

            // The CRC covers every byte from 0 up to Length, header and payload alike.
            ushort crc = crcProcessor.Arithmetic(Buffer, 0, Length);

            // Appends the CRC and adds 2 to Length, for example 116 becomes 118.
            Length = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(crc, Buffer, Length);     //CRC

            return true;
        }

        #endregion
    }
}
