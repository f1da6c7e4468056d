/*
 * Holds a Speaker-level sync entry for one unit, together with a CommunicationDetailEntityManager
 * of per-content detail rows. The ID constructor fills that manager with Current, System and
 * Static rows followed by 32 preset rows, and the name constructor leaves it empty with ID 0.
 * Progress reads the unit's shared sync status manager. Setting Direction writes through the base
 * class and then asks each detail row to announce its own Direction change.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ユニット疎通確認エンティティです。
    /// </summary>
    [Serializable]
    public sealed class CommunicationUnitEntity : CommunicationEntityBase
    {
        /// <summary>
        /// SPK 情報からユニット名を取得します。
        /// </summary>
        public string UnitName
        {
            get
            {
                // Returns an empty string, not null, when no SPK entry is found.
                ProjectParameterSection.SpkInformation spkInfo = GetSpkInformation();
                if (spkInfo == null) { return String.Empty; }
                else { return spkInfo.GetFullName(); }
            }
        }

        /// <summary>
        /// 詳細情報のコレクションを取得、設定します。
        /// </summary>
        public CommunicationDetailEntityManager DetailManager
        {
            get;
            private set;
        }

        /// <summary>
        /// 詳細情報のコレクションを取得します。
        /// </summary>
        public ReadOnlyObservableCollection<CommunicationDetailEntity> Details
        {
            get
            {
                if (DetailManager == null) { return null; }
                return DetailManager.Collection;
            }
        }

        /// <summary>
        /// 同期の進捗を取得します。
        /// </summary>
        public int Progress
        {
            get
            {
                SpeakerSyncStatusManager smgr = GetSpeakerSyncStatusManager();
                if (smgr == null) { return 0; }
                // A zero total returns 0, which also keeps the division below from dividing by
                // zero.
                if (smgr.ProgressTotal == 0) { return 0; }
                // Clamps to 100 once current reaches or passes total.
                if (smgr.ProgressCurrent >= smgr.ProgressTotal) { return 100; }
                // Gives a percentage rounded down. For example, current 7 of total 9 gives 700 /
                // 9, about 77.8, which becomes 77.
                return (int)(smgr.ProgressCurrent * 100 / smgr.ProgressTotal);
            }
        }

        /// <summary>
        /// 同期の方向
        /// </summary>
        public override CommunicationEntityBase.DirectionKind Direction
        {
            get { return base.Direction; }
            set
            {
                base.Direction = value;
                foreach (CommunicationDetailEntity detail in Details)
                {
                    // base.Direction notifies only this entity, so each detail row is given its
                    // own Direction notification.
                    detail.BeginRaisePropertyChanged(() => detail.Direction);
                }
            }
        }

        /// <summary>
        /// クラスのコンストラクタです。
        /// </summary>
        internal CommunicationUnitEntity(string unitName)
            : base(0, (byte)ContentType.Speaker, 0)
        {
            // Gives an entity with ID 0 and an empty detail list.
            DetailManager = new CommunicationDetailEntityManager();
        }

        /// <summary>
        /// クラスのコンストラクタです。
        /// </summary>
        internal CommunicationUnitEntity(ushort id, byte index)
            : base(id, (byte)ContentType.Speaker, index)
        {
            DetailManager = new CommunicationDetailEntityManager();

            // The order of these Add calls sets the row order: Current, System, Static, then
            // presets 0 to 31.
            DetailManager.Add(new CommunicationDetailEntity(CommunicationDetailEntity.DetailKind.Current, id, (byte)ContentType.CurrentParameter, 0));
            DetailManager.Add(new CommunicationDetailEntity(CommunicationDetailEntity.DetailKind.SystemData, id, (byte)ContentType.SystemParameter, 0));
            DetailManager.Add(new CommunicationDetailEntity(CommunicationDetailEntity.DetailKind.StaticData, id, (byte)ContentType.StaticParameter, 0));
            for (int i = 0; i < 32; i++)
            {
                // The loop counter is both cast to DetailKind and passed as the preset index, so
                // preset i gets DetailKind value i.
                DetailManager.Add(new CommunicationDetailEntity((CommunicationDetailEntity.DetailKind)i, id, (byte)ContentType.PresetParameter, (byte)i));
            }
        }
    }
}
