/*
 * Holds LevelStatusEntity objects in a list that outside code sees only through a read-only
 * wrapper, with every method taking the _syncRoot lock. Entries are added and removed by reference
 * and found by ID. SetSpeaker hands one speaker to each entry present at the time, and
 * RaiseLevelPropertiesChanged asks each entry to announce a change of its Level.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// レベルステータス管理クラス
    /// </summary>
    public sealed class LevelStatusEntityManager {
        private readonly List<LevelStatusEntity> _levelStatusEntities;
        /// <summary>
        /// レベルステータス情報コレクションを保持したReadOnlyCollectionを取得する
        /// </summary>
        public ReadOnlyCollection<LevelStatusEntity> Collection { get; private set; }

        private readonly object _syncRoot = new object();
        /// <summary>
        /// 新規レベルステータス管理クラスをインスタンス化する
        /// </summary>
        public LevelStatusEntityManager() {
            _levelStatusEntities = new List<LevelStatusEntity>();
            // The wrapper shows later changes to _levelStatusEntities but does not let callers
            // change the list.
            Collection = new ReadOnlyCollection<LevelStatusEntity>(_levelStatusEntities);
        }

        /// <summary>
        /// 指定スピーカー情報を保持するスピーカー情報コレクションを、レベルステータス管理クラスに設定する
        /// </summary>
        /// <param name="speaker"></param>
        public void SetSpeaker(SpeakerEntity speaker) {
            lock (_syncRoot) {
                // Only entries already in the list receive the speaker; later additions do not get
                // it.
                _levelStatusEntities.ForEach(entity => entity.AddSpeakerEntity(speaker));
            }
        }

        /// <summary>
        /// レベルステータス情報コレクションをクリアする
        /// </summary>
        public void Clear() {
            lock (_syncRoot)
                _levelStatusEntities.Clear();
        }

        /// <summary>
        /// 指定レベルステータス情報を、レベルステータス情報コレクションに追加する<br/>
        /// (※Adding_Level_status_infomation)
        /// </summary>
        /// <param name="entity">追加対象のレベルステータス情報</param>
        public bool Add(LevelStatusEntity entity) {
            // Null is refused with false; otherwise the entity is appended even if it is already
            // present.
            if (entity == null)
                return false;

            lock (_syncRoot)
                _levelStatusEntities.Add(entity);
            return true;
        }

        /// <summary>
        /// 指定レベルステータス情報を、レベルステータス情報コレクションから削除する
        /// </summary>
        /// <param name="entity">削除対象のレベルステータス情報</param>
        public bool Remove(LevelStatusEntity entity) {
            if(entity == null) 
                return false;

            bool ret;
            // Returns false when the entity is not in the list; with duplicates only the first
            // occurrence is removed.
            lock(_syncRoot) 
                ret = _levelStatusEntities.Remove(entity);

            return ret;
        }

        /// <summary>
        /// レベルステータス情報コレクションから、指定IDのレベルステータス情報を探す
        /// </summary>
        /// <param name="id">検索対象ID</param>
        public LevelStatusEntity Find(ushort id) {
            LevelStatusEntity ret;
            // Returns null when no entry has the ID, and the first match when several do.
            lock (_syncRoot) 
                ret = _levelStatusEntities.FirstOrDefault(entity => entity.ID == id);

            return ret;
        }

        /// <summary>
        /// レベルステータスコレクション中、全てのインスタンスのLevelプロパティが保持する値変更通知を実行する
        /// </summary>
        public void RaiseLevelPropertiesChanged() {
            lock (_syncRoot) {
                // Unlike the fader manager, an exception from a notification is not caught here;
                // it leaves the loop, skipping the remaining entries, and the lock is released as
                // the lock statement exits.
                foreach(var wk_entity in _levelStatusEntities) {
                    wk_entity.BeginRaisePropertyChanged(() => wk_entity.Level);
                }
            }
        }


    }


}
