/*
 * Holds FaderEntity objects in a list that outside code sees only through a read-only wrapper, and
 * every method takes the _syncRoot lock. Entries are added and removed by reference and found by
 * ID. SetSpeaker hands one speaker to each entry present at the time, and
 * RaiseLevelPropertiesChanged asks each entry to announce a change of its Level.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// フェーダー管理クラス
    /// </summary>
    public sealed class FaderEntityManager {
        private readonly List<FaderEntity> _faderEntities;
        /// <summary>
        /// フェーダー情報コレクションを保持したReadOnlyCollectionを取得する
        /// </summary>
        public ReadOnlyCollection<FaderEntity> Collection { get; private set; }

        private readonly object _syncRoot = new object();
        /// <summary>
        /// 新規フェーダー管理クラスをインスタンス化する
        /// </summary>
        public FaderEntityManager() {
            _faderEntities = new List<FaderEntity>();
            // The wrapper shows later changes to _faderEntities but does not let callers change
            // the list.
            Collection = new ReadOnlyCollection<FaderEntity>(_faderEntities);
        }

        /// <summary>
        /// 指定スピーカー情報を保持するスピーカー情報コレクションを、フェーダー管理クラスに設定する
        /// </summary>
        /// <param name="speaker"></param>
        public void SetSpeaker(SpeakerEntity speaker) {
            lock (_syncRoot) {
                // Only entries already in the list receive the speaker; entries added afterwards
                // do not get it.
                _faderEntities.ForEach(entity => entity.AddSpeakerEntity(speaker));
            }
        }

        /// <summary>
        /// フェーダー情報コレクションをクリアする
        /// </summary>
        public void Clear() {
            lock (_syncRoot) 
                _faderEntities.Clear();
        }

        /// <summary>
        /// 指定フェーダー情報を、フェーダー情報コレクションに追加する<br/>
        /// (※Adding_fader_information)
        /// </summary>
        /// <param name="entity">追加対象のフェーダー情報</param>
        public bool Add(FaderEntity entity) {
            // Null is refused with false; otherwise the entity is appended even if it is already
            // in the list.
            if(entity == null) 
                return false;

            lock(_syncRoot) 
                _faderEntities.Add(entity);

            return true;
        }

        /// <summary>
        /// 指定フェーダー情報を、フェーダー情報コレクションから削除する
        /// </summary>
        /// <param name="entity">削除対象のフェーダー情報</param>
        public bool Remove(FaderEntity entity) {
            if(entity == null) 
                return false;

            var ret = false;
            // Returns false when the entity is not in the list; if it is there twice, only the
            // first occurrence is removed.
            lock(_syncRoot) 
                ret = _faderEntities.Remove(entity);

            return ret;
        }

        /// <summary>
        /// フェーダー情報コレクションから、指定IDのフェーダー情報を探す
        /// </summary>
        /// <param name="id">検索対象ID</param>
        public FaderEntity Find(ushort id) {
            FaderEntity ret;
            // Returns null when no entry has the ID, and the first match when several do.
            lock (_syncRoot) 
                ret = _faderEntities.FirstOrDefault(entity => entity.ID == id);

            return ret;
        }

        /// <summary>
        /// フェーダーコレクション中、全てのインスタンスのLevelプロパティが保持する値変更通知を実行する
        /// </summary>
        public void RaiseLevelPropertiesChanged() {
            lock(_syncRoot) { 
                try {
                    // Any exception is caught and dropped so the call never throws, but ForEach
                    // stops at the failing entry and the entries after it get no notification.
                    _faderEntities.ForEach(entity => { entity.BeginRaisePropertyChanged(() => entity.Level); });
                } catch {

                }
            }
        }


    }


}
