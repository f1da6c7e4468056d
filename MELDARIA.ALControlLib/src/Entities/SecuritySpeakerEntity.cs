/*
 * Gathers the per-speaker security settings, one filter entity per security category, under a
 * speaker ID. The constructor creates seven filter entities in a fixed order: Mute, Gain, LpfHpf,
 * EQ, Comp, BandComp, Delay. SpeakerFilterLevel exposes them in that order. Setting
 * WorkMemoryOrigin passes the same work-memory security configuration to each filter. Name is not
 * stored; each read looks up the speaker by ID through the main control processor singleton.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// セキュリティレベル情報を含む、SecurityEntityの子クラス
    /// </summary>
    [Serializable]
    public sealed class SecuritySpeakerEntity : NotificationEntityBase
    {
        /// <summary>
        /// スピーカーID(ユニークな数値)
        /// </summary>
        public ushort ID { get; set; }

        /// <summary>
        /// スピーカー名
        /// </summary>
        /// <note>スピーカーパラメータマネージャに問い合わせて名前を返す</note>
        public string Name
        {
            get
            {
                // The name is resolved on every read, so it follows renames in the project's
                // speaker parameters without a change notification from this entity.
                return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind(this.ID).GetFullName();
            }
        }

        /// <summary>
        /// セキュリティ上の機能ごとのセキュアな状態を格納するクラスのコレクション
        /// </summary>
        private readonly SecurityFilterEntityManager _speakerFilterSecurity;

        /// <summary>
        /// 作業用メモリに記録されているセキュリティ制御情報から、このEntityを初期化する
        /// </summary>
        public MELDARIA.ALControlLib.MainControlProcessorSection.WorkMemorySecurityConfigure WorkMemoryOrigin
        {
            set
            {
                // This is a write-only property. Assigning it passes the same configuration object
                // to each filter entity, so all seven are initialised from one source.
                foreach (SecurityFilterEntity entity in SpeakerFilterLevel)
                {
                    entity.WorkMemoryOrigin = value;
                }
            }
        }

        /// <summary>
        /// スピーカーのセキュリティ情報コレクションを取得する
        /// </summary>
        public ReadOnlyObservableCollection<SecurityFilterEntity> SpeakerFilterLevel
        {
            get
            {
                // The collection comes from the manager that the constructor fills, and this class
                // never adds to or removes from it afterwards.
                return this._speakerFilterSecurity.Collection;
            }
        }

        #region constructers

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="speaker_id">スピーカー識別子</param>
        public SecuritySpeakerEntity(ushort speaker_id)
        {
            this.ID = speaker_id;

            // Each filter entity receives the speaker ID, so each can identify which speaker it
            // belongs to.
            _speakerFilterSecurity = new SecurityFilterEntityManager();
            SecurityFilterEntity speakerSecurityEntity = 
                new SecurityFilterEntity(speaker_id, SecurityCategory.Mute);
            _speakerFilterSecurity.Add(speakerSecurityEntity);
            speakerSecurityEntity =
                new SecurityFilterEntity(speaker_id, SecurityCategory.Gain);
            _speakerFilterSecurity.Add(speakerSecurityEntity);
            speakerSecurityEntity =
                new SecurityFilterEntity(speaker_id, SecurityCategory.LpfHpf);
            _speakerFilterSecurity.Add(speakerSecurityEntity);
            speakerSecurityEntity =
                new SecurityFilterEntity(speaker_id, SecurityCategory.EQ);
            _speakerFilterSecurity.Add(speakerSecurityEntity);
            speakerSecurityEntity =
                new SecurityFilterEntity(speaker_id, SecurityCategory.Comp);
            _speakerFilterSecurity.Add(speakerSecurityEntity);
            speakerSecurityEntity =
                new SecurityFilterEntity(speaker_id, SecurityCategory.BandComp);
            _speakerFilterSecurity.Add(speakerSecurityEntity);
            speakerSecurityEntity =
                new SecurityFilterEntity(speaker_id, SecurityCategory.Delay);
            // Delay is the last of the seven. Code that reads the collection by position depends
            // on this order.
            _speakerFilterSecurity.Add(speakerSecurityEntity);
        }

        #endregion
    }
}
