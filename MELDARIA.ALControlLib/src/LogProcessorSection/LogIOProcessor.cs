/*
 * Reads and writes the application log as a binary file with a fixed header followed by fixed-size
 * records. Import first clears the LogManager. It then checks the identify code, the log type code
 * and the version against the running application's version, reads the ID counter, and reads a
 * record count followed by that many records, adding each one to the LogManager. Any failure along
 * the way clears the logs again and returns false. Export writes the same fields in the same
 * order, taking the version from the application parameters and the counter and records from the
 * LogManager. Every multi-byte number passes through HostNetByteOrderProcessor in both directions,
 * so the reader and the writer must stay in step field by field.
 */
using System;
using System.IO;

using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControlLib.LogProcessorSection
{
    /// <summary>
    /// 矢東コントロール ログ プロセッサ 入出力
    /// </summary>
    public sealed class LogIOProcessor
    {
        #region データファイルヘッダ
        //CPU	XA32	
        //検査コード	整数	'0x414C3857'(1095514199)
        private const Int32 ALA_APP_IDENTIFY_CODE_SIZE = 4;
        /// <summary>
        /// Expected value of the first four bytes of a log file. Export writes it, and Import
        /// refuses any file whose first four bytes convert to a different value.
        /// </summary>
        private const UInt32 IDENTIFY_CODE = 1095514199;
        //		
        //ファイルタイプヘッダ	ログ情報	1byte
        //アプリ別	スピーカー別	1byte
        //ログ種	アプリケーションログ	1byte
        //ファイル種	0=バイナリ 	1byte+1byte予備
        private const Int32 ALA_APP_LOG_TYPE_SIZE = 4;
        /// <summary>
        /// Value of the second four-byte field, compared and written exactly like the identify
        /// code.
        /// </summary>
        private const UInt32 ALA_APP_LOG_TYPE = 0x004C4F47;//5001031
        //		
        //ログ データ情報
        //バージョン	整数	8byte
        private const Int32 VERSION_BLOCK_SIZE = 8;
        //(基本名称)フォルダ名	可変長文	可変長
        //*アプリストアパス
        //(基本名称)ファイル名	可変長文	可変長
        //*アプリストアファイル
        //ファイルネーム	可変長文	可変長
        //ログ レコード		可変長
        //ログ IDカウンタ	整数	8byte
        private const Int32 CURRENT_ID_COUNTER_SIZE = 8;

        // ログ数	整数	8byte
        private const Int32 LOG_NUM_SIZE = 8;
        // ログ数分(outバイナリ情報) LOG_INFOMATION_SIZE byte×ログ数
        private const Int32 LOG_INFOMATION_SIZE = 32;
        #endregion

        #region private Function #region

        /// <summary>
        /// 検査コードのチェック
        /// </summary>
        /// <param name="rfile"></param>
        /// <returns></returns>
        private Boolean CheckDataFileIdCode(BinaryReader rfile)
        {
            // Reads exactly four bytes. A short read at end of file, a failed conversion (reported
            // as -1) or a mismatch each returns false. Any exception from the reader is also
            // turned into false, so the caller only has to test the Boolean.
            try
            {
                Byte[] wkid = new Byte[ALA_APP_IDENTIFY_CODE_SIZE];

                // 読込
                if (rfile.Read(wkid, 0, ALA_APP_IDENTIFY_CODE_SIZE) != ALA_APP_IDENTIFY_CODE_SIZE)
                {
                    return (false);
                }
                // 数値の取得
                UInt32 wkint32 = 0;
                Int32 ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out wkint32, wkid, 0);
                if (ret == -1)
                {
                    return (false);
                }
                // 差異確認
                if (IDENTIFY_CODE != wkint32)
                {
                    return (false);
                }
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// ログ ファイル 種のチェック
        /// </summary>
        /// <param name="rfile"></param>
        /// <returns></returns>
        private Boolean CheckLogFileTypeCode(BinaryReader rfile)
        {
            // Follows the same pattern as the identify check, applied to the next four bytes. The
            // reader is sequential, so the result is only meaningful right after the identify code
            // has been consumed.
            try
            {
                Byte[] wkid = new Byte[ALA_APP_LOG_TYPE_SIZE];

                // 読込
                if (rfile.Read(wkid, 0, ALA_APP_LOG_TYPE_SIZE) != ALA_APP_LOG_TYPE_SIZE)
                {
                    return (false);
                }
                // 数値の取得
                UInt32 wkint32 = 0;
                Int32 ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out wkint32, wkid, 0);
                if (ret == -1)
                {
                    return (false);
                }
                // 差異確認
                if (ALA_APP_LOG_TYPE != wkint32)
                {
                    return (false);
                }
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// データファイル バージョンのチェック
        /// </summary>
        /// <param name="rfile"></param>
        /// <returns></returns>
        private Boolean CheckDataFileVersion(BinaryReader rfile)
        {
            try
            {
                Byte[] wkid = new Byte[VERSION_BLOCK_SIZE];

                // 読込
                if (rfile.Read(wkid, 0, VERSION_BLOCK_SIZE) != VERSION_BLOCK_SIZE)
                {
                    return (false);
                }
                // 数値の取得
                UInt64 wkint64 = 0;
                Int32 ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out wkint64, wkid, 0);
                if (ret == -1)
                {
                    return (false);
                }
                // 差異確認
                AppParameterManager appManager = AppParameterManager.GetInstance();
                // The file's version must equal the running application's SystemConfig.Version
                // exactly. WriteDataFileVersion stamps the version current at export time, so a
                // file written under any other version is refused even if its records would parse.
                if (!appManager.Interface.Parameter.SystemConfig.Version.Equals(wkint64))
                {
                    return (false);
                }
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// ログIDカウンタの取得
        /// </summary>
        /// <param name="rfile"></param>
        /// <param name="logs"></param>
        /// <returns></returns>
        private Boolean GetCurrentIdCounter(BinaryReader rfile, LogManager logs)
        {
            try
            {
                Byte[] wkid = new Byte[CURRENT_ID_COUNTER_SIZE];

                // 読込
                if (rfile.Read(wkid, 0, CURRENT_ID_COUNTER_SIZE) != CURRENT_ID_COUNTER_SIZE)
                {
                    return (false);
                }
                // 数値の取得
                UInt64 wkint64 = 0;
                Int32 ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out wkint64, wkid, 0);
                if (ret == -1)
                {
                    return (false);
                }

                // The counter is stored in the LogManager here, before any record is read, so it
                // is already set when ReadLogInfo starts adding records.
                logs._idCounter = wkint64;
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// 符号なし64ビット整数値の取得
        /// </summary>
        /// <param name="rfile"></param>
        /// <param name="retvalue"></param>
        /// <returns></returns>
        private Boolean ReadUnsignedLongValue(BinaryReader rfile, out UInt64 retvalue)
        {
            // Shared reader for eight-byte fields. retvalue is set to 0 on every failure path, and
            // true means exactly eight bytes were read and converted.
            try
            {
                Byte[] wkid = new Byte[8];

                // 読込
                if (rfile.Read(wkid, 0, 8) != 8)
                {
                    retvalue = 0;
                    return (false);
                }
                // 数値の取得
                UInt64 wkint64 = 0;
                Int32 ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out wkint64, wkid, 0);
                if (ret == -1)
                {
                    retvalue = 0;
                    return (false);
                }
                retvalue = wkint64;
            }
            catch
            {
                retvalue = 0;
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// 符号なし32ビット整数値の取得
        /// </summary>
        /// <param name="rfile"></param>
        /// <param name="retvalue"></param>
        /// <returns></returns>
        private Boolean ReadUnsignedIntValue(BinaryReader rfile, out UInt32 retvalue)
        {
            // Four-byte version of ReadUnsignedLongValue with the same failure rules. It reads the
            // last field of each record.
            try
            {
                Byte[] wkid = new Byte[4];

                // 読込
                if (rfile.Read(wkid, 0, 4) != 4)
                {
                    retvalue = 0;
                    return (false);
                }
                // 数値の取得
                UInt32 wkint32 = 0;
                Int32 ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out wkint32, wkid, 0);
                if (ret == -1)
                {
                    retvalue = 0;
                    return (false);
                }
                retvalue = wkint32;
            }
            catch
            {
                retvalue = 0;
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// 符号なし16ビット整数値の取得
        /// </summary>
        /// <param name="rfile"></param>
        /// <param name="retvalue"></param>
        /// <returns></returns>
        private Boolean ReadUnsignedShortValue(BinaryReader rfile, out UInt16 retvalue)
        {
            // Two-byte version with the same failure rules. It reads the six short fields of each
            // record.
            try
            {
                Byte[] wkid = new Byte[2];

                // 読込
                if (rfile.Read(wkid, 0, 2) != 2)
                {
                    retvalue = 0;
                    return (false);
                }
                // 数値の取得
                UInt16 wkint16 = 0;
                Int32 ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out wkint16, wkid, 0);
                if (ret == -1)
                {
                    retvalue = 0;
                    return (false);
                }
                retvalue = wkint16;
            }
            catch
            {
                retvalue = 0;
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// ログ レコード単位の取込み
        /// </summary>
        /// <param name="rfile"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        private Boolean ReadLogRecord(BinaryReader rfile, LogInformation record)
        {
            // id
            Boolean ret = this.ReadUnsignedLongValue(rfile,out record._id);
            // Fields are read in the order id, date, user, operation, speaker, stack, option1,
            // option2, loption. That totals 8 + 8 + 6 × 2 + 4 = 32 bytes, which matches
            // LOG_INFOMATION_SIZE on the writing side. The first failed read stops the record, and
            // the fields after it are not read.
            if (ret == false)
            {
                return (false);
            }
            // date
            ret = this.ReadUnsignedLongValue(rfile, out record._date);
            if (ret == false)
            {
                return (false);
            }
            // user
            ret = this.ReadUnsignedShortValue(rfile,out record._user);
            if (ret == false)
            {
                return (false);
            }
            // operation
            ret = this.ReadUnsignedShortValue(rfile,out record._operation);
            if (ret == false)
            {
                return (false);
            }
            // speaker
            ret = this.ReadUnsignedShortValue(rfile,out record._speaker);
            if (ret == false)
            {
                return (false);
            }
            // stack
            ret = this.ReadUnsignedShortValue(rfile,out record._stack);
            if (ret == false)
            {
                return (false);
            }
            // option1
            ret = this.ReadUnsignedShortValue(rfile,out record._option1);
            if (ret == false)
            {
                return (false);
            }
            // option2
            ret = this.ReadUnsignedShortValue(rfile,out record._option2);
            if (ret == false)
            {
                return (false);
            }
            // loption
            ret = this.ReadUnsignedIntValue(rfile,out record._loption);
            if (ret == false)
            {
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// ログ情報の取込み
        /// </summary>
        /// <param name="rfile"></param>
        /// <param name="logs"></param>
        /// <returns></returns>
        private Boolean ReadLogInfo(BinaryReader rfile, LogManager logs)
        {
            // The count is read as an unsigned eight-byte value and used directly as the loop
            // bound. A count of 0 reads no records and succeeds. A count larger than the records
            // actually present ends in a short read that returns false.
            Boolean ret;
            UInt64 reccnt;
            ret = this.ReadUnsignedLongValue(rfile, out reccnt);
            if (ret == false)
            {
                return (false);
            }
            for (UInt64 i = 0; i < reccnt; i++)
            {
                // A fresh LogInformation is filled completely before AddLog is called, so AddLog
                // only ever receives a fully read record.
                LogInformation record = new LogInformation();
                ret = this.ReadLogRecord(rfile, record);
                if (ret == false)
                {
                    return (false);
                }
                // If AddLog refuses a record, the load stops there, and Import clears everything
                // added so far.
                ret = logs.AddLog(record);
                if (ret == false)
                {
                    return (false);
                }
            }
            return (true);
        }
        #endregion

        #region 入力
        /// <summary>
        /// ログ ファイルの読込
        /// </summary>
        /// <param name="filePathName"></param>
        /// <param name="logs"></param>
        /// <returns></returns>
        public Boolean Import(String filePathName, LogManager logs)
        {
            // An empty path or a null LogManager fails before any file is opened. The logs are
            // still cleared when present, so this failure also leaves them empty.
            if ((filePathName.Length == 0) ||
                (logs == null))
            {
                if (logs != null)
                {
                    // データクリア
                    logs.DeleteAllLog();
                }
                //エラー処理
                return (false);
            }
            try
            {
                // File.OpenRead throws if the file is missing or cannot be opened. The outer catch
                // turns that into false after clearing the logs.
                using (Stream fs = File.OpenRead(filePathName))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        // ログのクリア
                        if (logs.DeleteAllLog() == false)
                        {
                            return (false);
                        }
                        // 検査コードのチェック
                        Boolean ret = this.CheckDataFileIdCode(br);
                        if (ret == false)
                        {
                            // データクリア
                            logs.DeleteAllLog();
                            return (false);
                        }
                        // ログ ファイル 種のチェック
                        ret = this.CheckLogFileTypeCode(br);
                        if (ret == false)
                        {
                            // データクリア
                            logs.DeleteAllLog();
                            return (false);
                        }
                        // データファイル バージョンのチェック
                        ret = this.CheckDataFileVersion(br);
                        if (ret == false)
                        {
                            // データクリア
                            logs.DeleteAllLog();
                            return (false);
                        }
                        // ログIDカウンタの取得
                        ret = this.GetCurrentIdCounter(br, logs);
                        if (ret == false)
                        {
                            // データクリア
                            logs.DeleteAllLog();
                            return (false);
                        }
                        // ログ情報の取込み
                        ret = this.ReadLogInfo(br, logs);
                        if (ret == false)
                        {
                            // データクリア
                            logs.DeleteAllLog();
                            return (false);
                        }
                    }
                }
            }
            catch
            {
                logs.DeleteAllLog();
                return (false);
            }
            return (true);
        }
        #endregion

        #region 出力

        /// <summary>
        /// 検査コードの書込
        /// </summary>
        /// <param name="wfile"></param>
        /// <returns></returns>
        private Boolean WriteDataFileIdCode(BinaryWriter wfile)
        {
            // Converts the constant to four bytes with the same family of helpers the reader uses,
            // so the reader's conversion gives back IDENTIFY_CODE. A -1 from the helper aborts
            // before anything is written.
            Byte[] wkid = new Byte[4];

            // データエンディアンに合わせたデータの設定
            Int32 ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(IDENTIFY_CODE, wkid, 0);
            if (ret == -1)
            {
                return (false);
            }
            // 書込
            try
            {
                wfile.Write(wkid, 0, ALA_APP_IDENTIFY_CODE_SIZE);
            }
            catch
            {
                return (false);
            }

            return (true);
        }
        /// <summary>
        /// ログ ファイル 種の書込
        /// </summary>
        /// <param name="wfile"></param>
        /// <returns></returns>
        private Boolean WriteDataFileTypeCode(BinaryWriter wfile)
        {
            // Works like the identify-code write, for the log type code.
            Byte[] wkid = new Byte[4];

            // データエンディアンに合わせたデータの設定
            Int32 ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(ALA_APP_LOG_TYPE, wkid, 0);
            if (ret == -1)
            {
                return (false);
            }
            // 書込
            try
            {
                wfile.Write(wkid, 0, ALA_APP_LOG_TYPE_SIZE);
            }
            catch
            {
                return (false);
            }

            return (true);
        }
        /// <summary>
        /// データファイル バージョンの書込
        /// </summary>
        /// <param name="wfile"></param>
        /// <returns></returns>
        private Boolean WriteDataFileVersion(BinaryWriter wfile)
        {
            Byte[] wkid = new Byte[8];
            // Stamps the running application's version. A file written here passes
            // CheckDataFileVersion only in an application reporting the same version.
            AppParameterManager appManager = AppParameterManager.GetInstance();

            // データエンディアンに合わせたデータの設定
            Int32 ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(appManager.Interface.Parameter.SystemConfig.Version, wkid, 0);
            if (ret == -1)
            {
                return (false);
            }
            // 書込
            try
            {
                wfile.Write(wkid, 0, VERSION_BLOCK_SIZE);
            }
            catch
            {
                return (false);
            }

            return (true);
        }
        /// <summary>
        /// カレントログ ID カウンタの書込
        /// </summary>
        /// <param name="wfile"></param>
        /// <param name="idCounter"></param>
        /// <returns></returns>
        private Boolean WriteDataCurrentIdCounter(BinaryWriter wfile, UInt64 idCounter)
        {
            // The counter is taken from the LogManager at export time, so Import can restore the
            // same value into the LogManager.
            Byte[] num = new Byte[CURRENT_ID_COUNTER_SIZE];

            // データエンディアンに合わせたデータの設定
            Int32 ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(idCounter, num, 0);
            if (ret == -1)
            {
                return (false);
            }
            // 書込
            try
            {
                wfile.Write(num, 0, CURRENT_ID_COUNTER_SIZE);
            }
            catch
            {
                return (false);
            }

            return (true);
        }
        /// <summary>
        /// ログ情報の書込
        /// </summary>
        /// <param name="wfile"></param>
        /// <param name="logs"></param>
        /// <returns></returns>
        private Boolean WriteLogInfo(BinaryWriter wfile, LogManager logs)
        {
            // ログの総数取得。データエンディアンに合わせたデータの設定
            UInt64 reccnt=(UInt64)logs.GetRecordCount();
            // The record count is written before the records so the reader knows how many 32-byte
            // blocks follow. Export has already checked that GetRecordCount is greater than 0, and
            // the value is cast to UInt64.
            Byte[] num = new Byte[LOG_NUM_SIZE];
            Int32 ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(reccnt, num, 0);
            if (ret == -1)
            {
                return (false);
            }
            // ログの総数書込
            try
            {
                wfile.Write(num, 0, LOG_NUM_SIZE);
            }
            catch
            {
                return (false);
            }

            // ログのレコードのループ
            Byte[] wkid = new Byte[LOG_INFOMATION_SIZE];
            // One 32-byte buffer is reused for every record. The fields below fill all 32 bytes
            // each time, so nothing from the previous record remains.
            for (UInt64 i = 0; i < reccnt; i++)
            {
                // レコード取得
                LogInformation record = logs.GetRecord((Int32)i);
                // A null record ends the export with false, after the header and the earlier
                // records have already been written.
                if (record != null)
                {
                    // データエンディアンに合わせたデータの設定
                    Int32 seekpoint = 0;
                    // Each helper call returns the offset just past the bytes it wrote, or -1 on
                    // failure, and that offset is passed to the next call. The result is id at
                    // 0–7, date at 8–15, the six shorts at 16–27 and loption at 28–31, ending at
                    // 32.
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(record._id, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    seekpoint = ret;
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(record._date, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    seekpoint = ret;
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record._user, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    seekpoint = ret;
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record._operation, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    seekpoint = ret;
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record._speaker, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    seekpoint = ret;
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record._stack, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    seekpoint = ret;
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record._option1, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    seekpoint = ret;
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record._option2, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    seekpoint = ret;
                    ret = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(record._loption, wkid, seekpoint);
                    if (ret == -1)
                    {
                        return (false);
                    }
                    // 書込
                    try
                    {
                        wfile.Write(wkid, 0, LOG_INFOMATION_SIZE);
                    }
                    catch
                    {
                        return (false);
                    }
                }
                else
                {
                    return (false);
                }
            }
            return (true);
        }
        /// <summary>
        /// ログ ファイルの書出
        /// </summary>
        /// <param name="filePathName"></param>
        /// <param name="logs"></param>
        /// <returns></returns>
        public Boolean Export(String filePathName, LogManager logs)
        {
            // Bad input is rejected before any file is touched.
            if ((filePathName.Length == 0) ||
                (logs == null))
            {
                //エラー処理
                return (false);
            }
            // With no records, Export succeeds without creating or changing a file, so any
            // existing log file at that path is left as it was.
            if(logs.GetRecordCount() <= 0)
            {
                //データ無し
                return (true);
            }
            try
            {
                // File.Create truncates an existing file. A failure in any later step therefore
                // returns false and leaves a file that holds only the parts already written.
                using (Stream fs = File.Create(filePathName))
                {
                    using (BinaryWriter bw = new BinaryWriter(fs))
                    {
                        // 検査コードの書込
                        if (this.WriteDataFileIdCode(bw) == false)
                        {
                            return (false);
                        }
                        // ログ ファイル 種の書込
                        if (this.WriteDataFileTypeCode(bw) == false)
                        {
                            return (false);
                        }
                        // データファイル バージョンの書込
                        if (this.WriteDataFileVersion(bw) == false)
                        {
                            return (false);
                        }
                        // カレントログ ID カウンタの書込
                        if (this.WriteDataCurrentIdCounter(bw, logs._idCounter) == false)
                        {
                            return (false);
                        }
                        // ログ情報の書込
                        if (this.WriteLogInfo(bw, logs) == false)
                        {
                            return (false);
                        }
                    }
                }
            }
            catch
            {
                return (false);
            }
            return (true);
        }
        #endregion
    }
}
