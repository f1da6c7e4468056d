/*
 * Represents one numbered preset of a stack link, mainly for its name and grid position. The name
 * is read from a list of circle preset information, either the stack link's own preset manager or
 * a work-memory copy held by a PresetEntityManager. The choice is fixed at construction by whether
 * a manager was given. Preset numbers start at 1 and the list index is number minus 1. A missing
 * or empty name falls back to "Preset N", and duplicate-name checks and edit marking happen only
 * in work-memory mode.
 */
namespace MELDARIA.ALControlLib.Entities {
    using System.Linq;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using MELDARIA.ALControlLib.MainControlProcessorSection;
    using MELDARIA.ALControlLib.ProjectParameterSection;


    /// <summary>
    /// スタックのプリセットエンティティ
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.String.#System.IEquatable`1<System.String>.Equals(System.String)", Justification = "Microsoft Visualstudio 2012 & Win7 target.")]
    [Serializable]
    public sealed class PresetEntity : NotificationEntityBase {
        public const int MAX_PRESET = 32;

        private StackLinkEntity _parent;    // 親スタックエンティティ
        private int _presetNumber;          // プリセット番号
        private int _column;                // コラム
        private int _row;                   // 行
        private PresetEntityManager _manager;   // 作業メモリ情報のマネージャ
        /// <summary>
        /// Set true only by the four-argument constructor when a non-null manager is passed. It
        /// selects the work-memory name source and enables duplicate checks and edit marking.
        /// </summary>
        private bool _isWorkMemory;             // 作業メモリのフラグ

        /// <summary>
        /// プリセットインデックス
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// プリセット番号
        /// </summary>
        public int No { get { return _presetNumber; } }

        /// <summary>
        /// プリセット名称
        /// </summary>
        public string Name {
            // Missing information and empty names both yield the default. For example, preset 3
            // with an empty name reads as "Preset 3".
            get {
                var circlePresetInformation = GetCirclePresetInformation();
                if( circlePresetInformation == null ) return GetDefaultName();
                if (circlePresetInformation.Name.Length <= 0) return GetDefaultName();
                return circlePresetInformation.Name;
            }
            // When no information is found, the value is dropped silently and no notice is raised.
            // IsDuplicatedName is notified as well because its result depends on the name.
            set {
                var circlePresetInformation = GetCirclePresetInformation();
                if( circlePresetInformation == null ) return;
                circlePresetInformation.Name = value;
                MarkEdit();
                BeginRaisePropertyChanged( () => Name );
                BeginRaisePropertyChanged( () => IsDuplicatedName );
            }
        }

        /// <summary>
        /// Always false outside work memory. Otherwise it passes the current name, which may be the
        /// default, together with this preset's number to the manager.
        /// </summary>
        public bool IsDuplicatedName {
            get {
                if( _isWorkMemory == false ) return false;
                if( _manager == null ) return false;
                return _manager.IsDuplicateName( Name, No );
            }
        }

        /// <summary>
        /// このプリセットがスタックに読み出されているかどうか
        /// </summary>
        public bool IsLoaded { get { return MainControlProcessor.GetInstance().Interface.GetCurrentPresetNumber() == No; } }


        /// <summary>
        /// True when every speaker of every stack has a zero timestamp in this preset's slot
        /// (number minus 1). With no stacks it is true. Any exception, such as a null parent or
        /// missing speaker information, also gives true.
        /// </summary>
        public bool IsDefault {
            get {
                try {
                    return _parent.StackEntities.All( stack => stack.SpeakerEntities.All( spk => spk.GetSpkInformation().PresetManager._spkTimeStamp[_presetNumber - 1] == 0 ) );
                }
                catch (Exception) {
                    return true;
                }
            }
        }


        /// <summary>
        /// Equal values return early, so no redundant notice is raised.
        /// </summary>
        public int Column {
            get { return _column; }
            set {
                if( _column == value ) return;
                _column = value;
                BeginRaisePropertyChanged( () => Column );
            }
        }


        /// <summary>
        /// Follows the same equal-value guard as Column.
        /// </summary>
        public int Row {
            get { return _row; }
            set {
                if( _row == value ) return;
                _row = value;
                BeginRaisePropertyChanged( () => Row );
            }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親スタックエンティティ</param>
        /// <param name="number">プリセット番号</param>
        public PresetEntity( StackLinkEntity parent, int number ) {
            // Index is derived from the number, so number 1 gives index 0. This instance never
            // uses work memory.
            _parent     = parent;
            _presetNumber = number;
            Index       = number - 1;
            _isWorkMemory = false;
            _manager    = null;
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">プリセットエンティティマネージャ</param>
        /// <param name="parent">親スタックエンティティ</param>
        /// <param name="number">プリセット番号</param>
        /// <param name="index">プリセットインデックス</param>
        public PresetEntity( PresetEntityManager manager, StackLinkEntity parent, int number, int index ) {
            // Index is taken as given and is not derived from number. Work-memory mode follows
            // from whether the manager is non-null.
            _parent     = parent;
            _presetNumber = number;
            Index = index;
            _isWorkMemory = manager != null;
            _manager = manager;
        }


        /// <summary>
        /// サークルプリセット情報を取得する
        /// </summary>
        /// <returns>サークルプリセット情報</returns>
        private ProjectParameterSection.CirclePresetInformation GetCirclePresetInformation() {
            // The work-memory path takes priority. Otherwise each link of the stack-link chain is
            // checked, and a null anywhere returns null.
            if( _isWorkMemory ) return GetWorkMemoryCirclePresetInformation();
            if( _parent == null ) return null;

            var stackLinkInformation = _parent.GetStackLinkInformation();
            if( stackLinkInformation == null ) return null;
            if( stackLinkInformation.PresetManager == null ) return null;
            if( stackLinkInformation.PresetManager.ListCirclePresetInformation == null ) return null;
            // Keeps number minus 1 within the list. For example, with a count of 4, preset 5 gives
            // null instead of an out-of-range read.
            if( stackLinkInformation.PresetManager.ListCirclePresetInformation.Count < _presetNumber ) return null;
            return stackLinkInformation.PresetManager.ListCirclePresetInformation[_presetNumber - 1];
        }


        /// <summary>
        /// 作業メモリのサークルプリセット情報を取得する
        /// </summary>
        /// <returns>サークルプリセット情報</returns>
        private ProjectParameterSection.CirclePresetInformation GetWorkMemoryCirclePresetInformation() {
            // Walks the manager's work-memory chain with the same null and count guards as the
            // stack-link path.
            if( _manager == null ) return null;
            if( _manager.WorkMemoryOrigin == null ) return null;
            if( _manager.WorkMemoryOrigin.Configure == null ) return null;
            if( _manager.WorkMemoryOrigin.Configure.ListCirclePresetInformation == null ) return null;
            if( _manager.WorkMemoryOrigin.Configure.ListCirclePresetInformation.Count < _presetNumber ) return null;

            return _manager.WorkMemoryOrigin.Configure.ListCirclePresetInformation[_presetNumber - 1];
        }


        /// <summary>
        /// プリセットを編集済みにする
        /// </summary>
        private void MarkEdit() {
            // Editing is recorded only in work memory, in the manager's flag array at index number
            // minus 1.
            if( _isWorkMemory == false ) return;
            if( _manager == null ) return;
            _manager.IsPresetNameEdit[_presetNumber - 1] = true;
        }


        /// <summary>
        /// デフォルトのプリセット名を取得する
        /// </summary>
        /// <returns>デフォルトプリセット名称</returns>
        private string GetDefaultName() {
            // Produces names such as "Preset 12" from the preset number.
            return "Preset " + _presetNumber;
        }
    }
}
