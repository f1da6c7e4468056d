/*
 * Reads a big-endian status parameter message out of a byte buffer, one field group per call.
 * Unit-level parsers read the unit ID, status word and impediment value, then a block header
 * parser reads each block ID, and one parser per block kind reads that block's fields. Every
 * parser takes the same ref offset and a max_size limit. It first checks that its fixed byte count
 * fits between offset and max_size. On success it moves offset past the bytes it read, so a caller
 * can chain calls over one buffer. Multi-byte values go through HostNetByteOrderProcessor, and
 * single-byte fields are copied straight from the buffer.
 */
#region Using Directives

using System;


#endregion

namespace MELDARIA.ALControlLib.Common
{
    /// <summary>
    /// ステータスパラメータデータフォーマットを処理するクラス
    /// </summary>
    public sealed class StatusParameterFormatProcessor
    {
        /// <summary>
        /// Return codes shared by the parsers: int-returning parsers report SUCCESS or a failure
        /// code, while the ID parsers return the ID itself or a UInt16.MaxValue sentinel.
        /// </summary>
        internal static class Constant
        {
            /// <summary>
            /// Returned when the offset is negative, when the block would run past max_size, or
            /// when a byte-order conversion fails in the unit-level parsers.
            /// </summary>
            public const int INVALID_PARAMETERS = -1;
            public const int SUCCESS = 0;

            /// <summary>
            /// Both sentinels are 65535, so an ID of 65535 read from the buffer looks the same to
            /// the caller as a failed read.
            /// </summary>
            public const ushort INVALID_UNIT = UInt16.MaxValue;
            public const ushort INVALID_BLOCK = UInt16.MaxValue;

        }

        #region Constant

        /// <summary>
        /// Block ID values as they appear in a block header; the header parser returns them
        /// unchanged, without checking them against this list.
        /// </summary>
        internal static class StatusParameterBlockIdConstant
        {
            // Level model
            public const ushort LEVEL = 1;

            // CompRD model
            public const ushort COMP_RD = 2;

            // Gate model
            public const ushort GATE = 3;

            // CobraNETInterface
            public const ushort COBRA_IF = 4;

            // Ducker
            public const ushort DUCKER = 5;

            // Ducker Priority
            public const ushort DUCKER_PRIORITY = 6;
        }

        /// <summary>
        /// Byte counts each parser checks against max_size before it reads anything; for the block
        /// parsers they equal the sum of the fields read, for example CompRd is 1+1+1+4+4+4 = 15.
        /// </summary>
        internal static class StatusParameterBlockSizeConstant
        {
            // Unit information
            public const int UNIT_ID = 2;
            public const int STATUS = 2;
            /// <summary>
            /// The impediment is a 32-bit value, so it takes four bytes, against two for the unit
            /// ID and status.
            /// </summary>
            public const int IMPEDIMENT = 4;

            // Block header
            public const int BLOCK_HEADER = 2;

            // Level model
            public const int LEVEL = 6;

            // CompRd model
            public const int COMP_RD = 15;

            // Gate model
            public const int GATE = 10;

            // CobraNETInterface
            public const int COBRA_IF = 3;

            // Ducker
            public const int DUCKER = 5;

            // Ducker Priority
            public const int DUCKER_PRIORITY = 1;
        }

        #endregion

        #region Unit Parser

        /// <summary>
        /// Returns the 16-bit unit ID at offset and advances offset by 2, or returns INVALID_UNIT
        /// and leaves offset where it was.
        /// </summary>
        public static UInt16 ParseStatusParameterFormatUnitID(byte[] buffer, ref int offset, int max_size)
        {
            // The bounds rule every parser shares. With max_size 12, an offset of 10 passes
            // because 10+2 = 12 is not greater than 12, and bytes 10 and 11 are read. An offset of
            // 11 fails.
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.UNIT_ID)) > max_size))
            {
                return Constant.INVALID_UNIT;
            }

            UInt16 id;

            // The value is converted from network (big-endian) byte order, and any non-zero result
            // from the converter counts as failure.
            int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out id,
                                                                                            buffer,
                                                                                            offset);
            if (0 != result)
            {
                return Constant.INVALID_UNIT;
            }

            // Offset moves only after a successful read, so a failed call can be retried or
            // reported at the same position.
            offset += StatusParameterBlockSizeConstant.UNIT_ID;

            return id;
        }

        /// <summary>
        /// Writes the 16-bit status into the ref argument and returns SUCCESS; on failure status
        /// may be untouched and offset stays put.
        /// </summary>
        public static int ParseStatusParameterFormatStatus(ref UInt16 status, byte[] buffer, ref int offset, int max_size)
        {
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.STATUS)) > max_size))
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out status,
                                                                                            buffer,
                                                                                            offset);
            if (0 != result)
            {
                return Constant.INVALID_PARAMETERS;
            }

            offset += StatusParameterBlockSizeConstant.STATUS;

            return Constant.SUCCESS;
        }

        /// <summary>
        /// Same pattern as the status parser, but it reads a four-byte unsigned value and advances
        /// offset by 4.
        /// </summary>
        public static int ParseStatusParameterFormatImpediment(ref UInt32 impediment, byte[] buffer, ref int offset, int max_size)
        {
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.IMPEDIMENT)) > max_size))
            {
                return Constant.INVALID_PARAMETERS;
            }

            int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out impediment,
                                                                                            buffer,
                                                                                            offset);
            if (0 != result)
            {
                return Constant.INVALID_PARAMETERS;
            }

            offset += StatusParameterBlockSizeConstant.IMPEDIMENT;

            return Constant.SUCCESS;
        }

        /// <summary>
        /// Reads the two-byte block ID that starts each block and advances past it. The caller then
        /// picks the matching block parser, which reads from the new offset.
        /// </summary>
        public static UInt16 ParseStatusParameterFormatBlockID(byte[] buffer, ref int offset, int max_size)
        {
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.BLOCK_HEADER)) > max_size))
            {
                return Constant.INVALID_BLOCK;
            }

            UInt16 id;

            int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out id,
                                                                                            buffer,
                                                                                            offset);
            if (0 != result)
            {
                return Constant.INVALID_BLOCK;
            }

            offset += StatusParameterBlockSizeConstant.BLOCK_HEADER;

            return id;
        }

        #endregion

        #region Level

        /// <summary>
        /// Reads area and channel bytes followed by a four-byte big-endian float level, six bytes
        /// in total.
        /// </summary>
        public static int ParseStatusParameterFormatLevel(ref SpeakerStatusConstant.LevelStatusTAG info, byte[] buffer, ref int offset, int max_size)
        {
            // Once this check passes, the single-byte reads below cannot run past max_size, so
            // they index the buffer directly.
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.LEVEL)) > max_size))
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Primary setting items

            // AREA
            // 1Byte
            info._area = buffer[offset++];

            // CH
            // 1Byte
            info._ch = buffer[offset++];

            // Level
            // 4Byte
            int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2FloatValue(out info._rawLevel,
                                                                                       buffer,
                                                                                       offset);
            // Offset has already moved past area and channel when this check runs, so a conversion
            // failure leaves it two bytes into the block.
            if (0 != result)
            {
                return Constant.INVALID_UNIT;
            }

            // The float converter does not move offset, so each four-byte field is skipped here by
            // hand.
            offset += 4;
            return Constant.SUCCESS;
        }

        #endregion

        #region CompRd

        /// <summary>
        /// Reads area, channel and offset bytes, then three big-endian floats (peak, RMS,
        /// reduction), in that fixed order.
        /// </summary>
        public static int ParseStatusParameterFormatCompRd(ref SpeakerStatusConstant.CompRdStatusTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.COMP_RD)) > max_size))
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Primary setting items

            // AREA
            // 1Byte
            info._area = buffer[offset++];

            // CH
            // 1Byte
            info._ch = buffer[offset++];

            // Offset
            // 1Byte
            info._offset = buffer[offset++];

            // Peak
            // 4Byte
            int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2FloatValue(out info._rawPeak,
                                                                                       buffer,
                                                                                       offset);
            if (0 != result)
            {
                return Constant.INVALID_UNIT;
            }

            // Each float field starts where the previous one ended: with offset 100 on entry, peak
            // starts at 103, RMS at 107 and reduction at 111, and the call returns with offset
            // 115.
            offset += 4;

            // RMS Level
            // 4byte
            result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2FloatValue(out info._rawRms,
                                                                                   buffer,
                                                                                   offset);
            if (0 != result)
            {
                return Constant.INVALID_UNIT;
            }

            offset += 4;

            // Reduction
            // 4byte
            result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2FloatValue(out info._rawReduction,
                                                                                   buffer,
                                                                                   offset);
            if (0 != result)
            {
                return Constant.INVALID_UNIT;
            }

            offset += 4;
            return Constant.SUCCESS;
        }

        #endregion

        #region Gate

        /// <summary>
        /// Reads channel, RMS float, reduction float and a gate-close byte: 1+4+4+1 = 10 bytes,
        /// matching GATE.
        /// </summary>
        public static int ParseStatusParameterFormatGate(ref SpeakerStatusConstant.GateStatusTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.GATE)) > max_size))
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Primary setting items

            // CH
            // 1Byte
            info._ch = buffer[offset++];

            // RMS Level
            // 4byte
            int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2FloatValue(out info._rawRms,
                                                                                       buffer,
                                                                                       offset);
            if (0 != result)
            {
                return Constant.INVALID_UNIT;
            }

            offset += 4;

            // Reduction
            // 4byte
            result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2FloatValue(out info._rawReduction,
                                                                                   buffer,
                                                                                   offset);
            if (0 != result)
            {
                return Constant.INVALID_UNIT;
            }

            offset += 4;

            // Gate Close
            // 1Byte
            info._gateClose = buffer[offset++];
            
            // On success offset has moved exactly GATE (10) bytes from where it started.
            return Constant.SUCCESS;
        }

        #endregion

        #region CobraNETInterface

        /// <summary>
        /// Reads three single-byte fields (current interface, primary link, secondary link). The
        /// bounds check covers these three bytes only.
        /// </summary>
        public static int ParseStatusParameterFormatCobraIF(ref SpeakerStatusConstant.CobraNetStatusTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.COBRA_IF)) > max_size))
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Primary setting items

            // CURRENT I/F
            // 1Byte
            info._currentIF = buffer[offset++];

            // PRIMARY LINK
            // 1Byte
            info._primaryLink = buffer[offset++];

            // SECONDARY LINK
            // 1Byte
            info._secondaryLink = buffer[offset++];

            // padding 1 byte.
            offset += 1;

            // By this point offset has moved four bytes: the three fields plus one padding byte
            // after them.
            return Constant.SUCCESS;
        }

        #endregion

        #region Ducker

        /// <summary>
        /// Duckerブロック解析処理を行います。
        /// </summary>
        /// <param name="info">Duckerブロックパラメータ</param>
        /// <param name="buffer">バッファ</param>
        /// <param name="offset">オフセット位置</param>
        /// <param name="max_size">最大有効サイズ</param>
        public static int ParseStatusParameterFormatDucker(ref SpeakerStatusConstant.DuckerStatusTAG info, byte[] buffer, ref int offset, int max_size)
        {
            // Ducker blocks are a channel byte followed by a four-byte big-endian reduction float,
            // five bytes in total.
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.DUCKER)) > max_size))
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Primary setting items

            // CH
            // 1Byte
            info._ch = buffer[offset++];

            // Reduction
            // 4byte
            int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2FloatValue(out info._rawReduction,
                                                                                   buffer,
                                                                                   offset);
            if (0 != result)
            {
                return Constant.INVALID_UNIT;
            }

            // With offset 40 on entry, the channel is read at 40, the float at 41 to 44, and
            // offset returns as 45.
            offset += 4;
            return Constant.SUCCESS;
        }

        #endregion


        #region DuckerPriority

        /// <summary>
        /// ブロック解析処理を行います。
        /// </summary>
        /// <param name="info">Duckerブロックパラメータ</param>
        /// <param name="buffer">バッファ</param>
        /// <param name="offset">オフセット位置</param>
        /// <param name="max_size">最大有効サイズ</param>
        public static int ParseStatusParameterFormatDuckerPriority(ref SpeakerStatusConstant.DuckerPriorityStatusTAG info, byte[] buffer, ref int offset, int max_size)
        {
            // The smallest block: one priority byte, so any non-negative offset below max_size
            // passes.
            if ((offset < 0) ||
                ((offset + (StatusParameterBlockSizeConstant.DUCKER_PRIORITY)) > max_size))
            {
                return Constant.INVALID_PARAMETERS;
            }

            // Primary setting items

            // PRIORITY
            // 1Byte
            info._priority = buffer[offset++];

            // Offset has moved one byte and the priority value is stored as read, without range
            // checking.
            return Constant.SUCCESS;
        }

        #endregion

    }
}
