/*
 * Keeps the synchronization state of a speaker unit in slots of one shape: three named ones
 * (current, static, system) and 32 preset slots. Each slot carries a check flag, a mismatch flag,
 * a status code, a direction and a timestamp, and SetDefault zeroes all of them. The manager's
 * aggregate properties scan all 35 slots on every read and cache nothing. The slot objects are
 * created once in the constructor and only reset afterwards, so references taken to them stay
 * valid.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// One sync slot; SetDefault returns every field to false or zero.
    /// </summary>
    public sealed class SpeakerSyncStatus
    {
        public bool IsChecked
        {
            get;
            set;
        }

        public bool IsMismatch
        {
            get;
            set;
        }

        public ushort SyncStatus
        {
            get;
            set;
        }

        public byte SyncDirection
        {
            get;
            set;
        }

        public ulong UpdateTimeStamp
        {
            get;
            set;
        }

        //--------------------------------------------------------------------------------
        public SpeakerSyncStatus()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            IsChecked = false;
            IsMismatch = false;
            SyncStatus = 0;
            SyncDirection = 0;
            UpdateTimeStamp = 0;
        }
    }

    public sealed class SpeakerSyncStatusManager
    {
        public bool IsChecked
        {
            get;
            set;
        }

        public byte SyncDirection
        {
            get;
            set;
        }


        /// <summary>
        /// Plain counters with no logic here; nothing in this class compares or updates them.
        /// </summary>
        public uint ProgressCurrent
        {
            get;
            set;
        }

        public uint ProgressTotal
        {
            get;
            set;
        }

        public byte CurrentPresetNo
        {
            get;
            set;
        }


        public SpeakerSyncStatus CurrentStatus
        {
            get;
            private set;
        }

        public SpeakerSyncStatus StaticStatus
        {
            get;
            private set;
        }

        public SpeakerSyncStatus SystemStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// The read-only wrapper fixes the count at 32, but each slot stays mutable through its own
        /// properties.
        /// </summary>
        public ReadOnlyCollection<SpeakerSyncStatus> PresetStatus
        {
            get;
            private set;
        }


        /// <summary>
        /// True when any of the 35 slots has its mismatch flag set, checking the named slots before
        /// the presets.
        /// </summary>
        public bool IsMismatch
        {
            get
            {
                if (CurrentStatus.IsMismatch)
                    return true;

                if (StaticStatus.IsMismatch)
                    return true;

                if (SystemStatus.IsMismatch)
                    return true;

                if (PresetStatus.Any(status => status.IsMismatch))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Only a status value of exactly 1 counts here; a slot holding 2 or 0 does not make this
        /// true.
        /// </summary>
        public bool IsSyncNow
        {
            get
            {
                if (CurrentStatus.SyncStatus == 1)
                    return true;

                if (StaticStatus.SyncStatus == 1)
                    return true;

                if (SystemStatus.SyncStatus == 1)
                    return true;

                if (PresetStatus.Any(status => status.SyncStatus == 1))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// The exact negation of IsMismatch: it ignores SyncStatus and IsChecked, so a freshly
        /// built manager reads as complete, and it can be true while IsSyncNow is also true.
        /// </summary>
        public bool IsSyncComplete
        {
            get
            {
                if (CurrentStatus.IsMismatch)
                    return false;

                if (StaticStatus.IsMismatch)
                    return false;

                if (SystemStatus.IsMismatch)
                    return false;

                if (PresetStatus.Any(status => status.IsMismatch))
                    return false;

                return true;
            }
        }

        //--------------------------------------------------------------------------------
        public SpeakerSyncStatusManager()
        {
            // The slots must exist before SetDefault runs, because SetDefault calls SetDefault on
            // each one.
            CurrentStatus = new SpeakerSyncStatus();
            StaticStatus = new SpeakerSyncStatus();
            SystemStatus = new SpeakerSyncStatus();

            var entities = new List<SpeakerSyncStatus>();
            for (int i = 0; i < 32; i++)
            {
                entities.Add(new SpeakerSyncStatus());
            }

            PresetStatus = new ReadOnlyCollection<SpeakerSyncStatus>(entities);
            
            SetDefault();
        }

        /// <summary>
        /// Private and called only from the constructor; no member shown here resets a manager
        /// after construction.
        /// </summary>
        private void SetDefault()
        {
            IsChecked = false;
            SyncDirection = 0;
            ProgressCurrent = 0;
            ProgressTotal = 0;
            CurrentPresetNo = 0;
            
            CurrentStatus.SetDefault();
            StaticStatus.SetDefault();
            SystemStatus.SetDefault();

            foreach( var status in PresetStatus )
            {
                status.SetDefault();
            }
        }
    }
}
