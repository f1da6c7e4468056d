using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;


namespace MELDARIA.ALControlLib.Common
{
    /// <summary>
    /// 制御用パラメータ：フォーマット定義
    /// </summary>
    public sealed class ControlParameterFormatProcessor
    {
        /// <summary>
        /// Return codes and the padding byte. Every encoder returns INVALID_PARAMETERS (-1) on
        /// failure, which cannot be mistaken for a result because a successful encoder always
        /// returns an offset at least two past a non-negative start. SUCCESS (0) is the success
        /// result of the ...2Value readers. RESERVED is the zero byte written into padding
        /// positions, which the readers step over with offset++ without checking its value.
        /// </summary>
        internal static class Constant
        {
            public const int INVALID_PARAMETERS = -1;
            public const int SUCCESS = 0;
            public const byte RESERVED = 0x00;
            public const ushort INVALID_BLOCK_ID = (ushort)0xffff;
        }


        /// <summary>
        /// Block ids written as the 16-bit header of each block and returned by
        /// ControlParameterFormatHeader2Value for the caller to dispatch on. The values fall into
        /// bands: 1 to 18 for speaker and mixer blocks, 32 for steering simulation, 48 and 49 for
        /// group and security, 4097 to 4100 for live routing, 32769 to 32775 for the static routing
        /// and power-on blocks, and 0xFF01 upward for aggregate ids. INVALID_FILTER is also the
        /// header reader's failure result, so no real block can use 0xFFFF as its id and still be
        /// told apart from an error.
        /// </summary>
        internal static class ControlFilterTypeConstant
        {
            public const UInt16 MUTE = 1;
            public const UInt16 GAIN = 2;
            public const UInt16 LPF_HPF = 3;
            public const UInt16 EQ = 4;
            public const UInt16 COMP = 5;
            public const UInt16 BAND_COMP = 6;
            public const UInt16 DELAY = 7;
            public const UInt16 SYSTEM_LINK_DELAY = 8;

            public const UInt16 STEERING_GAIN = 9;
            public const UInt16 STEERING_EQ = 10;
            public const UInt16 STEERING_DELAY = 11;
            public const UInt16 STEERING_FILTER = 12;
            public const UInt16 STEERING_COMP = 13;

            public const UInt16 AUTO_MIX = 14;
            public const UInt16 GATE = 15;
            public const UInt16 DUCKER = 16;
            public const UInt16 FADER = 17;
            public const UInt16 MATRIX = 18;

            public const UInt16 STEERING_SIMULATION = 32;

            public const UInt16 GROUP = 48;
            public const UInt16 SECURITY = 49;

            public const UInt16 PROCESSOR_INPUT_SELECTOR = 4097;
            public const UInt16 COBRA_INPUT_SELECTOR = 4098;
            public const UInt16 COBRA_OUTPUT_SELECTOR = 4099;
            public const UInt16 COBRA_BUNDLE = 4100;

            public const UInt16 STATIC_COBRA = 32769;
            public const UInt16 STATIC_SYSTEM_LINK_DELAY = 32770;
            public const UInt16 STATIC_COBRA_INPUT_SELECTOR = 32772;
            public const UInt16 STATIC_COBRA_OUTPUT_SELECTOR = 32773;
            public const UInt16 STATIC_COBRA_BUNDLE = 32774;
            public const UInt16 STATIC_POWER_ON_MEMORY = 32775;

            public const UInt16 STEERING_ALL = (UInt16)0xFF01;
            public const UInt16 ROUTING_ALL = (UInt16)0xFF02;
            public const UInt16 STATIC_ALL = (UInt16)0xFF03;
            public const UInt16 AUTOMIX_ALL = (UInt16)0xFF04;
            public const UInt16 LPF_HPF_ALL = (UInt16)0xFF05;
            public const UInt16 EQ_ALL = (UInt16)0xFF06;
            public const UInt16 BAND_COMP_ALL = (UInt16)0xFF07;

            public const UInt16 ADVANCED_ALL = (UInt16)0xFF08;

            public const UInt16 SYSPARAM_ALL = (UInt16)0xFF0A;

            public const UInt16 INVALID_FILTER = (UInt16)0xFFFF;


            /// <summary>
            /// These three are bytes rather than 16-bit ids; a byte converts implicitly to UInt16,
            /// so passing one where a block id is expected would compile and write a 16-bit id with
            /// a zero high byte.
            /// </summary>
            public const byte SYSTEM = 0xFD;
            public const byte STATICS = 0xFE;
            public const byte CURRENT_WORK = 0xFF;
        }

        // 制御パラメータフィルターブロックあたりのバイト数を定義.
        internal static class ControlParameterBlockSizeConstant
        {
            /// <summary>
            /// HEADER is the two-byte block id at the start of every block, and every size below
            /// includes it; the readers subtract HEADER because they run after the id has been
            /// consumed. REQUEST_BLOCK is the header plus four bytes of selector or padding, six in
            /// all, and each request encoder writes exactly that many bytes.
            /// </summary>
            public const int HEADER = sizeof(UInt16);
            public const int REQUEST_BLOCK = (HEADER + 4);

            /// <summary>
            /// Worked sizes, header included: MUTE 3, GAIN 5 (signed 16-bit gain plus polarity
            /// byte), PF 11 (filter selector, type, 32-bit frequency, two Q bytes and use), EQ 12,
            /// COMP 12, BAND_COMP 17 and DELAY 5. Each must not be smaller than what the matching
            /// encoder writes, because these constants are the only check against max_size before
            /// the byte writes run.
            /// </summary>
            public const int MUTE = (HEADER + 1);
            public const int GAIN = (HEADER + sizeof(UInt16) + 1);
            public const int PF = (HEADER + 3 + sizeof(Int32) + sizeof(UInt16));
            public const int EQ = (HEADER + 2 + sizeof(Int32) + sizeof(UInt16) + sizeof(UInt16));
            public const int COMP = (HEADER + 2 + 2 + (sizeof(UInt16) * 2) + sizeof(UInt16));
            public const int BAND_COMP = (HEADER + 1 + sizeof(Int32) + 1 + 2 + (sizeof(UInt16) * 2) + 1 + 1 + 1);
            public const int DELAY = (HEADER + sizeof(UInt16) + 1);

            /// <summary>
            /// GROUP is 6 bytes: 16-bit filter id, one sync byte and one reserved byte. SECURITY is
            /// 6 bytes: 16-bit filter id and 16-bit level. SYSTEM_LINK_DELAY has the same 5-byte
            /// shape as DELAY.
            /// </summary>
            public const int GROUP = (HEADER + sizeof(UInt16) + 2);
            public const int SECURITY = (HEADER + (sizeof(UInt16) * 2));

            public const int SYSTEM_LINK_DELAY = (HEADER + sizeof(UInt16) + 1);

            /// <summary>
            /// STEERING_GAIN is 4 bytes (header and signed gain only), STEERING_EQ 12 bytes in the
            /// same layout as EQ, and STEERING_DELAY 5 bytes (channel byte and 16-bit delay).
            /// </summary>
            public const int STEERING_GAIN = (HEADER + sizeof(UInt16));
            public const int STEERING_EQ = (HEADER + 2 + sizeof(Int32) + sizeof(UInt16) + sizeof(UInt16));
            public const int STEERING_DELAY = (HEADER + 1 + sizeof(UInt16));
            /// <summary>
            /// 2 + 1 + 4 × 120 = 483 bytes: a channel byte and 120 single-precision coefficients.
            /// The 120 here must match the loop counts in ControlParameterFormatSteeringFilter and
            /// its reader, or the bounds check and the bytes actually written would disagree.
            /// </summary>
            public const int STEERING_FILTER = (HEADER + 1 + sizeof(float) * 120);
            public const int STEERING_COMP = (HEADER + 2 + 2 + (sizeof(UInt16) * 2) + sizeof(UInt16));
            /// <summary>
            /// 154 bytes in all; the encoder below traces how the 152-byte body is filled field by
            /// field.
            /// </summary>
            public const int STEERING_SIMULATION = (HEADER + 152);

            /// <summary>
            /// AUTO_MIX is 4 bytes (channel and filter byte). GATE is 13: channel, three signed
            /// 16-bit values for threshold, hysteresis and depth, then hold, attack, release and
            /// use bytes.
            /// </summary>
            public const int AUTO_MIX = (HEADER + 2);
            public const int GATE = (HEADER + 1 + (sizeof(UInt16) * 3) + 4);
            /// <summary>
            /// Ducker: id (2) + channel and priority (2) + depth (2) + attack, release and use (3) = 9 bytes.
            /// </summary>
            public const int DUCKER = (HEADER + 2 + sizeof(UInt16) + 3);
            /// <summary>
            /// FADER is 10 bytes: channel area, channel and group bytes, two signed 16-bit values,
            /// and a use byte.
            /// </summary>
            public const int FADER = (HEADER + 3 + (sizeof(UInt16) * 2) + 1);

            /// <summary>
            /// MATRIX is 7 bytes: input and output channel bytes, signed 16-bit gain and a use
            /// byte.
            /// </summary>
            public const int MATRIX = (HEADER + 2 + sizeof(UInt16) + 1);

            /// <summary>
            /// Unlike the int sizes above, these are typed UInt16; each sum is a constant that
            /// fits, so the compiler accepts the implicit narrowing. Worked values:
            /// PROCESSOR_INPUT_SELECTOR 5, COBRA_INPUT_SELECTOR 6, COBRA_OUTPUT_SELECTOR 4,
            /// COBRA_BUNDLE 6 (physical byte, 16-bit bundle, enable byte).
            /// </summary>
            public const UInt16 PROCESSOR_INPUT_SELECTOR = HEADER + 3;
            public const UInt16 COBRA_INPUT_SELECTOR = HEADER + 4;
            public const UInt16 COBRA_OUTPUT_SELECTOR = HEADER + 2;
            public const UInt16 COBRA_BUNDLE = HEADER + sizeof(UInt16) + 2;
            /// <summary>
            /// STATIC_COBRA is 5 bytes (latency, resolution, priority). The static selector and
            /// bundle sizes equal their live counterparts because the encoders write the same
            /// layouts under different ids; STATIC_POWER_ON_MEMORY is 4 bytes (preset byte and one
            /// reserved byte).
            /// </summary>
            public const UInt16 STATIC_COBRA = HEADER + 3;
            public const UInt16 STATIC_SYSTEM_LINK_DELAY = HEADER + sizeof(UInt16) + 1;
            public const UInt16 STATIC_COBRA_INPUT_SELECTOR = HEADER + 4;
            public const UInt16 STATIC_COBRA_OUTPUT_SELECTOR = HEADER + 2;
            public const UInt16 STATIC_COBRA_BUNDLE = HEADER + sizeof(UInt16) + 2;
            public const UInt16 STATIC_POWER_ON_MEMORY = HEADER + sizeof(UInt16);
        }


        /// <summary>
        /// Writes the two-byte block id at offset and returns the offset just after it, or -1 when
        /// offset is negative or the two bytes would pass max_size. Every block and request encoder
        /// calls this first; they have already checked the whole block against max_size, so this
        /// check only rejects anything for a direct caller.
        /// </summary>
        public static int ControlParameterFormatHeader(UInt16 block_id, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + HostNetByteOrderProcessor.SIZE_OF_TYPE_UNSIGNED_16) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // The helper's result replaces offset, so on success offset moves past the two id
            // bytes, for example from 10 to 12, and the caller continues writing from there.
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(block_id, buffer, offset);
            // The helper's own error constant is tested here and reported onward as this class's
            // -1, so callers of the encoders compare against one error value only.
            if (offset == HostNetByteOrderProcessor.Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            return offset;
        }

        /// <summary>
        /// Encodes the 3-byte mute block: header with id MUTE, then the one mute byte from
        /// SpkMuteConfigure. With offset 0 and max_size 16 it fills bytes 0 to 2 and returns 3. A
        /// null speaker or too small a buffer returns -1 before anything is written. As in every
        /// encoder here, max_size is the only bound checked, so it must not exceed buffer.Length or
        /// a direct byte write throws IndexOutOfRangeException.
        /// </summary>
        public static int ControlParameterFormatMute(SpkConfigure spk, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.MUTE) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            UInt16 block_id = ControlFilterTypeConstant.MUTE;
            // The header call returns the advanced offset, which the parameter byte then uses;
            // writing the parameter first would put it where the id belongs.
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // set parameter.
            buffer[offset++] = spk.SpkMuteConfigure.Mute;

            return offset;
        }


        /// <summary>
        /// Encodes the 5-byte gain block: id GAIN, signed 16-bit gain from SpkGainConfigure, then
        /// the polarity byte. Starting at offset 4 it returns 9.
        /// </summary>
        public static int ControlParameterFormatGain(SpkConfigure spk, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.GAIN) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.GAIN;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // set parameter.
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkGainConfigure.Gain, buffer, offset);
            // A failure here comes after the header is already in the buffer; on -1 the caller
            // must treat the whole block region as unusable rather than as a shorter block.
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkGainConfigure.Polarity;

            return offset;
        }


        /// <summary>
        /// Encodes one low-pass or high-pass filter as an 11-byte block with id LPF_HPF whatever
        /// pf_type is. pf_type picks the entry through SpkFilterConfigure.GetIndex and is also
        /// written as the first body byte, so the reader can tell which filter the values belong
        /// to. An unknown pf_type returns -1.
        /// </summary>
        public static int ControlParameterFormatPf(SpkConfigure spk, byte pf_type, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.PF) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id;

            // The lookup runs after the bounds check but before the header write, so an unknown
            // pf_type leaves the buffer untouched.
            int index = spk.SpkFilterConfigure.GetIndex(pf_type);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            block_id = ControlFilterTypeConstant.LPF_HPF;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // set parameter.
            buffer[offset++] = pf_type;
            // Body order is selector, filter type, 32-bit frequency, the two Q bytes and use;
            // ControlParameterFormatPf2Value reads in exactly this order.
            buffer[offset++] = spk.SpkFilterConfigure.Param[index]._type;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned32(spk.SpkFilterConfigure.Param[index]._freq, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkFilterConfigure.Param[index]._qindex1;
            buffer[offset++] = spk.SpkFilterConfigure.Param[index]._qindex2;
            buffer[offset++] = spk.SpkFilterConfigure.Param[index]._use;

            return offset;
        }


        /// <summary>
        /// Encodes one equalizer band as a 12-byte block. index is used directly as the array index
        /// into SpkEqConfigure.Param, so only 0 to 7 are accepted and 8 or more returns -1 before
        /// any write. The index byte is written first so the reader knows which band follows.
        /// </summary>
        public static int ControlParameterFormatEQ(SpkConfigure spk, byte index, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (index >= 8) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.EQ) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.EQ;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = index;
            // Type precedes frequency here, then signed 16-bit gain, Q byte and use; the band
            // compressor block below puts frequency before type.
            buffer[offset++] = spk.SpkEqConfigure.Param[index]._type;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned32(spk.SpkEqConfigure.Param[index]._freq, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkEqConfigure.Param[index]._gain, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkEqConfigure.Param[index]._qindex;
            buffer[offset++] = spk.SpkEqConfigure.Param[index]._use;

            return offset;
        }


        /// <summary>
        /// Encodes the single speaker compressor as a 12-byte block: type, signed 16-bit threshold,
        /// ratio, knee type, attack and release bytes, signed 16-bit gain and use. No index is
        /// taken because the speaker holds one compressor.
        /// </summary>
        public static int ControlParameterFormatComp(SpkConfigure spk, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.COMP) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.COMP;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // set parameter.
            buffer[offset++] = spk.SpkCompConfigure.Type;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkCompConfigure.Thresh, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkCompConfigure.Ratio;
            buffer[offset++] = spk.SpkCompConfigure.Kneetype;
            buffer[offset++] = spk.SpkCompConfigure.Attack;
            buffer[offset++] = spk.SpkCompConfigure.Release;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkCompConfigure.Gain, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkCompConfigure.Use;

            return offset;
        }


        /// <summary>
        /// Encodes one band of the band compressor as a 17-byte block. band is resolved through
        /// SpkBandCompConfigure.GetIndex before the header is written, so an unknown band returns
        /// -1 with the buffer untouched; the band number itself, not the array index, goes into the
        /// block.
        /// </summary>
        public static int ControlParameterFormatBandComp(SpkConfigure spk, byte band, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.BAND_COMP) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = spk.SpkBandCompConfigure.GetIndex(band);

            if (((index < 0)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.BAND_COMP;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            buffer[offset++] = band;
            // Frequency comes directly after the band byte and before the type, the opposite of
            // the EQ layout; ControlParameterFormatBandComp2Value follows this same order.
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned32(spk.SpkBandCompConfigure.Param[index]._freq, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkBandCompConfigure.Param[index]._type;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkBandCompConfigure.Param[index]._thresh, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkBandCompConfigure.Param[index]._ratio;
            buffer[offset++] = spk.SpkBandCompConfigure.Param[index]._kneetype;
            buffer[offset++] = spk.SpkBandCompConfigure.Param[index]._attack;
            buffer[offset++] = spk.SpkBandCompConfigure.Param[index]._release;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkBandCompConfigure.Param[index]._gain, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkBandCompConfigure.Param[index]._use;

            return offset;
        }


        /// <summary>
        /// Encodes the 5-byte delay block: unsigned 16-bit delay from SpkDelayConfigure followed by
        /// the use byte.
        /// </summary>
        public static int ControlParameterFormatDelay(SpkConfigure spk, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.DELAY) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.DELAY;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spk.SpkDelayConfigure.Delay, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkDelayConfigure.Use;

            return offset;
        }


        /// <summary>
        /// Encodes whether one filter type takes part in group sync. filter is a block id from
        /// ControlFilterTypeConstant; only MUTE through DELAY (1 to 7) are accepted, and any other
        /// id, steering ids included, returns -1 before the header is written. The 6-byte block
        /// holds id GROUP, the filter id, one sync byte and a reserved byte. For filter 4 (EQ),
        /// adjust_filter becomes Eq and _sync at that enum's position is written.
        /// </summary>
        public static int ControlParameterFormatGroup(SpkConfigure spk, UInt16 filter, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.GROUP) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            UInt16 block_id;
            Enums.SyncFilterENUM adjust_filter = Enums.SyncFilterENUM.Mute;

            // Translates the wire-level filter id into the enum that indexes the sync array; a new
            // filter type needs a case here as well as an entry in that array.
            switch (filter)
            {
                case ControlFilterTypeConstant.MUTE:
                    {
                        adjust_filter = Enums.SyncFilterENUM.Mute;
                        break;
                    }
                case ControlFilterTypeConstant.GAIN:
                    {
                        adjust_filter = Enums.SyncFilterENUM.Gain;
                        break;
                    }
                case ControlFilterTypeConstant.LPF_HPF:
                    {
                        adjust_filter = Enums.SyncFilterENUM.Pf;
                        break;
                    }
                case ControlFilterTypeConstant.EQ:
                    {
                        adjust_filter = Enums.SyncFilterENUM.Eq;
                        break;
                    }
                case ControlFilterTypeConstant.COMP:
                    {
                        adjust_filter = Enums.SyncFilterENUM.Comp;
                        break;
                    }
                case ControlFilterTypeConstant.BAND_COMP:
                    {
                        adjust_filter = Enums.SyncFilterENUM.Fcomp;
                        break;
                    }
                case ControlFilterTypeConstant.DELAY:
                    {
                        adjust_filter = Enums.SyncFilterENUM.Delay;
                        break;
                    }
                default:
                    {
                        return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
                    }
            }

            block_id = ControlFilterTypeConstant.GROUP;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(filter, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            // The enum is cast to int to index _sync, so the enum's order must match the array
            // layout; Convert.ToByte turns the entry into the single sync byte.
            buffer[offset++] = Convert.ToByte(spk.SpkGroupSyncConfigure._sync[(int)adjust_filter]);
            // Pads the block to the six bytes GROUP promises.
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Encodes the security level of one filter type as a 6-byte block: id SECURITY, the filter
        /// id, and the unsigned 16-bit level. Like the group encoder it accepts only MUTE through
        /// DELAY and returns -1 for any other id before writing.
        /// </summary>
        public static int ControlParameterFormatSecurity(SpkConfigure spk, UInt16 filter, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.SECURITY) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            UInt16 block_id;
            Enums.SpeakerSecurityTypeENUM security_type = Enums.SpeakerSecurityTypeENUM.Mute;

            // Same filter-to-enum mapping as the group encoder, but into SpeakerSecurityTypeENUM,
            // whose integer value indexes SecurityLevel.
            switch (filter)
            {
                case ControlFilterTypeConstant.MUTE:
                    {
                        security_type = Enums.SpeakerSecurityTypeENUM.Mute;
                        break;
                    }
                case ControlFilterTypeConstant.GAIN:
                    {
                        security_type = Enums.SpeakerSecurityTypeENUM.Gain;
                        break;
                    }
                case ControlFilterTypeConstant.LPF_HPF:
                    {
                        security_type = Enums.SpeakerSecurityTypeENUM.LpfHpf;
                        break;
                    }
                case ControlFilterTypeConstant.EQ:
                    {
                        security_type = Enums.SpeakerSecurityTypeENUM.EQ;
                        break;
                    }
                case ControlFilterTypeConstant.COMP:
                    {
                        security_type = Enums.SpeakerSecurityTypeENUM.Comp;
                        break;
                    }
                case ControlFilterTypeConstant.BAND_COMP:
                    {
                        security_type = Enums.SpeakerSecurityTypeENUM.BandComp;
                        break;
                    }
                case ControlFilterTypeConstant.DELAY:
                    {
                        security_type = Enums.SpeakerSecurityTypeENUM.Delay;
                        break;
                    }
                default:
                    {
                        return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
                    }
            }

            block_id = ControlFilterTypeConstant.SECURITY;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(filter, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            // The level is written as a full 16-bit value, which is why this block has no reserved
            // byte where the group block has one.
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spk.SpkSecurityConfigure.SecurityLevel[(int)security_type], buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            return offset;
        }


        /// <summary>
        /// Encodes the 4-byte steering gain block: id STEERING_GAIN and the signed 16-bit gain from
        /// SpkSteeringGainConfigure. Unlike the speaker gain block there is no polarity byte.
        /// </summary>
        public static int ControlParameterFormatSteeringGain(SpkConfigure spk, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_GAIN) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STEERING_GAIN;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkSteeringConfigure.SpkSteeringGainConfigure.Gain, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            return offset;
        }


        /// <summary>
        /// Encodes one steering equalizer band in the same 12-byte layout as the speaker EQ block.
        /// index indexes SpkSteeringEqConfigure.Param directly, so only 0 to 5 are accepted; 6 or
        /// more returns -1 before any write.
        /// </summary>
        public static int ControlParameterFormatSteeringEQ(SpkConfigure spk, byte index, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (index >= 6) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_EQ) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STEERING_EQ;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = index;
            buffer[offset++] = spk.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[index]._type;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned32(spk.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[index]._freq, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[index]._gain, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[index]._qindex;
            buffer[offset++] = spk.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[index]._use;

            return offset;
        }


        /// <summary>
        /// Encodes one steering channel's delay as a 5-byte block: channel byte and unsigned 16-bit
        /// delay. Channels above 8 are rejected at once; 0 to 8 go on to GetChIndex, which may
        /// still reject a channel with -1. The channel number is written, not the index it maps to.
        /// </summary>
        public static int ControlParameterFormatSteeringDelay(SpkConfigure spk, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (ch > 8) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_DELAY) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = spk.SpkSteeringConfigure.GetChIndex(ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STEERING_DELAY;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = ch;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spk.SpkSteeringConfigure.SpkSteeringDelayConfigure.Param[index]._delay, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            return offset;
        }


        /// <summary>
        /// Encodes one steering channel's 120 FIR coefficients as a 483-byte block. The channel
        /// goes through the same check and GetChIndex lookup as the steering delay, both before the
        /// header is written.
        /// </summary>
        public static int ControlParameterFormatSteeringFilter(SpkConfigure spk, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (ch > 8) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_FILTER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = spk.SpkSteeringConfigure.GetChIndex(ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STEERING_FILTER;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = ch;

            // Writes 120 floats of four bytes each through the helper; if one fails partway,
            // earlier coefficients are already in the buffer and -1 is returned. The coefficient
            // array of the chosen channel must hold at least 120 entries.
            for (int t_offset = 0; t_offset < 120; t_offset++)
            {
                offset = HostNetByteOrderProcessor.GetNetByteOrderBytesFloat(spk.SpkSteeringConfigure.SpkSteeringFilterConfigure.Param[index]._fircoeff[t_offset], buffer, offset);
                if (offset == Constant.INVALID_PARAMETERS)
                {
                    return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
                }
            }

            return offset;
        }


        /// <summary>
        /// Encodes one steering channel's compressor in 12 bytes: the layout of the speaker
        /// compressor block with the channel byte where the speaker block has its type byte.
        /// Channel checks and lookup match the steering delay encoder.
        /// </summary>
        public static int ControlParameterFormatSteeringComp(SpkConfigure spk, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((spk == null) ||
                 (ch > 8) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_COMP) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = spk.SpkSteeringConfigure.GetChIndex(ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STEERING_COMP;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            buffer[offset++] = ch;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[index]._thresh, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[index]._ratio;
            buffer[offset++] = spk.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[index]._kneetype;
            buffer[offset++] = spk.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[index]._attack;
            buffer[offset++] = spk.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[index]._release;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(spk.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[index]._gain, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = spk.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[index]._use;
            return offset;
        }


        /// <summary>
        /// Encodes the steering simulation settings as a 154-byte block. Every length, position,
        /// vector, angle, band and distance goes out as a signed 64-bit value. The body is width,
        /// stack x, y and angle (32 bytes), four bytes of base point, use and padding, audience 0's
        /// four values (32), use and padding for audience 1, its four values (32), two flag bytes,
        /// then angle, band and valid distance for beams 0 and 1 (48). Only entries 0 and 1 of
        /// Audience and BeamSteeringInfo are read, so each needs at least two.
        /// </summary>
        public static int ControlParameterFormatSteeringSimulation(SteeringSimulationInformation steering_info, byte[] buffer, int offset, int max_size)
        {
            if (((steering_info == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_SIMULATION) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STEERING_SIMULATION;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Space._width, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Stack.x_pos, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Stack.y_pos, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Stack.angle, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            // Each of these byte fields is followed by a zero byte, so the 64-bit values after
            // them stay at even offsets; the reader steps over each padding byte with offset++.
            buffer[offset++] = steering_info.EnvInformation.Stack.base_point;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = steering_info.EnvInformation.Audience[0]._use;
            buffer[offset++] = Constant.RESERVED;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Audience[0].x_pos, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Audience[0].y_pos, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Audience[0].x_vec, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Audience[0].y_vec, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            // Audience 1 has its use byte and padding written directly before its coordinates,
            // just as audience 0 above.
            buffer[offset++] = steering_info.EnvInformation.Audience[1]._use;
            buffer[offset++] = Constant.RESERVED;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Audience[1].x_pos, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Audience[1].y_pos, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Audience[1].x_vec, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.EnvInformation.Audience[1].y_vec, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // The two booleans become 1 or 0. The reader keeps the multi-steering byte aside and
            // stores it as beam 2's use flag, so turning multi-steering off here marks the second
            // beam unused on the other side.
            buffer[offset++] = (steering_info.IsMultiSteering == true) ? (byte)0x01 : (byte)0x00;
            buffer[offset++] = (steering_info.IsAutoSimulation == true) ? (byte)0x01 : (byte)0x00;

            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.BeamSteeringInfo[0]._angle, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.BeamSteeringInfo[0]._band, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.BeamSteeringInfo[0]._validDistance, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.BeamSteeringInfo[1]._angle, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.BeamSteeringInfo[1]._band, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steering_info.BeamSteeringInfo[1]._validDistance, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            return offset;
        }



        /// <summary>
        /// Encodes the auto-mix filter selection for one mixer channel as a 4-byte block: channel
        /// byte and filter byte. Channels above 6 are rejected, and RouteMixerConfigure.GetChIndex
        /// must accept the rest, both before anything is written.
        /// </summary>
        public static int ControlParameterFormatAutoMixer(RouteMixerConfigure mixer, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((mixer == null) ||
                 (ch > 6) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.AUTO_MIX) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = mixer.GetChIndex(ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.AUTO_MIX;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // set parameter.
            buffer[offset++] = ch;
            buffer[offset++] = mixer.MixerAutoMixConfigure.Param[index]._filter;

            return offset;
        }


        /// <summary>
        /// Encodes one mixer channel's gate as a 13-byte block: channel, signed 16-bit threshold,
        /// hysteresis and depth, then hold, attack, release and use bytes. Channel checks and
        /// lookup match the auto-mix encoder.
        /// </summary>
        public static int ControlParameterFormatGate(RouteMixerConfigure mixer, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((mixer == null) ||
                 (ch > 6) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.GATE) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = mixer.GetChIndex(ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.GATE;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = ch;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(mixer.MixerGateConfigure.Param[index]._thresh, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(mixer.MixerGateConfigure.Param[index]._hystersis, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(mixer.MixerGateConfigure.Param[index]._depth, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = mixer.MixerGateConfigure.Param[index]._hold;
            buffer[offset++] = mixer.MixerGateConfigure.Param[index]._atack;
            buffer[offset++] = mixer.MixerGateConfigure.Param[index]._release;
            buffer[offset++] = mixer.MixerGateConfigure.Param[index]._use;

            return offset;
        }


        /// <summary>
        /// Encodes one mixer channel's ducker; channel checks and lookup match the auto-mix
        /// encoder, and the block carries channel, priority, signed 16-bit depth, then attack,
        /// release and use.
        /// </summary>
        public static int ControlParameterFormatDucker(RouteMixerConfigure mixer, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((mixer == null) ||
                 (ch > 6) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.DUCKER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = mixer.GetChIndex(ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.DUCKER;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = ch;
            // Only the low eight bits of the priority fit in its single byte: 0x0123 would go out
            // as 0x23, and the reader stores the byte back unchanged, so priorities above 255 do
            // not survive a round trip.
            buffer[offset++] = (byte)((mixer.MixerDuckerConfigure.Param[index]._priority) & (UInt16)0xFF);
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(mixer.MixerDuckerConfigure.Param[index]._depth, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = mixer.MixerDuckerConfigure.Param[index]._atack;
            buffer[offset++] = mixer.MixerDuckerConfigure.Param[index]._release;
            buffer[offset++] = mixer.MixerDuckerConfigure.Param[index]._use;

            return offset;
        }


        /// <summary>
        /// Encodes one fader as a 10-byte block. Both charea and ch are passed to
        /// MixerFaderConfigure.GetChIndex to find the entry; only ch is range-checked here (above 6
        /// is rejected), so charea is left entirely to that lookup. Both selector bytes are written
        /// before group, fader, group trim and use.
        /// </summary>
        public static int ControlParameterFormatFader(RouteMixerConfigure mixer, byte charea, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((mixer == null) ||
                 (ch > 6) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.FADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = mixer.MixerFaderConfigure.GetChIndex(charea, ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.FADER;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = charea;
            buffer[offset++] = ch;
            buffer[offset++] = mixer.MixerFaderConfigure.Param[index]._group;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(mixer.MixerFaderConfigure.Param[index]._fader, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(mixer.MixerFaderConfigure.Param[index]._grtrim, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = mixer.MixerFaderConfigure.Param[index]._use;

            return offset;
        }


        /// <summary>
        /// Encodes one crosspoint of the mixer matrix as a 7-byte block. No range check is made on
        /// the channels; GetInChIndex and GetOutChIndex must each return a non-negative index, and
        /// together they address the two-dimensional Param as [input, output]. Both channel numbers
        /// are written so the reader knows which crosspoint the gain and use belong to.
        /// </summary>
        public static int ControlParameterFormatMatrix(RouteMixerConfigure mixer, byte in_ch, byte out_ch, byte[] buffer, int offset, int max_size)
        {
            if (((mixer == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.MATRIX) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index_in = mixer.MixerMatrixConfigure.GetInChIndex(in_ch);
            if (index_in < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index_out = mixer.MixerMatrixConfigure.GetOutChIndex(out_ch);
            if (index_out < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.MATRIX;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = in_ch;
            buffer[offset++] = out_ch;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned16(mixer.MixerMatrixConfigure.Param[index_in, index_out]._gain, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = mixer.MixerMatrixConfigure.Param[index_in, index_out]._use;

            return offset;
        }


        /// <summary>
        /// Encodes the processor input selector as a 5-byte block of three single bytes: physical
        /// input, channel and gain. Gain is one byte here, not the signed 16-bit value used by the
        /// speaker gain block.
        /// </summary>
        public static int ControlParameterFormatProcessorInputSelector(RoutingConfigure routing, byte[] buffer, int offset, int max_size)
        {
            if (((routing == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.PROCESSOR_INPUT_SELECTOR) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.PROCESSOR_INPUT_SELECTOR;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = routing.RouteInputSelectorConfigure.Physical;
            buffer[offset++] = routing.RouteInputSelectorConfigure.Ch;
            buffer[offset++] = routing.RouteInputSelectorConfigure.Gain;

            return offset;
        }


        /// <summary>
        /// Encodes one Cobra input selector channel as a 6-byte block: channel, physical number,
        /// bundle channel and enable. RouteCobraSelectorConfigure.GetChIndex must accept ch before
        /// anything is written.
        /// </summary>
        public static int ControlParameterFormatCobraInputSelector(RoutingConfigure routing, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((routing == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.COBRA_INPUT_SELECTOR) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = routing.RouteCobraSelectorConfigure.GetChIndex(ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.COBRA_INPUT_SELECTOR;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = ch;
            buffer[offset++] = routing.RouteCobraSelectorConfigure.Ch[index]._physicalNo;
            buffer[offset++] = routing.RouteCobraSelectorConfigure.Ch[index]._bundleCh;
            buffer[offset++] = routing.RouteCobraSelectorConfigure.Ch[index]._enable;

            return offset;
        }


        /// <summary>
        /// Encodes the Cobra output selector as a 4-byte block holding the physical output and its
        /// enable byte.
        /// </summary>
        public static int ControlParameterFormatCobraOutputSelector(RoutingConfigure routing, byte[] buffer, int offset, int max_size)
        {
            if (((routing == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.COBRA_OUTPUT_SELECTOR) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.COBRA_OUTPUT_SELECTOR;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = routing.RouteOutputSletectorConfigure.Physical;
            buffer[offset++] = routing.RouteOutputSletectorConfigure.Enable;

            return offset;
        }


        /// <summary>
        /// Encodes the bundle assigned to one physical Cobra port as a 6-byte block: physical byte,
        /// unsigned 16-bit bundle number, and the shared enable byte of RouteCobraBundleConfigure.
        /// </summary>
        public static int ControlParameterFormatCobraBundle(RoutingConfigure routing, byte physical, byte[] buffer, int offset, int max_size)
        {
            if (((routing == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.COBRA_BUNDLE) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // The looked-up bundle is written as returned; the static bundle encoder below instead
            // rejects BUNDLE_PHYSICAL_INVALID before writing.
            UInt16 bundle = routing.RouteCobraBundleConfigure.GetBundle(physical);

            UInt16 block_id = ControlFilterTypeConstant.COBRA_BUNDLE;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = physical;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(bundle, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = routing.RouteCobraBundleConfigure.Enable;

            return offset;
        }


        /// <summary>
        /// Encodes the static Cobra configuration for one device as a 5-byte block: latency,
        /// resolution and the priority entry chosen for that device. device_id is matched against
        /// the speaker list in the project parameters, and the matched speaker's stack position
        /// selects which Priority entry is sent. When no speaker matches, entry 0 is used.
        /// </summary>
        public static int ControlParameterFormatStaticCobraConfiguration(ushort device_id, RouteCobraCfg cobra_cfg, byte[] buffer, int offset, int max_size)
        {
            if (((cobra_cfg == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_COBRA) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            UInt16 block_id = ControlFilterTypeConstant.STATIC_COBRA;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            // Default when no speaker carries this device id: the first Priority entry is sent.
            int target_no = 0;

            // device id と同じ system link id のものを探す.
            ProjectParameter par = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;

            // SingleOrDefault gives null when no speaker matches and throws
            // InvalidOperationException when more than one does, so speaker ids in the list must
            // be unique. This lookup runs after the header write, so a throw leaves the id already
            // in the buffer.
            SpkInformation spk_info = par.SpkManager.ListSpkInformation.SingleOrDefault(item => item.LinkSpkInformation._spkID == device_id);

            if (spk_info != null)
            {
                // The speaker's stack is found and its position in ListStackInformation becomes
                // the Priority index, so Priority must be laid out in the same order as that list
                // and hold an entry for every position.
                StackInformation stack_info = par.StackManager.ListFind(spk_info._stack);
                target_no = par.StackManager.ListStackInformation.IndexOf(stack_info);
            }

            buffer[offset++] = cobra_cfg.Latency;
            buffer[offset++] = cobra_cfg.Resolution;
            buffer[offset++] = cobra_cfg.Priority[target_no];

            return offset;
        }


        /// <summary>
        /// Encodes one static Cobra input selector channel: same 6-byte layout and lookup as the
        /// live selector, but read from RoutingStaticConfigure and written under the static id.
        /// </summary>
        public static int ControlParameterFormatStaticCobraInputSelector(RoutingStaticConfigure static_routing, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((static_routing == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_COBRA_INPUT_SELECTOR) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int index = static_routing.RouteCobraSelectorConfigure.GetChIndex(ch);
            if (index < 0)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_COBRA_INPUT_SELECTOR;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = ch;
            buffer[offset++] = static_routing.RouteCobraSelectorConfigure.Ch[index]._physicalNo;
            buffer[offset++] = static_routing.RouteCobraSelectorConfigure.Ch[index]._bundleCh;
            buffer[offset++] = static_routing.RouteCobraSelectorConfigure.Ch[index]._enable;

            return offset;
        }


        /// <summary>
        /// Encodes the static Cobra output selector: same 4-byte layout as the live one, from the
        /// static routing settings.
        /// </summary>
        public static int ControlParameterFormatStaticCobraOutputSelector(RoutingStaticConfigure static_routing, byte[] buffer, int offset, int max_size)
        {
            if (((static_routing == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_COBRA_OUTPUT_SELECTOR) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_COBRA_OUTPUT_SELECTOR;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = static_routing.RouteOutputSletectorConfigure.Physical;
            buffer[offset++] = static_routing.RouteOutputSletectorConfigure.Enable;

            return offset;
        }


        /// <summary>
        /// Encodes the static bundle of one physical port in the same 6-byte layout as the live
        /// bundle block.
        /// </summary>
        public static int ControlParameterFormatStaticCobraBundle(RoutingStaticConfigure static_routing, byte physical_no, byte[] buffer, int offset, int max_size)
        {
            if (((static_routing == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_COBRA_BUNDLE) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 bundle = static_routing.RouteCobraBundleConfigure.GetBundle(physical_no);
            // An unassigned port makes GetBundle return BUNDLE_PHYSICAL_INVALID; that case returns
            // -1 before the header is written, so nothing is sent for it.
            if (bundle == RouteCobraBundleConfigure.Constant.BUNDLE_PHYSICAL_INVALID)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_COBRA_BUNDLE;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = physical_no;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(bundle, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }
            buffer[offset++] = static_routing.RouteCobraBundleConfigure.Enable;

            return offset;
        }


        /// <summary>
        /// Encodes the static power-on memory as a 4-byte block: the Pom byte and one reserved
        /// byte.
        /// </summary>
        public static int ControlParameterFormatStaticPowerOnMemory(PowerOnMemoryConfigure pom, byte[] buffer, int offset, int max_size)
        {
            if (((pom == null) ||
                 (offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_POWER_ON_MEMORY) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_POWER_ON_MEMORY;

            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            buffer[offset++] = pom.Pom;

            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Reads the two-byte block id at offset. On success it moves the ref offset past the id,
        /// so it points at the body, and returns the id for the caller to pick the matching reader.
        /// On a negative offset, too little room, or a helper failure it returns INVALID_FILTER and
        /// leaves offset unchanged.
        /// </summary>
        public static UInt16 ControlParameterFormatHeader2Value(byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + HostNetByteOrderProcessor.SIZE_OF_TYPE_UNSIGNED_16) > max_size)))
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            UInt16 block_id;

            int ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out block_id, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            // The offset moves only after a successful read; a failed call can be retried or
            // abandoned without rewinding.
            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_UNSIGNED_16;

            return block_id;
        }

        /// <summary>
        /// Reads the mute body into info._mute and moves the ref offset one byte on. The check uses
        /// MUTE minus HEADER because the id was already consumed by
        /// ControlParameterFormatHeader2Value; calling this at the start of a block would read the
        /// id's first byte as the mute value.
        /// </summary>
        public static int ControlParameterFormatMute2Value(ref SpkMuteCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + (ControlParameterBlockSizeConstant.MUTE - ControlParameterBlockSizeConstant.HEADER)) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            info._mute = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the gain body: signed 16-bit gain, then polarity, moving the ref offset three
        /// bytes on and returning SUCCESS.
        /// </summary>
        public static int ControlParameterFormatGain2Value(ref SpkGainCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.GAIN - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            int ret_val;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._gain, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                // After the bounds check, a helper failure returns INVALID_FILTER, 65535, rather
                // than -1; callers of the readers therefore test for anything other than SUCCESS,
                // not for -1.
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;


            info._polarity = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a filter body: pf_type and filter type bytes, signed 32-bit frequency, the two Q
        /// bytes and use, nine bytes in all. pf_type comes back through ref so the caller can place
        /// the values with SpkFilterConfigure.GetIndex; it is not checked here.
        /// </summary>
        public static int ControlParameterFormatPf2Value(ref byte pf_type, ref SpkFilterCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.PF - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            pf_type = buffer[offset++];
            info._type = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out info._freq, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            // Two 16-bit sizes make four bytes, the width of the 32-bit frequency just read.
            offset += (sizeof(UInt16) * 2);

            info._qindex1 = buffer[offset++];
            info._qindex2 = buffer[offset++];
            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads an equalizer band body into index and info, ten bytes in all. index is passed back
        /// as read; before using it as an array index the caller must apply the same 0 to 7 limit
        /// the encoder enforces.
        /// </summary>
        public static int ControlParameterFormatEQ2Value(ref byte index, ref SpkEqCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.EQ - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;
            index = buffer[offset++];
            info._type = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out info._freq, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_32;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._gain, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._qindex = buffer[offset++];
            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the compressor body in encoder order: type, signed 16-bit threshold, ratio, knee
        /// type, attack, release, signed 16-bit gain and use, ten bytes in all.
        /// </summary>
        public static int ControlParameterFormatComp2Value(ref SpkCompCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.COMP - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            info._type = buffer[offset++];
            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._thresh, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._ratio = buffer[offset++];
            info._kneetype = buffer[offset++];
            info._attack = buffer[offset++];
            info._release = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._gain, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a band compressor body, band first and then frequency before type, matching
        /// ControlParameterFormatBandComp; band is passed back unchecked.
        /// </summary>
        public static int ControlParameterFormatBandComp2Value(ref byte band, ref SpkBandCompCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.BAND_COMP - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            band = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out info._freq, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_32;

            info._type = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._thresh, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._ratio = buffer[offset++];
            info._kneetype = buffer[offset++];
            info._attack = buffer[offset++];
            info._release = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._gain, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the delay body: unsigned 16-bit delay and use, three bytes.
        /// </summary>
        public static int ControlParameterFormatDelay2Value(ref SpkDelayCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.DELAY - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._delay, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            // Steps past the 16-bit delay just read; the signed and unsigned 16-bit sizes are both
            // two bytes.
            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a group body. The filter id goes to info._id and the sync byte to info._no; the
        /// caller has to map the id back to a filter type itself.
        /// </summary>
        public static int ControlParameterFormatGroup2Value(ref SpkGroupCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.GROUP - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;
            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._id, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_UNSIGNED_16;

            info._no = buffer[offset++];

            // Skips the reserved padding byte so the offset lands at the end of the 6-byte block.
            offset++;

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a security body: the 16-bit filter id into info._id and the 16-bit level into
        /// info._security, four bytes.
        /// </summary>
        public static int ControlParameterFormatSecurity2Value(ref SpkSecurityCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.SECURITY - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;
            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._id, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_UNSIGNED_16;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._security, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_UNSIGNED_16;

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the steering gain body, a single signed 16-bit value, and moves the offset two
        /// bytes on.
        /// </summary>
        public static int ControlParameterFormatSteeringGain2Value(ref SpkSteeringGainCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_GAIN - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._gain, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a steering equalizer band body in the same ten-byte layout as the speaker EQ
        /// reader; index is passed back unchecked, and the encoder's limit for it is 0 to 5.
        /// </summary>
        public static int ControlParameterFormatSteeringEQ2Value(ref byte index, ref SpkSteeringEqCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_EQ - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            index = buffer[offset++];
            info._type = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed32Value(out info._freq, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_32;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._gain, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._qindex = buffer[offset++];
            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a steering delay body: channel byte and unsigned 16-bit delay, three bytes. The
        /// channel is passed back unchecked.
        /// </summary>
        public static int ControlParameterFormatSteeringDelay2Value(ref byte ch, ref SpkSteeringDelayCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_DELAY - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            ch = buffer[offset++];
            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._delay, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a steering filter body: channel byte then 120 four-byte floats into
        /// info._fircoeff, which must already hold at least 120 entries. On a helper failure
        /// partway through, earlier coefficients are already replaced and the offset has moved past
        /// them.
        /// </summary>
        public static int ControlParameterFormatSteeringFilter2Value(ref byte ch, ref SpkSteeringFilterCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_FILTER - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            int offset_filter;

            ch = buffer[offset++];

            for (offset_filter = 0; offset_filter < 120; offset_filter++)
            {
                ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2FloatValue(out info._fircoeff[offset_filter], buffer, offset);
                if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
                {
                    return ControlFilterTypeConstant.INVALID_FILTER;
                }

                offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_FLOAT;
            }

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a steering compressor body: channel, signed 16-bit threshold, ratio, knee type,
        /// attack, release, signed 16-bit gain and use, matching the steering compressor encoder.
        /// </summary>
        public static int ControlParameterFormatSteeringComp2Value(ref byte ch, ref SpkSteeringCompCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_COMP - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            ch = buffer[offset++];
            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._thresh, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._ratio = buffer[offset++];
            info._kneetype = buffer[offset++];
            info._attack = buffer[offset++];
            info._release = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._gain, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the 152-byte steering simulation body in the order
        /// ControlParameterFormatSteeringSimulation writes it, mapping audience entries 0 and 1 to
        /// audience1 and audience2 and beam entries 0 and 1 to beam1 and beam2. Each 64-bit read is
        /// followed by an offset step of eight, so a helper failure returns partway with earlier
        /// fields already filled.
        /// </summary>
        public static int ControlParameterFormatSteeringSimulation2Value(ref SteeringSimulationConfigureTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STEERING_SIMULATION - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.space._width, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.stack.x_pos, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.stack.y_pos, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.stack.angle, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;


            // Padding bytes that follow base point and audience 1's use flag are skipped with
            // offset++ without being checked.
            info.stack.base_point = buffer[offset++];
            offset++;

            info.audience1._use = buffer[offset++];
            offset++;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.audience1.x_pos, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.audience1.y_pos, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.audience1.x_vec, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.audience1.y_vec, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;



            // Audience 2's use flag and its padding byte precede its coordinates, the same as for
            // audience 1.
            info.audience2._use = buffer[offset++];
            offset++;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.audience2.x_pos, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.audience2.y_pos, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.audience2.x_vec, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.audience2.y_vec, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            // The multi-steering flag is kept in a local, not in info, until both beams are read;
            // it becomes beam 2's use flag at the end.
            byte multi_steering = buffer[offset++];
            info.is_auto_simulation = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.beam1._angle, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.beam1._band, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.beam1._vd, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            // The first beam is always marked in use, since the block has no use byte for it.
            info.beam1._use = 1;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.beam2._angle, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.beam2._band, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out info.beam2._vd, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_64;

            // Beam 2 is in use exactly when the multi-steering byte was 1, so a block sent with
            // multi-steering off yields a disabled second beam.
            info.beam2._use = multi_steering;
            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads an auto-mix body: channel and filter byte, two bytes.
        /// </summary>
        public static int ControlParameterFormatAutoMix2Value(ref byte ch, ref MixerAutoMixCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.AUTO_MIX - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            ch = buffer[offset++];
            info._filter = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a gate body: channel, signed 16-bit threshold, hysteresis and depth, then hold,
        /// attack, release and use bytes, eleven in all.
        /// </summary>
        public static int ControlParameterFormatGate2Value(ref byte ch, ref MixerGateCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.GATE - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            ch = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._thresh, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._hystersis, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._depth, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._hold = buffer[offset++];
            info._atack = buffer[offset++];
            info._release = buffer[offset++];
            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a ducker body: channel, a single priority byte widened into info._priority, signed
        /// 16-bit depth, then attack, release and use, seven bytes.
        /// </summary>
        public static int ControlParameterFormatDucker2Value(ref byte ch, ref MixerDuckerCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.DUCKER - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            ch = buffer[offset++];
            info._priority = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._depth, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._atack = buffer[offset++];
            info._release = buffer[offset++];
            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a fader body: channel area, channel and group bytes, signed 16-bit fader and group
        /// trim, and use, eight bytes; both selectors come back unchecked.
        /// </summary>
        public static int ControlParameterFormatFader2Value(ref byte charea, ref byte ch, ref MixerFaderCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.FADER - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            charea = buffer[offset++];
            ch = buffer[offset++];
            info._group = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._fader, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._grtrim, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a matrix body: input and output channel bytes, signed 16-bit gain and use, five
        /// bytes.
        /// </summary>
        public static int ControlParameterFormatMatrix2Value(ref byte in_ch, ref byte out_ch, ref MixerMatrixCfgTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.MATRIX - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            in_ch = buffer[offset++];
            out_ch = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed16Value(out info._gain, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_SIGNED_16;

            info._use = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the processor input selector body: physical, channel and one-byte gain.
        /// </summary>
        public static int ControlParameterFormatProcessorInputSelector2Value(ref RouteInputSelecctorTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.PROCESSOR_INPUT_SELECTOR - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            info._physical = buffer[offset++];
            info._ch = buffer[offset++];
            info._gain = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads one Cobra input selector body: channel, physical number, bundle channel and
        /// enable, four bytes.
        /// </summary>
        public static int ControlParameterFormatCobraInputSelector2Value(ref byte ch, ref RouteCobraSelectorTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.COBRA_INPUT_SELECTOR - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            ch = buffer[offset++];
            info._physicalNo = buffer[offset++];
            info._bundleCh = buffer[offset++];
            info._enable = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the Cobra output selector body: physical output and enable, two bytes.
        /// </summary>
        public static int ControlParameterFormatCobraOutputSelector2Value(ref RouteOutputSelecctorTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.COBRA_OUTPUT_SELECTOR - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            info._physical = buffer[offset++];
            info._enable = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a Cobra bundle body: physical byte, unsigned 16-bit bundle number and enable, four
        /// bytes.
        /// </summary>
        public static int ControlParameterFormatCobraBundle2Value(ref RouteCobraBundleConfigureTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.COBRA_BUNDLE - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            info._physical = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._bundleNo, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_UNSIGNED_16;

            info._enable = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the static Cobra configuration body: latency, resolution and the one priority byte
        /// that the encoder picked for its device.
        /// </summary>
        public static int ControlParameterFormatStaticCobraConfiguration2Value(ref StaticCobraConfigureTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_COBRA - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            info._latency = buffer[offset++];
            info._resolution = buffer[offset++];
            info._priority = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a static Cobra input selector body, the same four bytes as the live one.
        /// </summary>
        public static int ControlParameterFormatStaticCobraInputSelector2Value(ref byte ch, ref RouteCobraSelectorTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_COBRA_INPUT_SELECTOR - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            ch = buffer[offset++];
            info._physicalNo = buffer[offset++];
            info._bundleCh = buffer[offset++];
            info._enable = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the static Cobra output selector body, physical output and enable.
        /// </summary>
        public static int ControlParameterFormatStaticCobraOutputSelector2Value(ref RouteOutputSelecctorTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_COBRA_OUTPUT_SELECTOR - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            info._physical = buffer[offset++];
            info._enable = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads a static bundle body in the same four-byte layout as the live bundle reader.
        /// </summary>
        public static int ControlParameterFormatStaticCobraBundle2Value(ref RouteCobraBundleConfigureTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_COBRA_BUNDLE - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            int ret_val;

            info._physical = buffer[offset++];

            ret_val = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._bundleNo, buffer, offset);
            if (ret_val != HostNetByteOrderProcessor.Constant.SUCCESS)
            {
                return ControlFilterTypeConstant.INVALID_FILTER;
            }

            offset += HostNetByteOrderProcessor.SIZE_OF_TYPE_UNSIGNED_16;

            info._enable = buffer[offset++];

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Reads the static power-on memory body: the start-up preset byte, then steps over the
        /// reserved byte so the offset ends at the block's end.
        /// </summary>
        public static int ControlParameterFormatStaticPowerOnMemory2Value(ref StaticPowerOnMemoryTAG info, byte[] buffer, ref int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.STATIC_POWER_ON_MEMORY - ControlParameterBlockSizeConstant.HEADER) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            info._startUpPreset = buffer[offset++];

            offset++;

            return ControlParameterFormatProcessor.Constant.SUCCESS;
        }


        /// <summary>
        /// Builds a 6-byte request block for the mute value: the id followed by four zero bytes.
        /// Like every request encoder it carries no values, only the id and at most a selector, and
        /// returns the offset after the six bytes, or -1 if they do not fit.
        /// </summary>
        public static int ControlParameterFormatRequestMute(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDは mute.
            UInt16 block_id = ControlFilterTypeConstant.MUTE;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the speaker gain: id GAIN and four zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestGain(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDは gain.
            UInt16 block_id = ControlFilterTypeConstant.GAIN;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one low-pass or high-pass filter: id LPF_HPF, the pf_type
        /// selector, and three zero bytes. pf_type is written as given, without the GetIndex check
        /// the value encoder makes.
        /// </summary>
        public static int ControlParameterFormatRequestPf(byte pf_type, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはローパス・ハイパス.
            UInt16 block_id = ControlFilterTypeConstant.LPF_HPF;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = pf_type;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one equalizer band: id EQ, the band selector eq_offset, and
        /// three zero bytes. No range check is made on eq_offset.
        /// </summary>
        public static int ControlParameterFormatRequestEQ(byte eq_offset, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはイコライザ.
            UInt16 block_id = ControlFilterTypeConstant.EQ;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = eq_offset;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the speaker compressor: id COMP and four zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestComp(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはコンプレッサ.
            UInt16 block_id = ControlFilterTypeConstant.COMP;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one band compressor band: id BAND_COMP, band_offset
        /// unchecked, and three zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestBandComp(byte band_offset, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはバンドコンプ.
            UInt16 block_id = ControlFilterTypeConstant.BAND_COMP;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // band offset.
            buffer[offset++] = band_offset;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the speaker delay: id DELAY and four zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestDelay(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはディレイ.
            UInt16 block_id = ControlFilterTypeConstant.DELAY;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the group sync of one filter type: id GROUP, the 16-bit
        /// filter_id, and two zero bytes. filter_id is written without the MUTE-to-DELAY check the
        /// value encoder applies.
        /// </summary>
        public static int ControlParameterFormatRequestGroup(UInt16 filter_id, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはグループ.
            UInt16 block_id = ControlFilterTypeConstant.GROUP;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // The selector here is two bytes wide, so only two reserved bytes follow to keep the
            // request at six bytes.
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(filter_id, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one filter type's security level: id SECURITY, the 16-bit
        /// filter_id unchecked, and two zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestSecurity(UInt16 filter_id, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはセキュリティ.
            UInt16 block_id = ControlFilterTypeConstant.SECURITY;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(filter_id, buffer, offset);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }



        /// <summary>
        /// Builds a 6-byte request for the steering gain: id STEERING_GAIN and four zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestSteeringGain(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDは gain.
            UInt16 block_id = ControlFilterTypeConstant.STEERING_GAIN;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
			buffer[offset] = Constant.RESERVED;
			// Writes the padding by position and then advances offset by four in one step; the
			// result is the same as the post-increment writes in the other request encoders.
			buffer[offset+1] = Constant.RESERVED;
			buffer[offset+2] = Constant.RESERVED;
			buffer[offset+3] = Constant.RESERVED;
            offset = offset + 4;

            return offset;
        }

        /// <summary>
        /// Builds a 6-byte request for one steering equalizer band: id STEERING_EQ, eq_offset
        /// unchecked, and three zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestSteeringEQ(byte eq_offset, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはイコライザ.
            UInt16 block_id = ControlFilterTypeConstant.STEERING_EQ;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = eq_offset;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }

        /// <summary>
        /// Builds a 6-byte request for one steering channel's delay: id STEERING_DELAY, the
        /// channel, and three zero bytes; the channel is not limited to 0 to 8 here.
        /// </summary>
        public static int ControlParameterFormatRequestSteeringDelay(byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはディレイ.
            UInt16 block_id = ControlFilterTypeConstant.STEERING_DELAY;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }

        /// <summary>
        /// Builds a 6-byte request for one steering channel's FIR coefficients: id STEERING_FILTER,
        /// the channel, and three zero bytes. The request is six bytes although the reply block it
        /// names is 483.
        /// </summary>
        public static int ControlParameterFormatRequestSteeringFilter(byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはピュアフィルター.
            UInt16 block_id = ControlFilterTypeConstant.STEERING_FILTER;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }

        /// <summary>
        /// Builds a 6-byte request for one steering channel's compressor: id STEERING_COMP, the
        /// channel, and three zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestSteeringComp(byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはコンプレッサ
            UInt16 block_id = ControlFilterTypeConstant.STEERING_COMP;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }

        /// <summary>
        /// Builds a 6-byte request for the steering simulation settings: id STEERING_SIMULATION and
        /// four zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestSteeringSimluration(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはステアリングシミュレーション.
            UInt16 block_id = ControlFilterTypeConstant.STEERING_SIMULATION;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one mixer channel's auto-mix selection: id AUTO_MIX, the
        /// channel, and three zero bytes; the channel limit of 6 used by the value encoder is not
        /// applied.
        /// </summary>
        public static int ControlParameterFormatRequestAutoMix(byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはオートミックス.
            UInt16 block_id = ControlFilterTypeConstant.AUTO_MIX;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one mixer channel's gate: id GATE, the channel, and three
        /// zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestGate(byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはゲート.
            UInt16 block_id = ControlFilterTypeConstant.GATE;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one mixer channel's ducker: id DUCKER, the channel, and
        /// three zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestDucker(byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはダッカー.
            UInt16 block_id = ControlFilterTypeConstant.DUCKER;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one fader: id FADER, then channel area and channel, then two
        /// zero bytes, since two selector bytes leave room for only two padding bytes in the six.
        /// </summary>
        public static int ControlParameterFormatRequestFader(byte charea, byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはフェイダー.
            UInt16
 block_id = ControlFilterTypeConstant.FADER;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = charea;
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one matrix crosspoint: id MATRIX, input and output channels,
        /// and two zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestMatrix(byte in_ch, byte out_ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // ブロックIDはマトリックス.
            UInt16 block_id = ControlFilterTypeConstant.MATRIX;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = in_ch;
            buffer[offset++] = out_ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the processor input selector: its id and four zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestProcessorInputSelector(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.PROCESSOR_INPUT_SELECTOR;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one Cobra input selector channel: its id, the channel, and
        /// three zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestCobraInputSelector(byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.COBRA_INPUT_SELECTOR;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the Cobra output selector: its id and four zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestCobraOutputSelector(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.COBRA_OUTPUT_SELECTOR;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the bundle of one physical Cobra port: its id, physical_id,
        /// and three zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestCobraBundle(byte physical_id, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.COBRA_BUNDLE;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = physical_id;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the static Cobra configuration: id STATIC_COBRA and four
        /// zero bytes. No device id is sent, unlike the value encoder, which takes one to choose
        /// the priority entry.
        /// </summary>
        public static int ControlParameterFormatRequestStaticCobra(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_COBRA;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for one static Cobra input selector channel: its id, the
        /// channel, and three zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestStaticCobraInputSelector(byte ch, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_COBRA_INPUT_SELECTOR;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Parameter type.
            buffer[offset++] = ch;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the static Cobra output selector: its id and four zero
        /// bytes.
        /// </summary>
        public static int ControlParameterFormatRequestStaticCobraOutputSelector(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_COBRA_OUTPUT_SELECTOR;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the static bundle of one physical port: its id, physical_id,
        /// and three zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestStaticCobraBundle(byte physical_id, byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_COBRA_BUNDLE;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }


            // Parameter type.
            buffer[offset++] = physical_id;

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }


        /// <summary>
        /// Builds a 6-byte request for the static power-on memory: id STATIC_POWER_ON_MEMORY and
        /// four zero bytes.
        /// </summary>
        public static int ControlParameterFormatRequestStaticPowerOnMemory(byte[] buffer, int offset, int max_size)
        {
            if (((offset < 0) ||
                 ((offset + ControlParameterBlockSizeConstant.REQUEST_BLOCK) > max_size)))
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            UInt16 block_id = ControlFilterTypeConstant.STATIC_POWER_ON_MEMORY;
            offset = ControlParameterFormatHeader(block_id, buffer, offset, max_size);
            if (offset == Constant.INVALID_PARAMETERS)
            {
                return ControlParameterFormatProcessor.Constant.INVALID_PARAMETERS;
            }

            // Reserved bytes.
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;
            buffer[offset++] = Constant.RESERVED;

            return offset;
        }
    }
}
