using System.Net;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// SpeakerStackLinkStructInfo単体内情報保持クラス。
    /// </summary>
    public sealed class SpeakerStackLinkStructInfo
    {
        /// <summary>
        /// StackLink個数。
        /// </summary>
        public byte StacklinkCount { get; set; }

        /// <summary>
        /// StackLinkのIndex。
        /// </summary>
        public byte StacklinkIndex { get; set; }

        /// <summary>
        /// Stack個数。
        /// </summary>
        public byte StackCount { get; set; }

        /// <summary>
        /// StackのIndex。
        /// </summary>
        public byte StackIndex { get; set; }

        /// <summary>
        /// Speaker個数。
        /// </summary>
        public byte SpeakerCount { get; set; }

        /// <summary>
        /// SpeakerのIndex。
        /// </summary>
        public byte SpeakerIndex { get; set; }

        /// <summary>
        /// Master Speaker IP.
        /// </summary>
        public IPAddress MasterSpeakerIP { get; set; }

        /// <summary>
        /// Main Speaker IP.
        /// </summary>
        public IPAddress MainSpeakerIP { get; set; }

        /// <summary>
        /// Master Stack名。
        /// </summary>
        public string MasterStackName { get; set; }

        /// <summary>
        /// Master Speaker名。
        /// </summary>
        public string MasterSpeakerName { get; set; }

        /// <summary>
        /// Stack名。
        /// </summary>
        public string StackName { get; set; }

        /// <summary>
        /// Main Speaker名。
        /// </summary>
        public string MainSpeakerName { get; set; }

        /// <summary>
        /// Speaker名。
        /// </summary>
        public string SpeakerName { get; set; }

        /// <summary>
        /// Master Full set名。
        /// </summary>
        public string MasterFullName
        {
            get
            {
                // Joins the master stack and speaker names with an underscore; when both parts are
                // null or empty the underscore alone gives length 1.
                var value = this.MasterStackName + '_' + MasterSpeakerName;
                // Requires at least four characters, so a single-character name on each side, for
                // example "A_B" with length 3, also yields an empty string.
                if (value.Length > 3)
                {
                    return value;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Full name property.
        /// </summary>
        public string FullName
        {
            get
            {
                // Same joining rule as MasterFullName, using the stack's own names instead of the
                // master's.
                var value = this.StackName + '_' + SpeakerName;
                // A result of three characters or fewer, such as "_" or "A_B", is reported as an
                // empty full name.
                if (value.Length > 3)
                {
                    return value;
                }

                return string.Empty;
            }
        }
    }
}
