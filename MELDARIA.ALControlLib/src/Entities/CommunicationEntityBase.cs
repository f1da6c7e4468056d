/*
 * Reports, for one unit ID and one content category, how that unit's data compares with the PC
 * side, as a bindable, serializable entity. Nothing is cached: each read goes through
 * GetSpeakerUnitInformation, which looks the device up by ID on the MainControlProcessor
 * singleton. GetSpeakerSyncStatusManager then takes that device's sync status, and Status,
 * Direction and UnitDateTime read from it, while LocalDateTime reads project-parameter timestamps
 * instead. The content type and index given to the constructor decide which status slot or
 * timestamp each property reads. A unit that FindDevice does not return gives fallback values:
 * Unmatch, None or null.
 */
using System;
using MELDARIA.ALControlLib.Common;
using MELDARIA.WpfLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ユニット疎通確認エンティティです。
    /// </summary>
    [Serializable]
    public abstract class CommunicationEntityBase : NotificationEntityBase
    {
        /// <summary>
        /// ユニットＩＤを取得、設定します。
        /// </summary>
        public ushort ID
        {
            // ID is the key handed to FindDevice on every status, direction and date read, so
            // changing it points all of them at another unit.
            get;
            set;
        }

        /// <summary>
        /// 比較結果の状態を取得します。
        /// </summary>
        public StatusKind Status
        {
            get
            {
                // Without a sync status manager the unit is reported as Unmatch rather than as an
                // error.
                SpeakerSyncStatusManager smgr = GetSpeakerSyncStatusManager();
                if (smgr == null) { return StatusKind.Unmatch; }

                // _contentType is a raw byte cast to ContentType; a byte outside 0 to 4 matches no
                // case and falls through to the final Unmatch.
                switch ((ContentType)_contentType)
                {
                case ContentType.Speaker:
                    {
                        // For Speaker content the manager's own flags are tested in priority
                        // order: an active sync wins over a completed one, and only a checked
                        // result can give Match.
                        if (smgr.IsSyncNow) { return StatusKind.Updating; }
                        if (smgr.IsSyncComplete) { return StatusKind.Completed; }

                        if (smgr.IsChecked) { return (smgr.IsMismatch ? StatusKind.Unmatch : StatusKind.Match); }
                        return StatusKind.Unmatch;
                    }
                case ContentType.CurrentParameter:
                    {
                        SpeakerSyncStatus status = smgr.CurrentStatus;
                        // SyncStatus 1 maps to Updating and 2 to Completed; any other value falls
                        // through to the checked and mismatch test.
                        if (status.SyncStatus == 1) { return StatusKind.Updating; }
                        if (status.SyncStatus == 2) { return StatusKind.Completed; }

                        // An unchecked slot is Unmatch, so Match appears only after a check found
                        // no mismatch.
                        if (status.IsChecked) { return (status.IsMismatch ? StatusKind.Unmatch : StatusKind.Match); }
                        return StatusKind.Unmatch;
                    }
                case ContentType.StaticParameter:
                    {
                        SpeakerSyncStatus status = smgr.StaticStatus;
                        if (status.SyncStatus == 1) { return StatusKind.Updating; }
                        if (status.SyncStatus == 2) { return StatusKind.Completed; }

                        if (status.IsChecked) { return (status.IsMismatch ? StatusKind.Unmatch : StatusKind.Match); }
                        return StatusKind.Unmatch;
                    }
                case ContentType.PresetParameter:
                    {
                        // The index is bounded to the 32 preset slots before PresetStatus is
                        // indexed. _index is a byte, so only the upper test can apply; for
                        // example, index 32 gives Unmatch.
                        if (_index < 0 || _index >= 32) { return StatusKind.Unmatch; }
                        SpeakerSyncStatus status = smgr.PresetStatus[_index];
                        if (status.SyncStatus == 1) { return StatusKind.Updating; }
                        if (status.SyncStatus == 2) { return StatusKind.Completed; }

                        if (status.IsChecked) { return (status.IsMismatch ? StatusKind.Unmatch : StatusKind.Match); }
                        return StatusKind.Unmatch;
                    }
                case ContentType.SystemParameter:
                    {
                        SpeakerSyncStatus status = smgr.SystemStatus;
                        if (status.SyncStatus == 1) { return StatusKind.Updating; }
                        if (status.SyncStatus == 2) { return StatusKind.Completed; }

                        if (status.IsChecked) { return (status.IsMismatch ? StatusKind.Unmatch : StatusKind.Match); }
                        return StatusKind.Unmatch;
                    }
                }

                // Reached only for content type values that no case lists.
                return StatusKind.Unmatch;

            }
        }

        /// <summary>
        /// 同期の方向
        /// </summary>
        public virtual DirectionKind Direction
        {
            get
            {
                // The manager stores direction as a number: 0 is None, 1 is PcToUnit and 2 is
                // UnitToPc. Any other stored number reads as None.
                SpeakerSyncStatusManager smgr = GetSpeakerSyncStatusManager();
                if (smgr == null) { return DirectionKind.None; }
                switch (smgr.SyncDirection)
                {
                case 0: return DirectionKind.None;
                case 1: return DirectionKind.PcToUnit;
                case 2: return DirectionKind.UnitToPc;
                }
                return DirectionKind.None;
            }

            set
            {
                SpeakerSyncStatusManager smgr = GetSpeakerSyncStatusManager();
                // With no manager the assignment is dropped and no change notification is raised.
                if (smgr == null) { return; }
                switch (value)
                {
                case DirectionKind.None: smgr.SyncDirection = 0; break;
                case DirectionKind.PcToUnit: smgr.SyncDirection = 1; break;
                case DirectionKind.UnitToPc: smgr.SyncDirection = 2; break;
                // An enum value outside the three names, such as (DirectionKind)5, is stored as 0
                // and then reads back as None.
                default: smgr.SyncDirection = 0; break;
                }
                // The notification is raised even when the stored number does not change.
                RaisePropertyChanged(() => Direction);
            }
        }

        /// <summary>
        /// PC 日時を取得します。
        /// </summary>
        public DateTime? LocalDateTime
        {
            get
            {
                // The PC-side timestamp comes from project parameters, not from the unit. System
                // and static parameters each have one timestamp, and presets have one per index.
                ulong networkTimeStamp = 0;
                switch ((ContentType)_contentType)
                {
                case ContentType.SystemParameter:
                    {
                        networkTimeStamp = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SystemParameterManager.TimeStamp;
                        break;
                    }
                case ContentType.StaticParameter:
                    {
                        networkTimeStamp = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.StaticParameterManager._timeStamp;
                        break;
                    }
                case ContentType.PresetParameter:
                    {
                        var spkInfo = GetSpkInformation();
                        // A missing SPK entry leaves the timestamp at 0, which becomes
                        // DateTime.MinValue below.
                        if (spkInfo == null) { networkTimeStamp = 0; }
                        else { networkTimeStamp = spkInfo.PresetManager._spkTimeStamp[_index]; }
                        break;
                    }
                default:
                    // Speaker and CurrentParameter content have no PC date, so null is returned.
                    return null;
                }

                // Casting to long makes ulong.MaxValue match -1 and read as DateTime.MaxValue, and
                // 0 reads as DateTime.MinValue. Every other value goes through
                // ConvertUlong2DateTime.
                switch ((long)networkTimeStamp)
                {
                case -1: return DateTime.MaxValue;
                case 0: return DateTime.MinValue;
                }

                return UtilityProcessor.ConvertUlong2DateTime(networkTimeStamp);
            }
        }

        /// <summary>
        /// ユニット日時を取得します。
        /// </summary>
        public DateTime? UnitDateTime
        {
            get
            {
                ulong unitTimeStamp = 0;
                // A unit that cannot be found has no unit date, so null is returned.
                SpeakerSyncStatusManager smgr = GetSpeakerSyncStatusManager();
                if (smgr == null) { return null; }
                switch ((ContentType)_contentType)
                {
                case ContentType.SystemParameter:
                    {
                        unitTimeStamp = smgr.SystemStatus.UpdateTimeStamp;
                        break;
                    }
                case ContentType.StaticParameter:
                    {
                        unitTimeStamp = smgr.StaticStatus.UpdateTimeStamp;
                        break;
                    }
                case ContentType.PresetParameter:
                    {
                        unitTimeStamp = smgr.PresetStatus[_index].UpdateTimeStamp;
                        break;
                    }
                default:
                    // Speaker and CurrentParameter content have no unit date, so null is returned.
                    return null;
                }

                // Uses the same sentinel mapping as LocalDateTime, plus the value 1, which gives
                // null just as a missing unit does.
                switch ((long)unitTimeStamp)
                {
                case -1: return DateTime.MaxValue;
                case 0: return DateTime.MinValue;
                case 1: return null;
                }

                return UtilityProcessor.ConvertUlong2DateTime(unitTimeStamp);
            }
        }

        /// <summary>
        /// 同期内容に設定されているパラメータ内容を取得、設定します。
        /// </summary>
        private byte _contentType;
        /// <summary>
        /// The preset slot number. It is read only for PresetParameter content, and Status accepts
        /// only 0 to 31.
        /// </summary>
        private byte _index;

        /// <summary>
        /// ユニット疎通確認エンティティの種別です。
        /// </summary>
        public enum ContentType : byte
        {
            /// <summary>
            /// These values are stored as a byte in _contentType, so their numbers 0 to 4 are what
            /// the switches actually compare.
            /// </summary>
            Speaker = 0,
            CurrentParameter,
            StaticParameter,
            PresetParameter,
            SystemParameter
        }

        /// <summary>
        /// 比較結果の状態です。
        /// </summary>
        public enum StatusKind
        {
            /// <summary>
            /// Unmatch is 0, so it is also default(StatusKind), and it is the fallback Status uses
            /// in every unresolved case.
            /// </summary>
            Unmatch = 0,
            Match,
            Updating,
            Completed
        }

        /// <summary>
        /// 同期の方向です。
        /// </summary>
        public enum DirectionKind
        {
            /// <summary>
            /// These numbers equal the codes Direction stores in the manager, but Direction maps
            /// them case by case rather than casting.
            /// </summary>
            None = 0,
            PcToUnit,
            UnitToPc
        }

        /// <summary>
        /// クラスのコンストラクタです。
        /// </summary>
        public CommunicationEntityBase(ushort id, byte content_type, byte index)
            : base()
        {
            // content_type is not validated. A value outside ContentType makes Status return
            // Unmatch and both date properties return null.
            ID = id;
            _contentType = content_type;
            _index = index;
        }

        /// <summary>
        /// 持っているユニット ID から SPK 情報を取得します。
        /// </summary>
        /// <returns>SPK情報です。</returns>
        public ProjectParameterSection.SpkInformation GetSpkInformation()
        {
            // Two lookups in a row: the device by ID, then the SPK entry by that device's
            // UnitIdInfo.UnitId. If the device is not found, the result is null.
            SpeakerUnitInformation speakerInformation = GetSpeakerUnitInformation();
            if (speakerInformation == null) { return null; }
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind(speakerInformation.UnitIdInfo.UnitId);
        }

        /// <summary>
        /// SpeakerUnitProcessorSection 関連の SpeakerUnitInformation を取得します。
        /// </summary>
        public SpeakerUnitInformation GetSpeakerUnitInformation()
        {
            // The device is looked up afresh on every call, so the entity follows units as the
            // processor adds or removes them.
            return MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(ID);
        }

        /// <summary>
        /// SpeakerUnitProcessorSection 関連の SpeakerSyncStatusManager を取得します。
        /// </summary>
        public SpeakerSyncStatusManager GetSpeakerSyncStatusManager()
        {
            // Null when the device is not found; every property in this class checks for this null
            // before reading status.
            SpeakerUnitInformation speakerInformation = GetSpeakerUnitInformation();
            if (speakerInformation == null) { return null; }
            return speakerInformation.SyncStatus;
        }
    }
}
