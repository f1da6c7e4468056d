/*
 * Presents one security category of one speaker as a single Level value. A read fetches that
 * speaker's array of levels, from WorkMemoryOrigin when it is set and otherwise from the project's
 * speaker manager, and picks the slot for Category. A write maps Category to the same slot and
 * stores the value in this speaker's array. When the speaker's sync group for that slot is not 0,
 * the value is stored instead in the arrays of every speaker in the same circle with the same
 * group.
 */
using System.Linq.Expressions;
using System.Linq;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// セキュリティフィルタのフィルタ名とセキュリティレベルなどを保持するクラスです。
    /// </summary>
    [System.Serializable]
    public sealed class SecurityFilterEntity : NotificationEntityBase {
        #region Origin資料
        /// <summary>
        /// IDに対応するセキュリティ設定のワーキングメモリ内の実体。
        /// </summary>
        public WorkMemorySecurityConfigure WorkMemoryOrigin;
        #endregion
        #region フィールド
        #endregion

        #region プロパティ
        /// <summary>
        /// スピーカID
        /// </summary>
        public ushort ID {
            get;
            private set;
        }

        /// <summary>
        /// 表示するセキュリティレベルのビシースピーカにおける割り当て
        /// </summary>
        public SecurityCategory Category {
            get;
            private set;
        }

        /// <summary>
        /// セキュリティレベル
        /// </summary>
        public SecurityLevel Level {
            get {
                // Slot order is Mute 0, Gain 1, LpfHpf 2, EQ 3, Comp 4, BandComp 5, Delay 6; an EQ
                // entity returns level[3] cast to SecurityLevel, and a category outside these
                // reads as Off.
                ushort[] level = GetSecurityLevel();
                switch ( Category ) {
                    case SecurityCategory.Mute:
                        return ( ( SecurityLevel ) level[0] );
                    case SecurityCategory.Gain:
                        return ( ( SecurityLevel ) level[1] );
                    case SecurityCategory.LpfHpf:
                        return ( ( SecurityLevel ) level[2] );
                    case SecurityCategory.EQ:
                        return ( ( SecurityLevel ) level[3] );
                    case SecurityCategory.Comp:
                        return ( ( SecurityLevel ) level[4] );
                    case SecurityCategory.BandComp:
                        return ( ( SecurityLevel ) level[5] );
                    case SecurityCategory.Delay:
                        return ( ( SecurityLevel ) level[6] );
                    default:
                        return ( SecurityLevel.Off );
                }
            }
            set {
                int i;
                switch ( Category ) {
                    case SecurityCategory.Mute:
                        i = 0;
                        break;
                    case SecurityCategory.Gain:
                        i = 1;
                        break;
                    case SecurityCategory.LpfHpf:
                        i = 2;
                        break;
                    case SecurityCategory.EQ:
                        i = 3;
                        break;
                    case SecurityCategory.Comp:
                        i = 4;
                        break;
                    case SecurityCategory.BandComp:
                        i = 5;
                        break;
                    case SecurityCategory.Delay:
                        i = 6;
                        break;
                    default:
                        i = -1;
                        break;
                }
                // The enum value is stored as its ushort number in the slot chosen above; no
                // change notification is raised here.
                ChangeSecurityLevel( i, ( ushort ) value );
            }
        }
        #endregion

        #region 構築
        /// <summary>
        /// 新しいインスタンスを構築します。
        /// </summary>
        /// <param name="id">スピーカID</param>
        /// <param name="category">セキュリティカテゴリ</param>
        public SecurityFilterEntity( ushort id, SecurityCategory category ) {
            this.ID = id;
            this.Category = category;
        }
        #endregion


        #region メソッド
        #region ローカルメソッド
        /// <summary>
        /// id からセキュリティレベルを取得するメソッド
        /// </summary>
        /// <returns></returns>
        private ushort[] GetSecurityLevel() {
            return ( GetSecurityLevel( this.ID ) );
        }

        /// <summary>
        /// id からセキュリティレベルを取得するメソッド
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns></returns>
        private ushort[] GetSecurityLevel( ushort id ) {
            // WorkMemoryOriginが指定されている場合は、そのワーキングメモリを見る。
            if ( WorkMemoryOrigin != null ) {
                // While WorkMemoryOrigin is assigned, every level read and write goes through it,
                // indexing SpeakerSecurityConfigure directly by speaker ID.
                return ( WorkMemoryOrigin.SpeakerSecurityConfigure[id].SecurityLevel );
            }
            // Otherwise the level array comes from the speaker found by ID in the project's
            // speaker list.
            return ( MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind( id ).SpkConfigure.SpkSecurityConfigure.SecurityLevel );
        }

        /// <summary>
        /// セキュリティレベルを変更する
        /// </summary>
        private void ChangeSecurityLevel( int filter_index, ushort value ) {
            var listSpkInformation = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListSpkInformation;
            var spkInfo = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind( this.ID );
            // The sync group is always read from the project's speaker list, even when the levels
            // themselves come from WorkMemoryOrigin.
            byte group = spkInfo.SpkConfigure.SpkGroupSyncConfigure._sync[filter_index];
            // グループ0以外は同じサークル内で同じグループのスピーカの値を書き換える
            if ( group != 0 ) {
                // Matches every speaker, this one included, whose sync group for the same slot
                // equals this speaker's and whose _circle is the same; each match's array is
                // fetched by its _idx. Example: speakers A and B in circle 1 with Gain group 2
                // both get the new Gain level, while a group-2 speaker in circle 2 does not.
                foreach ( var spk in from spk in listSpkInformation
                                     where spk.SpkConfigure.SpkGroupSyncConfigure._sync[filter_index] == @group
                                         && spk._circle == spkInfo._circle
                                     select spk ) {
                    ushort[] levels = GetSecurityLevel( spk._idx );
                    levels[filter_index] = value;
                }
            } else {
                ushort[] levels = GetSecurityLevel();
                levels[filter_index] = value;
            }
        }
        #endregion
        #endregion


    }


}
