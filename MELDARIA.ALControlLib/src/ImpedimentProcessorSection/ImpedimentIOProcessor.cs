/*
 * Reads and writes the impediment log file for an ImpedimentManager. The file starts with a
 * 32-byte header: a 4-byte identify code, a 4-byte file type code, an 8-byte version, an 8-byte ID
 * counter and an 8-byte record count. After the header come 24-byte records, and every integer
 * goes through HostNetByteOrderProcessor in network (big-endian) byte order. Export writes these
 * fields in that order and Import reads them back in the same order, so the two sequences must
 * stay in step. The helpers report problems as false rather than throwing, and Import empties the
 * manager whenever it fails so that no partly loaded log remains.
 */
using System.IO;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControlLib.ImpedimentProcessorSection
{
    public  sealed class ImpedimentIOProcessor
    {
        // データー識別コード
        // {0x41, 0x4C, 0x38, 0x57}
        private const uint IDENTIFY_CODE	= ((uint)0x41 << 24) + ((uint)0x4C << 16) + ((uint)0x38 << 8) + ((uint)0x57 << 0);
        private const int ALA_APP_IDENTIFY_CODE_SIZE		= 4;

        // ファイルタイプ識別コード
        // {0x00, 0x49, 0x4D, 0x50}
        private const uint ALA_APP_IMPLOG_TYPE = (0x49 << 16) + (0x4D << 8) + (0x50 << 0);
       

        private const int ALA_APP_IMPLOG_TYPE_SIZE	= 4;

        // ファイル情報
        private const int CURRENT_ID_COUNTER_SIZE	= 8;
        private const int VERSION_BLOCK_SIZE	= 8;
        private const int LOG_NUM_SIZE			= 8;
        /// <summary>
        /// A record is 8 (Id) + 8 (Date) + 4 × 2 (Impediment, Speaker, Stack, Mode) = 24 bytes,
        /// matching what ReadLogRecord consumes and WriteLogInfo emits.
        /// </summary>
        private const int LOG_INFOMATION_SIZE = 24;


        public ImpedimentIOProcessor() { }

        /// <summary>
        /// Consumes the first four bytes and accepts the file only if they decode to IDENTIFY_CODE.
        /// A short read, a -1 from the converter or any exception returns false.
        /// </summary>
        private bool CheckDataFileIdCode(BinaryReader rfile)
        {
            try
            {
                var data = new byte[ALA_APP_IDENTIFY_CODE_SIZE];

                var read_size = rfile.Read(data, 0, ALA_APP_IDENTIFY_CODE_SIZE);
                if (read_size != ALA_APP_IDENTIFY_CODE_SIZE)
                {
                    return false;
                }

                uint identifycode = 0;
                var result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out identifycode, data, 0);
                if (result == -1)
                {
                    return false;
                }

                if (ImpedimentIOProcessor.IDENTIFY_CODE != identifycode)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Consumes the next four bytes and requires them to equal ALA_APP_IMPLOG_TYPE. A file with
        /// the right identify code but a different type is refused.
        /// </summary>
        private bool CheckImpLogFileTypeCode(BinaryReader rfile)
        {
            try
            {
                var data = new byte[ALA_APP_IMPLOG_TYPE_SIZE];

                var read_size = rfile.Read(data, 0, ALA_APP_IMPLOG_TYPE_SIZE);
                if (read_size != ALA_APP_IMPLOG_TYPE_SIZE)
                {
                    return false;
                }

                uint filetypeid = 0;
                var result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out filetypeid, data, 0);
                if (result == -1)
                {
                    return false;
                }
                if (ImpedimentIOProcessor.ALA_APP_IMPLOG_TYPE != filetypeid)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The version stored in the file must equal the running application's SystemConfig.Version
        /// exactly. A log written under any other version is rejected, not converted.
        /// </summary>
        private bool CheckDataFileVersion(BinaryReader rfile)
        {
            try
            {
                var data = new byte[ImpedimentIOProcessor.VERSION_BLOCK_SIZE];

                var read_size = rfile.Read(data, 0, ImpedimentIOProcessor.VERSION_BLOCK_SIZE);
                if (read_size != ImpedimentIOProcessor.VERSION_BLOCK_SIZE)
                {
                    return false;
                }

                ulong writtenversion = 0;
                var result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out writtenversion, data, 0);
                if (result == -1)
                {
                    return false;
                }

                var appparam = AppParameterManager.GetInstance();
                if (!appparam.Interface.Parameter.SystemConfig.Version.Equals(writtenversion))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the manager's IdCounter straight from the file before ReadLogInfo adds any record.
        /// </summary>
        private bool GetCurrentIdCounter(BinaryReader rfile, ImpedimentManager logs)
        {
            try
            {
                var data = new byte[ImpedimentIOProcessor.CURRENT_ID_COUNTER_SIZE];

                var read_size = rfile.Read(data, 0, ImpedimentIOProcessor.CURRENT_ID_COUNTER_SIZE);
                if (read_size != ImpedimentIOProcessor.CURRENT_ID_COUNTER_SIZE)
                {
                    return false;
                }

                ulong value = 0;
                var result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out value, data, 0);
                if (result == -1)
                {
                    return false;
                }

                logs.IdCounter = value;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shared 8-byte big-endian reader. On a short read, a -1 from the converter or an
        /// exception it sets retvalue to 0 and returns false, so callers can stop at the first
        /// failure.
        /// </summary>
        private bool ReadUnsignedLongValue(BinaryReader rfile, out ulong retvalue)
        {
            try
            {
                byte[] data = new byte[8];

                var read_size = rfile.Read(data, 0, 8);
                if (read_size != 8)
                {
                    retvalue = 0;
                    return false;
                }

                ulong value = 0;
                var result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out value, data, 0);
                if (result == -1)
                {
                    retvalue = 0;
                    return false;
                }

                retvalue = value;
            }
            catch
            {
                retvalue = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern as ReadUnsignedLongValue, for a 4-byte value.
        /// </summary>
        private bool ReadUnsignedIntValue(BinaryReader rfile, out uint retvalue)
        {
            try
            {
                byte[] data = new byte[4];

                var read_size = rfile.Read(data, 0, 4);
                if (read_size != 4)
                {
                    retvalue = 0;
                    return false;
                }

                uint value = 0;
                var result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out value, data, 0);
                if (result == -1)
                {
                    retvalue = 0;
                    return false;
                }

                retvalue = value;
            }
            catch
            {
                retvalue = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern as ReadUnsignedLongValue, for a 2-byte value.
        /// </summary>
        private bool ReadUnsignedShortValue(BinaryReader rfile, out ushort retvalue)
        {
            try
            {
                byte[] data = new byte[2];

                var read_size = rfile.Read(data, 0, 2);
                if (read_size != 2)
                {
                    retvalue = 0;
                    return false;
                }

                ushort value = 0;
                var result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out value, data, 0);
                if (result == -1)
                {
                    retvalue = 0;
                    return false;
                }

                retvalue = value;
            }
            catch
            {
                retvalue = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the record in file order: Id, Date, Impediment, Speaker, Stack, Mode. A failure
        /// part way leaves the record half filled, but the caller then never adds it.
        /// </summary>
        private bool ReadLogRecord(BinaryReader rfile, ImpLogInformation record)
        {
            bool retvalue = false;

            ulong id = 0;
            retvalue = this.ReadUnsignedLongValue(rfile, out id);
            if (!retvalue)
            {
                return false;
            }
            record.Id = id;

            ulong timedate = 0;
            retvalue = this.ReadUnsignedLongValue(rfile, out timedate);
            if (!retvalue)
            {
                return false;
            }
            record.Date = timedate;

            ushort impedimentvalue = 0;
            retvalue = this.ReadUnsignedShortValue(rfile, out impedimentvalue);
            if (!retvalue)
            {
                return false;
            }
            record.Impediment = impedimentvalue;

            ushort speaker = 0;
            retvalue = this.ReadUnsignedShortValue(rfile, out speaker);
            if (!retvalue)
            {
                return false;
            }
            record.Speaker = speaker;

            ushort stack = 0;
            retvalue = this.ReadUnsignedShortValue(rfile, out stack);
            if (!retvalue)
            {
                return false;
            }
            record.Stack = stack;

            ushort mode = 0;
            retvalue = this.ReadUnsignedShortValue(rfile, out mode);
            if (!retvalue)
            {
                return false;
            }
            record.Mode = mode;

            return true;
        }

        /// <summary>
        /// The record count comes from the file itself, and the loop reads exactly that many
        /// 24-byte records. For example, a count of 3 needs 72 more bytes, and a file that ends
        /// sooner fails on the short read.
        /// </summary>
        private bool ReadLogInfo(BinaryReader rfile, ImpedimentManager logs)
        {
            bool retvalue = false;

            ulong logsize = 0;
            retvalue = this.ReadUnsignedLongValue(rfile, out logsize);
            if (!retvalue)
            {
                return false;
            }

            for (ulong logindex = 0; logindex < logsize; ++logindex)
            {
                ImpLogInformation record = new ImpLogInformation();

                retvalue = this.ReadLogRecord(rfile, record);
                if (!retvalue)
                {
                    return false;
                }

                // Each record goes to the manager as soon as it is read. If AddImpLog rejects one,
                // the whole import fails and Import clears the manager.
                retvalue = logs.AddImpLog(record);
                if (!retvalue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only when every header check passes and all records load. On any failure,
        /// including an exception while opening the file, the manager is left empty.
        /// </summary>
        public bool Import(string filePathName, ImpedimentManager logs)
        {
            bool retvalue = false;

            // An empty path fails at once. It still clears a non-null manager, so the caller sees
            // the same empty state as after any other failed import.
            if (filePathName.Length == 0 || logs == null)
            {
                if (logs != null)
                {
                    logs.DeleteAllImpLog();
                }
                return false;
            }

            try
            {
                using (Stream file = File.OpenRead(filePathName))
                {
                    using (BinaryReader rfile = new BinaryReader(file))
                    {
                        // Existing entries are dropped before reading, so the loaded records
                        // replace the current log rather than merge with it.
                        retvalue = logs.DeleteAllImpLog();
                        if (!retvalue)
                        {
                            return false;
                        }

                        // The checks must run in this order because each one consumes its own
                        // bytes from the stream. Reordering them would misalign every later read.
                        retvalue = this.CheckDataFileIdCode(rfile);
                        if (!retvalue)
                        {
                            logs.DeleteAllImpLog();
                            return false;
                        }

                        retvalue = this.CheckImpLogFileTypeCode(rfile);
                        if (!retvalue)
                        {
                            logs.DeleteAllImpLog();
                            return false;
                        }

                        retvalue = this.CheckDataFileVersion(rfile);
                        if (!retvalue)
                        {
                            logs.DeleteAllImpLog();
                            return false;
                        }

                        retvalue = this.GetCurrentIdCounter(rfile, logs);
                        if (!retvalue)
                        {
                            logs.DeleteAllImpLog();
                            return false;
                        }

                        retvalue = this.ReadLogInfo(rfile, logs);
                        if (!retvalue)
                        {
                            logs.DeleteAllImpLog();
                            return false;
                        }
                    }
                }
            }
            catch
            {
                // Covers exceptions from File.OpenRead and the reader, such as a missing file.
                // logs cannot be null here because of the check at the top.
                logs.DeleteAllImpLog();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the 4-byte code that CheckDataFileIdCode expects. A -1 from the converter or an
        /// exception during the write returns false.
        /// </summary>
        private bool WriteDataFileIdCode(BinaryWriter wfile)
        {
            var data = new byte[ImpedimentIOProcessor.ALA_APP_IDENTIFY_CODE_SIZE];

            var result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(ImpedimentIOProcessor.IDENTIFY_CODE, data, 0);
            if (result == -1)
            {
                return false;
            }

            try
            {
                wfile.Write(data, 0, ImpedimentIOProcessor.ALA_APP_IDENTIFY_CODE_SIZE);
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool WriteDataFileTypeCode(BinaryWriter wfile)
        {
            var data = new byte[ImpedimentIOProcessor.ALA_APP_IMPLOG_TYPE_SIZE];

            var result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(ImpedimentIOProcessor.ALA_APP_IMPLOG_TYPE, data, 0);
            if (result == -1)
            {
                return false;
            }

            try
            {
                wfile.Write(data, 0, ImpedimentIOProcessor.ALA_APP_IMPLOG_TYPE_SIZE);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stamps the file with the running application's version, which CheckDataFileVersion later
        /// compares against on import.
        /// </summary>
        private bool WriteDataFileVersion(BinaryWriter wfile)
        {
            var data = new byte[ImpedimentIOProcessor.VERSION_BLOCK_SIZE];

            var appparam = AppParameterManager.GetInstance();
            var result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(appparam.Interface.Parameter.SystemConfig.Version, data, 0);
            if (result == -1)
            {
                return false;
            }

            try
            {
                wfile.Write(data, 0, ImpedimentIOProcessor.VERSION_BLOCK_SIZE);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the manager's current ID counter, which GetCurrentIdCounter restores into
        /// IdCounter on import.
        /// </summary>
        private bool WriteDataCurrentIdCounter(BinaryWriter wfile, ulong idCounter)
        {
            var data = new byte[ImpedimentIOProcessor.CURRENT_ID_COUNTER_SIZE];

            var result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(idCounter, data, 0);
            if (result == -1)
            {
                return false;
            }

            try
            {
                wfile.Write(data, 0, ImpedimentIOProcessor.CURRENT_ID_COUNTER_SIZE);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the 8-byte record count, then one 24-byte block per record in index order. For
        /// example, 2 records add 8 + 48 = 56 bytes after the ID counter.
        /// </summary>
        private bool WriteLogInfo(BinaryWriter wfile, ImpedimentManager logs)
        {
            ulong logsize = (ulong)logs.GetRecordCount();

            byte[] data = new byte[8];
            var result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(logsize, data, 0);
            if (result == -1)
            {
                return false;
            }

            try
            {
                wfile.Write(data, 0, 8);
            }
            catch
            {
                return false;
            }

            // One buffer is reused for every record. Each pass writes all 24 bytes, so nothing
            // from the previous record survives.
            var buffer = new byte[ImpedimentIOProcessor.LOG_INFOMATION_SIZE];

            for (ulong index = 0; index < logsize; ++index)
            {
                var record = logs.GetRecord((int)(index));
                if (record != null)
                {
                    // Each converter call's return value becomes the offset for the next field, so
                    // the fields land at 0, 8, 16, 18, 20 and 22.
                    int offset = 0;

                    offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(record.Id, buffer, offset);
                    if (offset == -1)
                    {
                        return false;
                    }

                    offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(record.Date, buffer, offset);
                    if (offset == -1)
                    {
                        return false;
                    }

                    offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record.Impediment, buffer, offset);
                    if (offset == -1)
                    {
                        return false;
                    }

                    offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record.Speaker, buffer, offset);
                    if (offset == -1)
                    {
                        return false;
                    }

                    offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record.Stack, buffer, offset);
                    if (offset == -1)
                    {
                        return false;
                    }

                    offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(record.Mode, buffer, offset);
                    if (offset == -1)
                    {
                        return false;
                    }

                    try
                    {
                        wfile.Write(buffer, 0, ImpedimentIOProcessor.LOG_INFOMATION_SIZE);
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    // A missing record stops the write, because the count already written would no
                    // longer match the records that follow.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false for an empty path or a null manager. With no records it returns true
        /// without creating or touching any file.
        /// </summary>
        public bool Export(string filePathName, ImpedimentManager logs)
        {
            if (filePathName.Length == 0 || logs == null)
            {
                return false;
            }

            if (logs.GetRecordCount() <= 0)
            {
                return true;
            }

            try
            {
                // File.Create replaces any existing file at this path. A return of false after
                // this point leaves the bytes written so far in the new file.
                using (Stream file = File.Create(filePathName))
                {
                    using (BinaryWriter wfile = new BinaryWriter(file))
                    {
                        // This write order mirrors Import's read order: identify code, type code,
                        // version, ID counter, then the records.
                        if (!this.WriteDataFileIdCode(wfile))
                        {
                            return false;
                        }

                        if (!this.WriteDataFileTypeCode(wfile))
                        {
                            return false;
                        }

                        if (!this.WriteDataFileVersion(wfile))
                        {
                            return false;
                        }

                        if (!this.WriteDataCurrentIdCounter(wfile, logs.IdCounter))
                        {
                            return false;
                        }

                        if (!this.WriteLogInfo(wfile, logs))
                        {
                            return false;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
