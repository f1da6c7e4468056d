using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace MELDARIA.CommonLib.Diagnostics.Tracing.Listeners
{
    /// <summary>
    /// Writes the trace into one file a day. <see cref="BaseFilePath"/> "C:\Logs\Exception.log"
    /// gives "C:\Logs\Exception_20240131.log"; the extension follows the rules in
    /// <see cref="LogTrace"/> (none: + .log; .log/.tmp/.bak/.svclog/.txt: kept; other: + .txt).
    /// BaseFilePath comes from initializeData; BaseFilePath and Encoding may also be set as
    /// attributes in the configuration.
    /// </summary>
    public class EachDayFileTraceListener : TraceListener
    {
        private static readonly string[]
            _keptExtensions = { ".log", ".tmp", ".bak", ".svclog", ".txt" };

        private readonly object
            _syncRoot = new object();

        private string
            _baseFilePath;

        private Encoding
            _encoding = Encoding.UTF8;

        private bool
            _isAttributesApplied;

        private StreamWriter
            _writer;

        private string
            _currentFilePath;

        public EachDayFileTraceListener()
        {
        }

        public EachDayFileTraceListener(string baseFilePath)
        {
            _baseFilePath = baseFilePath;
        }

        public string BaseFilePath
        {
            get
            {
                ApplyAttributes();
                return _baseFilePath;
            }
            set
            {
                lock (_syncRoot)
                {
                    // The configuration attributes are read first, so they never overwrite a
                    // value set here.
                    ApplyAttributes();
                    _baseFilePath = value;
                    CloseWriter();
                }
            }
        }

        public Encoding Encoding
        {
            get
            {
                ApplyAttributes();
                return _encoding;
            }
            set
            {
                lock (_syncRoot)
                {
                    ApplyAttributes();
                    _encoding = value ?? Encoding.UTF8;
                    CloseWriter();
                }
            }
        }

        /// <summary>
        /// The file path for the given day.
        /// </summary>
        private string GetFilePath(DateTime date)
        {
            var basePath = BaseFilePath;
            if (string.IsNullOrWhiteSpace(basePath)) return null;

            var extension = Path.GetExtension(basePath);
            var stem = basePath;
            if (string.IsNullOrEmpty(extension))
            {
                extension = ".log";
            }
            else if (_keptExtensions.Contains(extension.ToLowerInvariant()))
            {
                stem = basePath.Substring(0, basePath.Length - extension.Length);
            }
            else
            {
                extension = ".txt";
            }

            return string.Format("{0}_{1:yyyyMMdd}{2}", stem, date, extension);
        }

        public override void Write(string message)
        {
            lock (_syncRoot)
            {
                var writer = GetWriter();
                if (writer == null) return;

                writer.Write(message);
            }
        }

        public override void WriteLine(string message)
        {
            lock (_syncRoot)
            {
                var writer = GetWriter();
                if (writer == null) return;

                writer.WriteLine(message);
            }
        }

        public override void Flush()
        {
            lock (_syncRoot)
            {
                if (_writer != null) _writer.Flush();
            }
        }

        public override void Close()
        {
            lock (_syncRoot)
            {
                CloseWriter();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        protected override string[] GetSupportedAttributes()
        {
            return TraceUtility.GetCurrentAttributes(this);
        }

        /// <summary>
        /// The configuration fills <see cref="TraceListener.Attributes"/> after construction, so
        /// they are applied on first use.
        /// </summary>
        private void ApplyAttributes()
        {
            lock (_syncRoot)
            {
                if (_isAttributesApplied) return;
                _isAttributesApplied = true;

                TraceUtility.ApplyAttributeValue(this, Attributes, "BaseFilePath");
                TraceUtility.ApplyAttributeValue(this, Attributes, "Encoding");
            }
        }

        /// <summary>
        /// Opens today's file for appending, closing the previous day's file when the date has
        /// changed. Null when no base path is set.
        /// </summary>
        private StreamWriter GetWriter()
        {
            var filePath = GetFilePath(DateTime.Now);
            if (filePath == null) return null;

            if (_writer == null || _currentFilePath != filePath)
            {
                CloseWriter();

                var directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
                if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);

                _writer = new StreamWriter(filePath, true, Encoding);
                _currentFilePath = filePath;
            }

            return _writer;
        }

        private void CloseWriter()
        {
            if (_writer == null) return;

            _writer.Close();
            _writer = null;
            _currentFilePath = null;
        }
    }
}
