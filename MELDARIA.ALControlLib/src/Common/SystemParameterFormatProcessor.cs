/*
 * Writes the project's security settings, log-filter flags and impediment-filter flags into a
 * fixed 512-byte block of a send buffer, and reads the same layout back from a received buffer.
 * The values come from, and go back into, the parameter objects held by the MainControlProcessor
 * singleton. The 16-bit values go through HostNetByteOrderProcessor in network byte order, and the
 * flag fields are single bytes. ParseSystemParameter reads a block header with an id and a length,
 * then passes the body of block 1 to ParseSystemParameterBlock1. The field order in
 * SystemParameterFormatBlock1 and ParseSystemParameterBlock1 must stay identical for a round trip
 * to work.
 */
using System;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Common
{
    /// <summary>
    /// システムパラメータ情報フォーマット処理クラス
    /// </summary>
    public sealed class SystemParameterFormatProcessor
    {
        /// <summary>
        /// フォーマット処理(ブロック1) 
        /// </summary>
        /// <param name="buffer">送信データ格納先</param>
        /// <param name="offset">格納開始位置</param>
        /// <returns>格納終端の次の位置</returns>
        public static int SystemParameterFormatBlock1(byte[] buffer, int offset)
        {
            // format_offset is the moving write cursor. offset is kept unchanged so the fixed end
            // position offset + 512 can be checked and returned.
            var format_offset = offset;

            // The values are read from the live project parameters at call time, so the block
            // reflects whatever they hold at that moment.
            var pp = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
            var sc = pp.SecurityManager.SecurityConfigure;
            var lfp = pp.LogFilteringParameter;
            var ifp = pp.ImpedimentFilteringParameter;

            #region セキュリティ情報

            // password
            format_offset = ConvertControlFormatProcessor.FormattingStringBlock(96, pp.SecurityManager.SecurityAdminInformation.password, buffer, format_offset);
            // Each helper returns the next write position, or -1 on failure. Any -1 aborts the
            // whole block with an exception, and the buffer is left partly written.
            if (format_offset == -1)
            {
                throw new Exception("セキュリティ情報変換失敗");
            }
            // userlvlsetting
            format_offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(sc._userlvlsetting, buffer, format_offset);
            if (format_offset == -1)
            {
                throw new Exception("セキュリティ情報(user level)変換失敗");
            }
            // chgitems
            format_offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(sc._chgitems, buffer, format_offset);
            if (format_offset == -1)
            {
                throw new Exception("セキュリティ情報(change item)変換失敗");
            }
            // chgitemname
            format_offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(sc._chgitemname, buffer, format_offset);
            if (format_offset == -1)
            {
                throw new Exception("セキュリティ情報(change item name)変換失敗");
            }
            // storepreset
            for (int i = 0; i < sc._storepreset.Length; i++)
            {
                // Each element adds one 16-bit value, so the block grows by 2 bytes per element of
                // _storepreset. The parser loops over the same array's Length, so both sides must
                // agree on the element count.
                format_offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(sc._storepreset[i], buffer, format_offset);
                if (format_offset == -1)
                {
                    throw new Exception("セキュリティ情報(preset store)変換失敗");
                }
            }
            // ctrlfilters
            format_offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(sc._ctrlfilters, buffer, format_offset);
            if (format_offset == -1)
            {
                throw new Exception("セキュリティ情報(filter)変換失敗");
            }
            // beamsteering
            format_offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(sc._beamsteering, buffer, format_offset);
            if (format_offset == -1)
            {
                throw new Exception("セキュリティ情報(steering)変換失敗");
            }

            #endregion
            #region ログフィルタ情報
            
            // reserve
            buffer[format_offset++] = 0x00;
            // Two zero reserve bytes. The parser skips exactly two bytes here, so removing them
            // would shift every following field.
            buffer[format_offset++] = 0x00;
            // _changePreset
            buffer[format_offset++] = lfp._changePreset;
            // _loadPreset
            buffer[format_offset++] = lfp._loadPreset;
            // _storePreset
            buffer[format_offset++] = lfp._storePreset;
            // _syncPreset
            buffer[format_offset++] = lfp._syncPreset;
            // _addStack
            buffer[format_offset++] = lfp._addStack;
            // _removeStack
            buffer[format_offset++] = lfp._removeStack;
            // _changeStack
            buffer[format_offset++] = lfp._changeStack;
            // _moveStack
            buffer[format_offset++] = lfp._moveStack;
            // _operationComm
            buffer[format_offset++] = lfp._operationComm;
            // _operationProject
            buffer[format_offset++] = lfp._operationProject;
            // reserve
            buffer[format_offset++] = 0x00;
            // After the 16-bit fields the layout is 2 reserve bytes, 10 log-filter bytes, 2
            // reserve bytes, 7 impediment bytes and 1 reserve byte, which is 22 bytes in all.
            buffer[format_offset++] = 0x00;

            #endregion
            #region 故障判定情報
            
            // _temperature
            buffer[format_offset++] = ifp._temperature;
            // _overCurrent
            buffer[format_offset++] = ifp._overCurrent;
            // _vcc
            buffer[format_offset++] = ifp._vcc;
            // _cobranetDsp
            buffer[format_offset++] = ifp._cobranetDsp;
            // _controlDsp
            buffer[format_offset++] = ifp._controlDsp;
            // _faultIn
            buffer[format_offset++] = ifp._faultIn;
            // _network
            buffer[format_offset++] = ifp._network;
            // reserve
            buffer[format_offset++] = 0x00;

            #endregion

            // The size is checked only after every field is written. Bytes between format_offset
            // and offset + 512 are not written here, so they keep whatever the buffer already
            // held.
            if (offset + 512 < format_offset)
            {
                throw new Exception("最大サイズ超過");
            }

            // The method returns the fixed end position no matter how many bytes were written. For
            // example, offset 16 returns 528, and the next block starts there.
            return offset + 512;
        }

        /// <summary>
        /// 受信データ解析 
        /// </summary>
        /// <param name="buffer">受信データ</param>
        /// <param name="offset">読み込み開始位置</param>
        /// <returns>解析完了の次の位置</returns>
        public static int ParseSystemParameter(byte[] buffer, int offset)
        {
            // ブロック数だけループ
            for (byte loopcnt = 0; loopcnt < 1; loopcnt++)
            {
                // Header layout: the block id is in the first byte, the next byte is skipped, and
                // the 16-bit length follows at offset + 2. The body starts at offset + 4.
                var block_id = buffer[offset]; // block_id
                offset += 2;

                ushort block_len;
                int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out block_len, buffer, offset); // block_len
                // On a conversion failure the method returns the position of the length field,
                // which is already 2 past the start, and does not throw.
                if (result != 0)
                {
                    // 異常時終了 
                    return offset;
                }
                offset += 2;

                // Example trace: a header at 10 with id 1 and length 512 parses the body from 14
                // and returns 526.
                switch(block_id)
                {
                    case 1:
                        // Exceptions from the block parser propagate to the caller. The cursor
                        // then advances by the declared block_len, not by the number of bytes the
                        // parser consumed.
                        ParseSystemParameterBlock1(buffer, offset);
                        break;
                    default:
                        // 解析したデータの範囲までをreturn対象とする(idにより不整合の場合を考慮) 
                        return offset + block_len;
                }
                // インクリメント
                offset += block_len;
            }

            // The loop condition loopcnt < 1 lets it run once, so one call handles a single block.
            return offset;
        }

        /// <summary>
        /// 解析処理(ブロック1)
        /// </summary>
        /// <param name="buffer">受信データ</param>
        /// <param name="offset">読み込み開始位置</param>
        public static void ParseSystemParameterBlock1(byte[] buffer, int offset)
        {
            // These are declared outside the try so the catch can reset whichever ones were
            // already fetched.
            ProjectParameter pp = null;
            SecurityConfigure sc = null;
            LogFilteringParameter lfp = null;
            ImpedimentFilteringParameter ifp = null;

            try
            {
                var main_interf = MainControlProcessor.GetInstance();
                pp = main_interf.ProjectParameterInterface.Parameter;
                sc = pp.SecurityManager.SecurityConfigure;
                lfp = pp.LogFilteringParameter;
                ifp = pp.ImpedimentFilteringParameter;

                #region セキュリティ情報

                string pwd;
                // password
                var result2 = ConvertControlFormatProcessor.ConvertStringFormat2Value(out pwd, buffer, offset);
                if (result2 == -1)
                {
                    throw new Exception("セキュリティ情報取得失敗");
                }
                // The cursor advances a fixed 98 bytes past the password, whatever the conversion
                // consumed. The sender stays in step only while FormattingStringBlock(96, ...)
                // occupies that same span.
                offset += 98;
                // The password is stored before SetDefault runs and before the other fields are
                // read. The catch below does not restore it, so a later failure leaves the new
                // password in place.
                pp.SecurityManager.SecurityAdminInformation.password = pwd;
                // Default値データを一括で書き換える
                main_interf.Interface.SecurityProcessor.SetDefault();

                // The fields after SetDefault are overwritten one by one, so on success each
                // parsed value replaces what SetDefault left.
                ushort dt;
                // userlvlsetting
                result2 = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out dt, buffer, offset);
                // A -1 result raises an exception, which reaches the catch below and resets the
                // parameter groups.
                if (result2 == -1)
                {
                    throw new Exception("セキュリティ情報(user level)取得失敗");
                }
                offset += 2;
                sc._userlvlsetting = dt;
                // chgitems
                result2 = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out dt, buffer, offset);
                if (result2 == -1)
                {
                    throw new Exception("セキュリティ情報(change item)取得失敗");
                }
                offset += 2;
                sc._chgitems = dt;
                // chgitemname
                result2 = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out dt, buffer, offset);
                if (result2 == -1)
                {
                    throw new Exception("セキュリティ情報(change item name)取得失敗");
                }
                offset += 2;
                sc._chgitemname = dt;
                // storepreset
                for (int i = 0; i < sc._storepreset.Length; i++)
                {
                    result2 = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out dt, buffer, offset);
                    if (result2 == -1)
                    {
                        throw new Exception("セキュリティ情報(preset store)取得失敗");
                    }
                    offset += 2;
                    // The values are written into the existing _storepreset array in place. The
                    // number of values read equals its current Length.
                    sc._storepreset[i] = dt;
                }
                // ctrlfilters
                result2 = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out dt, buffer, offset);
                if (result2 == -1)
                {
                    throw new Exception("セキュリティ情報(filter)取得失敗");
                }
                offset += 2;
                sc._ctrlfilters = dt;
                // beamsteering
                result2 = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out dt, buffer, offset);
                if (result2 == -1)
                {
                    throw new Exception("セキュリティ情報(steering)取得失敗");
                }
                offset += 2;
                sc._beamsteering = dt;

                #endregion
                #region ログフィルタ情報

                // reserve
                offset += 2;
                // _changePreset
                lfp._changePreset = buffer[offset++];
                // _loadPreset
                lfp._loadPreset = buffer[offset++];
                // _storePreset
                lfp._storePreset = buffer[offset++];
                // _syncPreset
                lfp._syncPreset = buffer[offset++];
                // _addStack
                lfp._addStack = buffer[offset++];
                // _removeStack
                lfp._removeStack = buffer[offset++];
                // _changeStack
                lfp._changeStack = buffer[offset++];
                // _moveStack
                lfp._moveStack = buffer[offset++];
                // _operationComm
                lfp._operationComm = buffer[offset++];
                // _operationProject
                lfp._operationProject = buffer[offset++];
                // reserve
                offset += 2;

                #endregion
                #region 故障判定情報

                // _temperature
                ifp._temperature = buffer[offset++];
                // _overCurrent
                ifp._overCurrent = buffer[offset++];
                // _vcc
                ifp._vcc = buffer[offset++];
                // _cobranetDsp
                ifp._cobranetDsp = buffer[offset++];
                // _controlDsp
                ifp._controlDsp = buffer[offset++];
                // _faultIn
                ifp._faultIn = buffer[offset++];
                // _network
                ifp._network = buffer[offset++];
                // reserve
                offset += 1;

                #endregion
            }
            catch
            {
                // The three parameter groups are reset in order sc, lfp, ifp. If the failure
                // happened before they were fetched, the null reference throws here and the
                // exception is swallowed. A null sc therefore skips all three resets.
                try
                {
                    sc.SetDefault();
                    lfp.SetDefault();
                    ifp.SetDefault();
                }
                catch
                {
                    // 何もしない
                } 
                
                // The original exception is rethrown with its stack trace, so callers of
                // ParseSystemParameter see the failure even after the reset.
                throw;
            }
        }
    }
}
