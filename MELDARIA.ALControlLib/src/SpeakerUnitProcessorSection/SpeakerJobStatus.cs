/*
 * Tracks the job progress of one speaker: the IP-change state, the unit-check state and whether
 * the unit check has finished. All three start at Idle or false.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    public sealed class SpeakerJobStatus
    {
        public SpeakerStatusConstant.IPChangingStatusENUM IpChangeStatus
        {
            get;
            set;
        }

        public SpeakerStatusConstant.UnitCheckStatusENUM UnitCheckStatus
        {
            get;
            set;
        }

        public bool IsUnitCheckCompleted
        {
            get;
            set;
        }

        //--------------------------------------------------------------------------------
        public SpeakerJobStatus()
        {
            SetDefault();
        }

        //--------------------------------------------------------------------------------
        private void SetDefault()
        {
            IpChangeStatus = SpeakerStatusConstant.IPChangingStatusENUM.Idle;
            UnitCheckStatus = SpeakerStatusConstant.UnitCheckStatusENUM.Idle;

            IsUnitCheckCompleted = false;
        }
    }
}
