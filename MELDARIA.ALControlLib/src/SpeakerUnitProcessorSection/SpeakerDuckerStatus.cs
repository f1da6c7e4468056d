/*
 * Tracks a ducker reduction value for each of six speaker channels plus a ducking priority. The
 * constructor sizes the array and zeroes all values and the priority. Channels are numbered 1 to
 * 6, and GetIndex maps them to array positions 0 to 5.
 */
using System.Linq;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    public sealed class SpeakerDuckerStatus
    {
        internal static class Constant
        {
            public const int PRIORITY_DEFAULT = 0;

            public const int INVALID_INDEX = -1;
            public const byte CH_MIN = 1;
            public const byte CH_MAX = 6;
        }

        #region Structure
        public struct DuckerStatusTAG
        {
            public SpeakerStatusConstant.StatusArithmeticFloatTAG _reduction;
        }
        #endregion

        #region Access Method
        public DuckerStatusTAG[] Status { get; private set; }
        public byte DuckerPriority { get; set; }
        /// <summary>
        /// True when any channel's arithmetic reduction is below zero; _rawValue is not checked.
        /// For example, one channel at -3.0 with the rest at 0 gives true, and a fresh instance
        /// gives false.
        /// </summary>
        public bool IsDucker {
            get
            {
                return this.Status.Any(
                    status => status._reduction._arithmetricValue < 0
                );
            }
        } 
        #endregion

        public SpeakerDuckerStatus()
        {
            this.Status = new DuckerStatusTAG[Constant.CH_MAX];
            SetDefault();
        }

        /// <summary>
        /// For example, ch 1 gives 0 and ch 6 gives 5. A channel of 0 or anything above 6 returns
        /// INVALID_INDEX.
        /// </summary>
        public int GetIndex(byte ch)
        {
            if (ch < Constant.CH_MIN || ch > Constant.CH_MAX)
            {
                return Constant.INVALID_INDEX;
            }
            return ch - 1;
        }

        private void SetDefault()
        {
            for (int index = 0; index < Constant.CH_MAX; ++index)
            {
                this.Status[index]._reduction._arithmetricValue = 0.0f;
                this.Status[index]._reduction._rawValue = 0.0f;
            }

            this.DuckerPriority = Constant.PRIORITY_DEFAULT;
        }
    }
}
