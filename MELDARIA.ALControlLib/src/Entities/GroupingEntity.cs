/*
 * Exposes a speaker's seven grouping flags, which live in a byte array in the speaker's sync
 * configuration. Each property maps to a fixed slot from 0 to 6 and guards that slot with its own
 * lock. Except for Delay, a setter writes the slot through SetGrouping, which stores the byte and
 * then sends a request through the main control processor interface. After releasing the lock, it
 * raises change notices for itself and for the speaker's SecurityFilterEntities and marks the
 * project as edited for preset. Delay instead hands nonzero values to the stack, and it only
 * re-raises its notice when given zero.
 */
namespace MELDARIA.ALControlLib.Entities {
    using System;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Xml.Serialization;
    using MELDARIA.ALControlLib.MainControlProcessorSection;
    using MELDARIA.ALControlLib.ProjectParameterSection;

    [Serializable]
    public sealed class GroupingEntity : ControlEntityBase {
        /// <summary>
        /// Falls back to an empty string when no stack information is found, so bindings never see
        /// null.
        /// </summary>
        public string StackName {
            get {
                var stack = GetStackInformation();
                return stack == null ? string.Empty : stack._name;
            }
        }

        /// <summary>
        /// Like StackName, yields an empty string rather than null when speaker information is
        /// missing.
        /// </summary>
        public string SpeakerName {
            get {
                var spk = GetSpkInformation();
                return spk == null ? string.Empty : spk._name;
            }
        }

        /// <summary>
        /// Slot 0 of the sync array. Reads and writes hold only the mute lock, so work on other
        /// slots is not blocked.
        /// </summary>
        public int Mute {
            get {
                bool lockTaken = false;
                try {
                    // The ref overload sets lockTaken only once the lock is really held, so the
                    // finally block releases it only if it was taken.
                    Monitor.Enter(_syncMute, ref lockTaken);
                    return GetGrouping(0);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncMute);
                }
            }
            set {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncMute, ref lockTaken);
                    SetGrouping(0, value);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncMute);
                }
                // Notices are raised after the lock is released, so handlers that read Mute back
                // do not run while this lock is held.
                BeginRaisePropertyChanged(() => Mute);
                // The speaker's SecurityFilterEntities listeners are notified as well, so any
                // change to a grouping slot also refreshes them.
                Speaker.BeginRaisePropertyChanged(() => Speaker.SecurityFilterEntities);
                // Any grouping change flags the project as edited for preset.
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Slot 1, guarded by its own lock and following the same write, notify and mark-edited
        /// order as Mute.
        /// </summary>
        public int Gain {
            get {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncGain, ref lockTaken);
                    return GetGrouping(1);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncGain);
                }
            }
            set {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncGain, ref lockTaken);
                    SetGrouping(1, value);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncGain);
                }

                BeginRaisePropertyChanged(() => Gain);
                Speaker.BeginRaisePropertyChanged(() => Speaker.SecurityFilterEntities);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Slot 2, using the same lock, write and notify pattern as Mute.
        /// </summary>
        public int LpfHpf {
            get {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncLpfHpf, ref lockTaken);
                    return GetGrouping(2);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncLpfHpf);
                }
            }
            set {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncLpfHpf, ref lockTaken);
                    SetGrouping(2, value);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncLpfHpf);
                }
                BeginRaisePropertyChanged(() => LpfHpf);
                Speaker.BeginRaisePropertyChanged(() => Speaker.SecurityFilterEntities);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Slot 3, using the same pattern.
        /// </summary>
        public int EQ {
            get {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncEQ, ref lockTaken);
                    return GetGrouping(3);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncEQ);
                }
            }
            set {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncEQ, ref lockTaken);
                    SetGrouping(3, value);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncEQ);
                }
                BeginRaisePropertyChanged(() => EQ);
                Speaker.BeginRaisePropertyChanged(() => Speaker.SecurityFilterEntities);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Slot 4, using the same pattern.
        /// </summary>
        public int Comp {
            get {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncComp, ref lockTaken);
                    return GetGrouping(4);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncComp);
                }
            }
            set {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncComp, ref lockTaken);
                    SetGrouping(4, value);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncComp);
                }
                BeginRaisePropertyChanged(() => Comp);
                Speaker.BeginRaisePropertyChanged(() => Speaker.SecurityFilterEntities);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        
        /// <summary>
        /// Slot 5, using the same pattern.
        /// </summary>
        public int BandComp {
            get {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncBandComp, ref lockTaken);
                    return GetGrouping(5);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncBandComp);
                }
            }
            set {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncBandComp, ref lockTaken);
                    SetGrouping(5, value);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncBandComp);
                }
                BeginRaisePropertyChanged(() => BandComp);
                Speaker.BeginRaisePropertyChanged(() => Speaker.SecurityFilterEntities);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Slot 6. Reading goes through GetGrouping like the other slots, but writing takes a
        /// different path.
        /// </summary>
        public int Delay {
            get {
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncDelay, ref lockTaken);
                    return GetGrouping(6);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncDelay);
                }
            }
            set {
                // A zero value writes nothing and does not set the edit flag. It only re-raises
                // the notice, so bound views re-read the current slot value. For example, setting
                // 0 while the slot holds 1 still shows 1.
                if (value == 0) {
                    BeginRaisePropertyChanged(() => Delay);
                    return;
                }
                bool lockTaken = false;
                try {
                    Monitor.Enter(_syncDelay, ref lockTaken);
                    // Nonzero values are handed to the stack rather than stored in this entity's
                    // slot through SetGrouping.
                    Stack.SetDelayGrouping(value);
                }
                finally {
                    if (lockTaken) Monitor.Exit(_syncDelay);
                }
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// The values run from 2 to 8 in the same order as property slots 0 to 6, so Mute is 2
        /// where its slot is 0, and Delay is 8 where its slot is 6.
        /// </summary>
        public enum GroupingType {
            Mute = 2,
            Gain = 3,
            LpfHpf = 4,
            EQ = 5,
            Comp = 6,
            BandComp = 7,
            Delay = 8
        }

        public class Constant {
            /// <summary>
            /// Matches the 0 that GetGrouping returns when the slot is out of range or no sync
            /// information exists.
            /// </summary>
            public const int GROUPING_DEFAULT = 0;
        }

        /// <summary>
        /// There is one lock per slot, so concurrent access to different slots does not contend.
        /// </summary>
        readonly object _syncMute = new object();
        readonly object _syncGain = new object();
        readonly object _syncLpfHpf = new object();
        readonly object _syncEQ = new object();
        readonly object _syncComp = new object();
        readonly object _syncBandComp = new object();
        readonly object _syncDelay = new object();

        /// <summary>
        /// The speaker-only constructor passes a null stack to the base class, together with the
        /// grouping control type and 0.
        /// </summary>
        public GroupingEntity(SpeakerEntity speaker)
            : base(null, speaker, ControlType.Grouping, 0) {
        }

        internal GroupingEntity(StackEntity stack, SpeakerEntity speaker)
            : base(stack, speaker, ControlType.Grouping, 0) {
        }

        /// <summary>
        /// Returns null when speaker information is missing. Both GetGrouping and SetGrouping then
        /// treat the call as a no-op.
        /// </summary>
        private SpkSyncConfigure GetSyncInformation() {
            var spkInfo = GetSpkInformation();
            if (spkInfo == null) return null;
            return spkInfo.SpkConfigure.SpkGroupSyncConfigure;
        }

        /// <summary>
        /// Index 0x07, which is 7, and above is rejected, so only slots 0 to 6 are read. Missing
        /// sync information also reads as 0.
        /// </summary>
        private int GetGrouping(int index) {
            if (index >= 0x07) return 0;
            var sync = GetSyncInformation();
            if (sync == null) return 0;
            return sync._sync[index];
        }

        /// <summary>
        /// The stored value is cast to byte. In the default unchecked context, 257 is stored as 1,
        /// while the request below still carries 257.
        /// </summary>
        internal void SetGrouping(int index, int value) {
            if (index >= 0x07) return;
            var sync = GetSyncInformation();
            if (sync == null) return;
            sync._sync[index] = (byte)value;
            // The device request is sent only after the local array has been updated, using the
            // same slot index and value.
            MainControlProcessor.GetInstance().Interface.RequestBySpeaker(Speaker, index, value);
        }
    }
}
