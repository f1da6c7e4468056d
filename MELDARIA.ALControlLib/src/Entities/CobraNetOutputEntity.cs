/*
 * Exposes one speaker stack's CobraNet output settings to the UI. Its ID is the key for the bundle
 * configuration and output selector in the owning manager's work memory, and for the stack name in
 * the main control processor. Setters write straight into those work-memory records, raise a
 * property change and set an edited flag. The entity itself holds only the ID, the manager and the
 * two flags.
 */
using System.Linq.Expressions;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// 操作可能なスピーカ名とバンドル番号を保持するクラスです。
    /// </summary>
    [System.Serializable]
    public sealed class CobraNetOutputEntity : NotificationEntityBase {
        #region プロパティ

        /// <summary>
        /// 自分が所属するCobraNetManager。
        /// </summary>
        public readonly CobraNetOutputEntityManager _manager;

        /// <summary>
        /// スピーカID。スタックと対応づく。
        /// エンティティをフィルタしているCobraNetManagerからスタック→スピーカが引けるので、こちらがキー。
        /// </summary>
        public ushort ID {
            get;
            private set;
        }
        /// <summary>
        /// UIに渡されるエンティティの配列内で何番目に登場するか
        /// </summary>
        public int Index {
            get {
                // Linear search of the manager's collection on every read; an entity not in the
                // collection gives -1, which makes No equal 0.
                return _manager.Collection.IndexOf( this );
            }
        }

        /// <summary>
        /// 表示番号
        /// </summary>
        public int No {
            get {
                return Index + 1;
            }
        }

        /// <summary>
        /// バンドル名
        /// </summary>
        public string BundleName {
            get {
                // Looked up on every read rather than cached, so a renamed stack shows at once;
                // for a stack named "Main" the result is "Main Out".
                StackEntity stack = MainControlProcessor.GetInstance().Interface.GetStack( ID );
                return ( stack.Name + " Out" );
            }
        }

        /// <summary>
        /// 出力バンドル番号
        /// </summary>
        public ushort OutputBundleNumber {
            get {
                return ( _manager.WorkMemoryOrigin.GetBundleConfigure( ID ).Tx );
            }
            set {
                // Writes the Tx field of the bundle configuration for this ID, then notifies and
                // marks IsNumberEdited so callers can tell the number was changed through this
                // entity.
                _manager.WorkMemoryOrigin.GetBundleConfigure( ID ).Tx = value;
                BeginRaisePropertyChanged( () => OutputBundleNumber );
                this.IsNumberEdited = true;
            }
        }

        /// <summary>
        /// 他のバンドルと出力バンドル番号が重複しているかどうかを示します。
        /// </summary>
        public bool IsDuplicatedOutputBundleNumber {
            get {
                // Without a manager there is nothing to compare against, so no duplicate is
                // reported.
                if ( _manager == null ) {
                    return false;
                }
                return ( _manager.IsDuplicateBundleNumber( OutputBundleNumber ) );
            }
        }

        /// <summary>
        /// CobraNet出力タイプ
        /// </summary>
        public CobraNetOutputType CobraNetOutput {
            get {
                var outputSelectConfigure = _manager.WorkMemoryOrigin.GetOutputSletectorConfigure( ID );
                // Maps the stored byte to the five known output types; any other byte value reads
                // as Mute.
                switch ( outputSelectConfigure.Physical ) {
                    case ( byte ) CobraNetOutputType.Mute:
                        return ( CobraNetOutputType.Mute );
                    case ( byte ) CobraNetOutputType.AnalogIn:
                        return ( CobraNetOutputType.AnalogIn );
                    case ( byte ) CobraNetOutputType.MixOut:
                        return ( CobraNetOutputType.MixOut );
                    case ( byte ) CobraNetOutputType.AnalogInDelay:
                        return ( CobraNetOutputType.AnalogInDelay );
                    case ( byte ) CobraNetOutputType.MixOutDelay:
                        return ( CobraNetOutputType.MixOutDelay );
                    default:
                        return CobraNetOutputType.Mute;
                }
            }
            set {
                // 出力設定を設定
                var outputSelectConfigure = _manager.WorkMemoryOrigin.GetOutputSletectorConfigure( ID );
                // The enum's number is stored as the byte, and the getter reads it back the same way.
                outputSelectConfigure.Physical = ( byte ) value;
                BeginRaisePropertyChanged( () => CobraNetOutput );
                // Marks the output type as edited; nothing in this class resets IsNumberEdited or
                // IsOutputTypeEdited.
                this.IsOutputTypeEdited = true;
            }
        }

        public bool IsNumberEdited {
            get;
            set;
        }
        public bool IsOutputTypeEdited {
            get;
            set;
        }
        #endregion



        #region 構築
        /// <summary>
        /// 新しいインスタンスを構築します。
        /// </summary>
        /// <param name="stack">スタック</param>
        /// <param name="manager">スタックエンティティ値が登録されているマネージャ</param>
        public CobraNetOutputEntity( StackEntity stack, CobraNetOutputEntityManager manager ) {
            // Only the stack's ID is kept; the stack object itself is not referenced afterwards.
            this.ID = stack.ID;
            this._manager = manager;
        }
        #endregion
    }

}
