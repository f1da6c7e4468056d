/*
 * Packs integers, floats, doubles and 48-bit MAC values into a caller's byte array with the most
 * significant byte first, and reads them back out of such an array. Every method checks only that
 * the buffer is non-null and the offset non-negative, and returns Constant.INVALID_PARAMETERS (-1)
 * if either check fails. The integer writers build bytes with shifts. The float, double and MAC
 * writers reverse the output of BitConverter.GetBytes. Each GetNetByteOrderBytes writer returns
 * the offset just past what it wrote, so calls chain across consecutive fields. The
 * ConvertNetByteOrderBytes2 readers return a status code and give the value through the out
 * parameter, so a parsing caller advances its own offset, for example by the SIZE_OF_TYPE
 * constants.
 */
using System;
using System.Text;

namespace MELDARIA.ALControlLib.Common
{
    #region  HostNetByteOrderProcessor
    /// <summary>
    /// ホストネットバイトオーダー変換処理クラス
    /// </summary>
    public sealed class HostNetByteOrderProcessor
    {

        #region プロパティ
        #endregion プロパティ

        #region コンストラクタ

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// 16bit・符号付に対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesSigned16(Int16 val, byte[] buffer, int offset)
        {
            // Only a null buffer or a negative offset is rejected. The caller must also keep
            // offset + 2 inside the buffer, because a shorter buffer makes the assignments below
            // throw IndexOutOfRangeException instead of returning an error code. Every method in
            // this class has the same check and the same caller duty, scaled to the width of its
            // type.
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Shifting right by 8 and masking with 0xFF gives the high byte, and the unshifted
            // value masked gives the low byte. The Int16 is widened to int with its sign kept
            // before the shift, but the mask drops the extra bits. For example, -2 (0xFFFE) writes
            // 0xFF then 0xFE, and 0x1234 writes 0x12 then 0x34.
            buffer[offset + 0] = (byte)(val >> (1 * 8) & 0xFF);
            buffer[offset + 1] = (byte)(val >> (0 * 8) & 0xFF);

            // The returned position is where the next field starts: writing at offset 4 returns 6,
            // so the result can be passed straight to the next call. A valid call returns at least
            // 2, which keeps it apart from INVALID_PARAMETERS.
            return offset + 2;
        }

        /// <summary>
        /// 16bit・符号無しに対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesUnsigned16(UInt16 val, byte[] buffer, int offset)
        {
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Same layout as the signed version, without sign extension: 65535 (0xFFFF) writes
            // 0xFF 0xFF.
            buffer[offset + 0] = (byte)(val >> (1 * 8) & 0xFF);
            buffer[offset + 1] = (byte)(val >> (0 * 8) & 0xFF);

            return offset + 2;
        }

        /// <summary>
        /// 32bit・符号付に対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesSigned32(Int32 val, byte[] buffer, int offset)
        {
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Writes four bytes from the highest down; each shift is 8 times the byte's distance
            // from the low end. For example, 0x01020304 at offset 0 gives buffer[0..3] = 01 02 03
            // 04. For a negative value the arithmetic shift fills with ones, and the 0xFF mask
            // removes them.
            buffer[offset + 0] = (byte)(val >> (3 * 8) & 0xFF);
            buffer[offset + 1] = (byte)(val >> (2 * 8) & 0xFF);
            buffer[offset + 2] = (byte)(val >> (1 * 8) & 0xFF);
            buffer[offset + 3] = (byte)(val >> (0 * 8) & 0xFF);

            // Advances by the four bytes written.
            return offset + 4;
        }

        /// <summary>
        /// 32bit・符号無しに対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesUnsigned32(UInt32 val, byte[] buffer, int offset)
        {
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Same byte order as the signed 32-bit writer. UInt32 shifts fill with zeros instead
            // of ones, but the mask makes the bytes identical, so -1 as Int32 and 0xFFFFFFFF as
            // UInt32 both produce FF FF FF FF.
            buffer[offset + 0] = (byte)(val >> (3 * 8) & 0xFF);
            buffer[offset + 1] = (byte)(val >> (2 * 8) & 0xFF);
            buffer[offset + 2] = (byte)(val >> (1 * 8) & 0xFF);
            buffer[offset + 3] = (byte)(val >> (0 * 8) & 0xFF);

            return offset + 4;
        }

        /// <summary>
        /// 64bit・符号付に対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesSigned64(Int64 val, byte[] buffer, int offset)
        {
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Writes eight bytes with shifts from 56 down to 0 on the full 64-bit value. For
            // example, 0x0102030405060708 is written as 01 02 03 04 05 06 07 08.
            buffer[offset + 0] = (byte)(val >> (7 * 8) & 0xFF);
            buffer[offset + 1] = (byte)(val >> (6 * 8) & 0xFF);
            buffer[offset + 2] = (byte)(val >> (5 * 8) & 0xFF);
            buffer[offset + 3] = (byte)(val >> (4 * 8) & 0xFF);
            buffer[offset + 4] = (byte)(val >> (3 * 8) & 0xFF);
            buffer[offset + 5] = (byte)(val >> (2 * 8) & 0xFF);
            buffer[offset + 6] = (byte)(val >> (1 * 8) & 0xFF);
            buffer[offset + 7] = (byte)(val >> (0 * 8) & 0xFF);

            return offset + 8;
        }

        /// <summary>
        /// 64bit・符号無しに対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesUnsigned64(UInt64 val, byte[] buffer, int offset)
        {
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Same eight-byte order as the signed writer; values with the same bit pattern produce
            // identical bytes.
            buffer[offset + 0] = (byte)(val >> (7 * 8) & 0xFF);
            buffer[offset + 1] = (byte)(val >> (6 * 8) & 0xFF);
            buffer[offset + 2] = (byte)(val >> (5 * 8) & 0xFF);
            buffer[offset + 3] = (byte)(val >> (4 * 8) & 0xFF);
            buffer[offset + 4] = (byte)(val >> (3 * 8) & 0xFF);
            buffer[offset + 5] = (byte)(val >> (2 * 8) & 0xFF);
            buffer[offset + 6] = (byte)(val >> (1 * 8) & 0xFF);
            buffer[offset + 7] = (byte)(val >> (0 * 8) & 0xFF);

            return offset + 8;
        }

        /// <summary>
        /// 32bit・浮動小数点数に対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesFloat(Single val, byte[] buffer, int offset)
        {
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Floating-point bits cannot be shifted directly, so BitConverter.GetBytes supplies
            // the four IEEE 754 bytes in host order and they are copied from index 3 down to 0. On
            // a host that stores the least significant byte first, this puts the sign and exponent
            // byte first: 1.0f (0x3F800000) is written as 3F 80 00 00.
            byte[] SourceBuffer = BitConverter.GetBytes(val);
            buffer[offset + 0] = SourceBuffer[3];
            buffer[offset + 1] = SourceBuffer[2];
            buffer[offset + 2] = SourceBuffer[1];
            buffer[offset + 3] = SourceBuffer[0];

            return offset + 4;
        }

        /// <summary>
        /// 64bit・倍精度浮動小数点数に対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesDouble(Double val, byte[] buffer, int offset)
        {
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Same reversal over eight bytes: 1.0 (0x3FF0000000000000) is written as 3F F0 00 00
            // 00 00 00 00.
            byte[] SourceBuffer = BitConverter.GetBytes(val);
            buffer[offset + 0] = SourceBuffer[7];
            buffer[offset + 1] = SourceBuffer[6];
            buffer[offset + 2] = SourceBuffer[5];
            buffer[offset + 3] = SourceBuffer[4];
            buffer[offset + 4] = SourceBuffer[3];
            buffer[offset + 5] = SourceBuffer[2];
            buffer[offset + 6] = SourceBuffer[1];
            buffer[offset + 7] = SourceBuffer[0];

            return offset + 8;
        }

        /// <summary>
        /// MACAddressに対するネットワークバイトオーダー変換
        /// </summary>
        /// <param name="val">値</param>
        /// <param name="buffer">格納先</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int GetNetByteOrderBytesMacAddress(UInt64 val, byte[] buffer, int offset)
        {
            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Only the low six bytes of the 64-bit value are copied, in reverse, so the upper 16
            // bits are dropped. With val = 0x0000AABBCCDDEEFF on a least-significant-first host,
            // SourceBuffer[5] is 0xAA and the output is AA BB CC DD EE FF.
            byte[] SourceBuffer = BitConverter.GetBytes(val);
            buffer[offset + 0] = SourceBuffer[5];
            buffer[offset + 1] = SourceBuffer[4];
            buffer[offset + 2] = SourceBuffer[3];
            buffer[offset + 3] = SourceBuffer[2];
            buffer[offset + 4] = SourceBuffer[1];
            buffer[offset + 5] = SourceBuffer[0];

            // Advances by six, the width of the address, not by eight.
            return offset + 6;
        }

        /// <summary>
        /// ネットワークバイトオーダーを16bit・符号付に変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2Signed16Value(out Int16 val, byte[] buffer, int offset)
        {
            // An out parameter must be set on every return path, so it is zeroed before any check
            // and callers see 0 when the call fails.
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Changes only if the conversion throws. Readers return a status code, not a new
            // offset.
            int result = Constant.SUCCESS;

            // The two network-order bytes are swapped so that BitConverter, reading the least
            // significant byte first, sees the high byte at position 1. Bytes 0x12 0x34 decode to
            // 0x1234 (4660), and 0xFF 0xFE decode to -2. This indexing sits outside the try block,
            // so offset + 1 must lie within buffer.
            byte[] SourceBuffer = new byte[2];
            SourceBuffer[1] = buffer[offset + 0];
            SourceBuffer[0] = buffer[offset + 1];

            // Any exception during decoding is reported as INVALID_PARAMETERS, and val keeps the 0
            // set at the start.
            try
            {
                val = BitConverter.ToInt16(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            // Returns 0 on success and -1 otherwise; the caller then moves its read position, for
            // example by SIZE_OF_TYPE_SIGNED_16.
            return result;
        }

        /// <summary>
        /// ネットワークバイトオーダーを16bit・符号無しに変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2Unsigned16Value(out UInt16 val, byte[] buffer, int offset)
        {
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = Constant.SUCCESS;

            // Same swap as the signed reader, but 0xFF 0xFE decodes to 65534 here instead of -2.
            byte[] SourceBuffer = new byte[2];
            SourceBuffer[1] = buffer[offset + 0];
            SourceBuffer[0] = buffer[offset + 1];

            try
            {
                val = BitConverter.ToUInt16(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            return result;
        }

        /// <summary>
        /// ネットワークバイトオーダーを32bit・符号付に変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2Signed32Value(out Int32 val, byte[] buffer, int offset)
        {
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = Constant.SUCCESS;

            // Reverses four bytes into the scratch array: input 01 02 03 04 becomes 04 03 02 01,
            // which BitConverter reads as 0x01020304. Four bytes from offset onward must exist in
            // buffer.
            byte[] SourceBuffer = new byte[4];
            SourceBuffer[3] = buffer[offset + 0];
            SourceBuffer[2] = buffer[offset + 1];
            SourceBuffer[1] = buffer[offset + 2];
            SourceBuffer[0] = buffer[offset + 3];

            try
            {
                val = BitConverter.ToInt32(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            return result;
        }

        /// <summary>
        /// ネットワークバイトオーダーを32bit・符号無しに変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2Unsigned32Value(out UInt32 val, byte[] buffer, int offset)
        {
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = Constant.SUCCESS;

            // Same reversal as the signed 32-bit reader; FF FF FF FF decodes to 4294967295 instead
            // of -1.
            byte[] SourceBuffer = new byte[4];
            SourceBuffer[3] = buffer[offset + 0];
            SourceBuffer[2] = buffer[offset + 1];
            SourceBuffer[1] = buffer[offset + 2];
            SourceBuffer[0] = buffer[offset + 3];

            try
            {
                val = BitConverter.ToUInt32(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            return result;
        }

        /// <summary>
        /// ネットワークバイトオーダーを64bit・符号付に変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2Signed64Value(out Int64 val, byte[] buffer, int offset)
        {
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = Constant.SUCCESS;

            // Reverses eight bytes, the mirror of GetNetByteOrderBytesSigned64, so a value written
            // and then read at the same offset comes back unchanged.
            byte[] SourceBuffer = new byte[8];
            SourceBuffer[7] = buffer[offset + 0];
            SourceBuffer[6] = buffer[offset + 1];
            SourceBuffer[5] = buffer[offset + 2];
            SourceBuffer[4] = buffer[offset + 3];
            SourceBuffer[3] = buffer[offset + 4];
            SourceBuffer[2] = buffer[offset + 5];
            SourceBuffer[1] = buffer[offset + 6];
            SourceBuffer[0] = buffer[offset + 7];

            try
            {
                val = BitConverter.ToInt64(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            return result;
        }

        /// <summary>
        /// ネットワークバイトオーダーを64bit・符号無しに変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2Unsigned64Value(out UInt64 val, byte[] buffer, int offset)
        {
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = Constant.SUCCESS;

            // Same reversal as the signed 64-bit reader, decoded without a sign.
            byte[] SourceBuffer = new byte[8];
            SourceBuffer[7] = buffer[offset + 0];
            SourceBuffer[6] = buffer[offset + 1];
            SourceBuffer[5] = buffer[offset + 2];
            SourceBuffer[4] = buffer[offset + 3];
            SourceBuffer[3] = buffer[offset + 4];
            SourceBuffer[2] = buffer[offset + 5];
            SourceBuffer[1] = buffer[offset + 6];
            SourceBuffer[0] = buffer[offset + 7];

            try
            {
                val = BitConverter.ToUInt64(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            return result;
        }

        /// <summary>
        /// ネットワークバイトオーダーを32bit・浮動小数点数に変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2FloatValue(out Single val, byte[] buffer, int offset)
        {
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = Constant.SUCCESS;

            // Reversing the bytes before ToSingle undoes the reversal in
            // GetNetByteOrderBytesFloat: 3F 80 00 00 decodes to 1.0f.
            byte[] SourceBuffer = new byte[4];
            SourceBuffer[3] = buffer[offset + 0];
            SourceBuffer[2] = buffer[offset + 1];
            SourceBuffer[1] = buffer[offset + 2];
            SourceBuffer[0] = buffer[offset + 3];

            try
            {
                val = BitConverter.ToSingle(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            return result;
        }

        /// <summary>
        /// ネットワークバイトオーダーを64bit・倍精度浮動小数点数に変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2DoubleValue(out Double val, byte[] buffer, int offset)
        {
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = Constant.SUCCESS;

            byte[] SourceBuffer = new byte[8];
            SourceBuffer[7] = buffer[offset + 0];
            SourceBuffer[6] = buffer[offset + 1];
            SourceBuffer[5] = buffer[offset + 2];
            SourceBuffer[4] = buffer[offset + 3];
            SourceBuffer[3] = buffer[offset + 4];
            SourceBuffer[2] = buffer[offset + 5];
            SourceBuffer[1] = buffer[offset + 6];
            SourceBuffer[0] = buffer[offset + 7];

            try
            {
                val = BitConverter.ToDouble(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            return result;
        }

        /// <summary>
        /// ネットワークバイトオーダーをMACAddressに変換
        /// </summary>
        /// <param name="val">変換値</param>
        /// <param name="buffer">変換元</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        public static int ConvertNetByteOrderBytes2MacAddressValue(out UInt64 val, byte[] buffer, int offset)
        {
            val = 0;

            if (buffer == default(byte[]) || offset < 0)
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = Constant.SUCCESS;

            // The six input bytes fill positions 5 down to 0, and the two top positions are forced
            // to zero. On a least-significant-first host the result is therefore below 2^48: AA BB
            // CC DD EE FF decodes to 0x0000AABBCCDDEEFF. Only six bytes are read, matching the six
            // that GetNetByteOrderBytesMacAddress writes.
            byte[] SourceBuffer = new byte[8];
            SourceBuffer[7] = 0;
            SourceBuffer[6] = 0;
            SourceBuffer[5] = buffer[offset + 0];
            SourceBuffer[4] = buffer[offset + 1];
            SourceBuffer[3] = buffer[offset + 2];
            SourceBuffer[2] = buffer[offset + 3];
            SourceBuffer[1] = buffer[offset + 4];
            SourceBuffer[0] = buffer[offset + 5];

            try
            {
                val = BitConverter.ToUInt64(SourceBuffer, 0);
            }
            catch (ArgumentException)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            catch (Exception)
            {
                result = Constant.INVALID_PARAMETERS;
            }
            finally
            {
                SourceBuffer = null;
            }

            return result;
        }

        #endregion メソッド
        #region 定数など
        /// <summary>
        /// 定数定義
        /// </summary>
        internal static class Constant
        {
            #region Boolean値
            #endregion Boolean値

            #region 値
            /// <summary>
            /// Negative, so it cannot be confused with any offset a writer returns for valid input,
            /// which is at least 2. Readers also return it for a null buffer, a negative offset or
            /// a failed decode.
            /// </summary>
            public const int INVALID_PARAMETERS = -1;
            /// <summary>
            /// Returned only by readers; writers return the next offset instead.
            /// </summary>
            public const int SUCCESS = 0;

            #endregion 値
        }
        /// <summary>
        /// 各型のバイト数(読込み位置を進める量)
        /// </summary>
        public const int SIZE_OF_TYPE_UNSIGNED_16 = sizeof(UInt16);
        /// <summary>
        /// These byte widths are compile-time constants (2, 2, 4, 8 and 4) used to move a read
        /// position after a successful reader call, since readers return a status instead of a new
        /// offset.
        /// </summary>
        public const int SIZE_OF_TYPE_SIGNED_16 = sizeof(Int16);
        public const int SIZE_OF_TYPE_SIGNED_32 = sizeof(Int32);
        public const int SIZE_OF_TYPE_SIGNED_64 = sizeof(Int64);
        public const int SIZE_OF_TYPE_FLOAT = sizeof(Single);
        #region 構造体
        #endregion 構造体
        #region 列挙
        #endregion 列挙
        #endregion  定数など
    }
    #endregion HostNetByteOrderProcessor
}
