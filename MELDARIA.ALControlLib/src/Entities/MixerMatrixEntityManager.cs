/*
 * Holds MixerMatrixEntity objects in a list that outside code sees only through a read-only
 * wrapper, and every method takes the _syncRoot lock. Entries are added and removed by reference
 * and looked up by ID, and SetSpeaker hands one speaker to each entry present at the time.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// マトリックスミキサー管理クラス
    /// </summary>
    public sealed class MixerMatrixEntityManager {
        private readonly List<MixerMatrixEntity> _mixerMatrixEntities;
        /// <summary>
        /// マトリックスミキサー情報コレクションを保持したReadOnlyCollectionを取得する
        /// </summary>
        public ReadOnlyCollection<MixerMatrixEntity> Collection {
            get;
            private set;
        }

        private readonly object _syncRoot = new object();
        /// <summary>
        /// 新規マトリックスミキサー管理クラスをインスタンス化する
        /// </summary>
        public MixerMatrixEntityManager() {
            _mixerMatrixEntities = new List<MixerMatrixEntity>();
            // The wrapper shows later changes to _mixerMatrixEntities but gives callers no way to
            // change the list.
            Collection = new ReadOnlyCollection<MixerMatrixEntity>(_mixerMatrixEntities);
        }

        /// <summary>
        /// 指定スピーカー情報を保持するスピーカー情報コレクションを、マトリックスミキサー管理クラスに設定する
        /// </summary>
        /// <param name="speaker"></param>
        public void SetSpeaker(SpeakerEntity speaker) {
            lock (_syncRoot) {
                // Only entries already in the list receive the speaker; entries added afterwards
                // do not get it.
                _mixerMatrixEntities.ForEach(entity => entity.AddSpeakerEntity(speaker));
            }
        }

        /// <summary>
        /// マトリックスミキサー情報コレクションをクリアする
        /// </summary>
        public void Clear() {
            lock (_syncRoot)
                _mixerMatrixEntities.Clear();
        }

        /// <summary>
        /// 指定マトリックスミキサー情報を、マトリックスミキサー情報コレクションに追加する<br/>
        /// (※Adding_matrix_mixer_information)
        /// </summary>
        /// <param name="entity">追加対象のマトリックスミキサー情報</param>
        public bool Add(MixerMatrixEntity entity) {
            // Null is refused with false; otherwise the entity is appended even if the same one is
            // already in the list.
            if (entity == null)
                return false;

            lock (_syncRoot)
                _mixerMatrixEntities.Add(entity);

            return true;
        }

        /// <summary>
        /// 指定マトリックスミキサー情報を、マトリックスミキサー情報コレクションから削除する
        /// </summary>
        /// <param name="entity">削除対象のマトリックスミキサー情報</param>
        public bool Remove(MixerMatrixEntity entity) {
            if(entity == null) 
                return false;

            bool ret;
            // Returns false when the entity is not in the list; if it appears twice, only the
            // first occurrence is removed.
            lock(_syncRoot) 
                ret = _mixerMatrixEntities.Remove(entity);

            return ret;
        }

        /// <summary>
        /// マトリックスミキサー情報コレクションから、指定IDのマトリックスミキサー情報を探す
        /// </summary>
        /// <param name="id">検索対象ID</param>
        public MixerMatrixEntity Find(ushort id) {
            MixerMatrixEntity ret;
            // Returns null when no entry has the ID, and the first in list order when several
            // share it.
            lock (_syncRoot) 
                ret = _mixerMatrixEntities.FirstOrDefault(entity => entity.ID == id);

            return ret;
        }
    }


}
