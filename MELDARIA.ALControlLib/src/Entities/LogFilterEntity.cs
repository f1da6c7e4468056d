/*
 * Exposes one log filter switch as the bool property IsOutput, which reads and writes a byte flag
 * in the Configure data reached through a LogFilterEntityManager. The entity keeps no copy of the
 * value: each get or set looks up the flag that matches FilterID, so entities over the same
 * Configure see each other's changes at once. Without a manager, or while its Origin or Configure
 * is null, reads give false and writes are dropped.
 */
namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// ログフィルタ情報を保持するクラス
    /// </summary>
    public class LogFilterEntity : Livet.NotificationObject {

        /// <summary>
        /// Null when the one-argument constructor is used, which leaves IsOutput fixed at false.
        /// </summary>
        private LogFilterEntityManager _manager;
        /// <summary>
        /// IDを取得および設定する
        /// </summary>
        public ushort ID {
            // Kept apart from FilterID; this class does not use it to pick a flag.
            get;
            set;
        }
        /// <summary>
        /// ログフィルタIDを取得および設定する
        /// </summary>
        public LogFilterID FilterID {
            // Set only in the constructors, so an entity stays tied to one flag for its lifetime.
            get;
            private set;
        }
        /// <summary>
        /// フィルター対象種別の有効／無効を取得および設定する
        /// </summary>
        public bool IsOutput {
            get {
                // Each read goes back to Configure, so it reflects the value there at that moment.
                return GetFilterValue();
            }
            set {
                SetFilterValue(value);
            }
        }

        /// <summary>
        /// LogFilterEntityクラスを初期化する
        /// </summary>
        /// <param name="filterID">ログフィルタ領域のフィルタ対象種別</param>
        public LogFilterEntity(LogFilterID filterID) {
            // Without a manager every read returns false and every write is dropped.
            _manager = null;

            FilterID = filterID;
        }

        /// <summary>
        /// LogFilterEntityクラスを初期化する
        /// </summary>
        /// <param name="manager">LogFilterEntityクラスの処理を委託するLogFilterEntityManagerクラスのインスタンス</param>
        /// <param name="filterID">ログフィルタ領域のフィルタ対象種別</param>
        public LogFilterEntity(LogFilterEntityManager manager, LogFilterID filterID) {
            _manager = manager;

            FilterID = filterID;
        }

        /// <summary>
        /// フィルタ対象ログフィルタ領域からログフィルタ値を取得する
        /// </summary>
        /// <returns>
        /// true：有効／false：無効
        /// </returns>
        private bool GetFilterValue() {
            // The checks run from outer to inner object so that no null reference is followed; any
            // null yields false.
            if (_manager == null)
                return false;

            if (_manager.Origin == null)
                return false;


            if (_manager.Origin == null)
                return false;

            if (_manager.Origin.Configure == null)
                return false;

            byte ret;
            // Some filter IDs share one flag: LoadProject and SaveProject both use
            // _operationProject, SyncronousPreset and SyncronousPresetToPc use _syncPreset, and
            // Connected and Unconnected use _operationComm, so each pair always reads the same
            // value.
            switch (FilterID) {
                case LogFilterID.LoadProject:
                    ret = _manager.Origin.Configure._operationProject;
                    break;
                case LogFilterID.SaveProject:
                    ret = _manager.Origin.Configure._operationProject;
                    break;
                case LogFilterID.ChangeSystemPreset:
                    ret = _manager.Origin.Configure._changePreset;
                    break;
                case LogFilterID.LoadPreset:
                    ret = _manager.Origin.Configure._loadPreset;
                    break;
                case LogFilterID.SavePreset:
                    ret = _manager.Origin.Configure._storePreset;
                    break;
                case LogFilterID.SyncronousPreset:
                    ret = _manager.Origin.Configure._syncPreset;
                    break;
                case LogFilterID.SyncronousPresetToPc:
                    ret = _manager.Origin.Configure._syncPreset;
                    break;
                case LogFilterID.AddStack:
                    ret = _manager.Origin.Configure._addStack;
                    break;
                case LogFilterID.RemoveStack:
                    ret = _manager.Origin.Configure._removeStack;
                    break;
                case LogFilterID.ModifyStack:
                    ret = _manager.Origin.Configure._changeStack;
                    break;
                case LogFilterID.MoveStack:
                    ret = _manager.Origin.Configure._moveStack;
                    break;
                case LogFilterID.Connected:
                    ret = _manager.Origin.Configure._operationComm;
                    break;
                case LogFilterID.Unconnected:
                    ret = _manager.Origin.Configure._operationComm;
                    break;
                default:
                    // A FilterID with no case here reads as disabled.
                    return false;
            }

            // Only exactly 1 counts as enabled; a stored 0, 2 or 0xFF all read as false.
            if (ret != 1)
                return false;

            return true;
        }

        /// <summary>
        /// フィルタ対象ログフィルタ領域へログフィルタ値を設定する
        /// </summary>
        /// <param name="is_output">設定値</param>
        private void SetFilterValue(bool is_output) {
            // The bool becomes 1 or 0, matching the getter, which treats only 1 as true.
            byte filter = (is_output) ? (byte) 1 : (byte) 0;

            if (_manager == null)
                return;

            if (_manager.Origin == null)
                return;


            if (_manager.Origin == null)
                return;

            if (_manager.Origin.Configure == null)
                return;

            // Because of the shared flags, setting LoadProject also switches SaveProject, and
            // likewise for the other pairs named in GetFilterValue.
            switch (FilterID) {
                case LogFilterID.LoadProject:
                    _manager.Origin.Configure._operationProject = filter;
                    break;
                case LogFilterID.SaveProject:
                    _manager.Origin.Configure._operationProject = filter;
                    break;
                case LogFilterID.ChangeSystemPreset:
                    _manager.Origin.Configure._changePreset = filter;
                    break;
                case LogFilterID.LoadPreset:
                    _manager.Origin.Configure._loadPreset = filter;
                    break;
                case LogFilterID.SavePreset:
                    _manager.Origin.Configure._storePreset = filter;
                    break;
                case LogFilterID.SyncronousPreset:
                    _manager.Origin.Configure._syncPreset = filter;
                    break;
                case LogFilterID.SyncronousPresetToPc:
                    _manager.Origin.Configure._syncPreset = filter;
                    break;
                case LogFilterID.AddStack:
                    _manager.Origin.Configure._addStack = filter;
                    break;
                case LogFilterID.RemoveStack:
                    _manager.Origin.Configure._removeStack = filter;
                    break;
                case LogFilterID.ModifyStack:
                    _manager.Origin.Configure._changeStack = filter;
                    break;
                case LogFilterID.MoveStack:
                    _manager.Origin.Configure._moveStack = filter;
                    break;
                case LogFilterID.Connected:
                    _manager.Origin.Configure._operationComm = filter;
                    break;
                case LogFilterID.Unconnected:
                    _manager.Origin.Configure._operationComm = filter;
                    break;
                default:
                    // An unlisted FilterID leaves Configure untouched.
                    return;
            }
        }
    }


}
