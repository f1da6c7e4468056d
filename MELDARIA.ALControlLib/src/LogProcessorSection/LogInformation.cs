/*
 * Holds one log record as public numeric fields and formats it as a comma-separated row whose
 * columns follow HeaderString.
 */
namespace MELDARIA.ALControlLib.LogProcessorSection
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using MELDARIA.ALControlLib.Common;

    public sealed class LogInformation
    {
        /// <summary>
        /// Column order of the rows that ToString writes; the "option3" column holds _loption, and
        /// only the ID heading is quoted.
        /// </summary>
        public const string HeaderString = "\"ID\",Date,Stack,Speaker,User,Operation,option1,option2,option3";

        public ulong _id;
        /// <summary>
        /// Encoded timestamp, which ToString turns into a DateTime through
        /// UtilityProcessor.ConvertUlong2DateTime.
        /// </summary>
        public ulong _date;
        public ushort _user;
        public ushort _operation;
        public ushort _stack;
        public ushort _speaker;
        public ushort _option1;
        public ushort _option2;
        public uint _loption;

        public LogInformation()
        {
            this._id = 0;
            this._date = 0;
            this._user = 0;
            this._operation = 0;
            this._stack = 0;
            this._speaker = 0;
            this._option1 = 0;
            this._option2 = 0;
            this._loption = 0;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public override string ToString()
        {
            var dt = UtilityProcessor.ConvertUlong2DateTime(this._date);
            var builder = new StringBuilder();
            // Date and time share one field joined by a space, using the current culture's short
            // date and long time formats; the numbers are appended without quoting.
            builder.Append(this._id).Append(',').Append(dt.ToShortDateString()).Append(' ')
                .Append(dt.ToLongTimeString()).Append(',').Append(this._stack).Append(',').Append(this._speaker)
                .Append(',').Append(this._user).Append(',').Append(this._operation).Append(',')
                .Append(this._option1).Append(',').Append(this._option2).Append(',').Append(this._loption);
            return builder.ToString();
        }
    }
}
