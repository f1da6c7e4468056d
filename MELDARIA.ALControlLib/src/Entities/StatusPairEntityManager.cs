/*
 * Keeps status pair entities in a plain list behind a read-only wrapper, with every change and
 * lookup done under one private lock. Unlike an observable list, the wrapper raises no change
 * notices. Remove reports whether the entity was actually present, and Find returns the first
 * entity with a matching ID, or null.
 */
namespace MELDARIA.ALControlLib.Entities {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public sealed class StatusPairEntityManager {
        /// <summary>
        /// ステータスペアエンティティのコレクション
        /// </summary>
        public ReadOnlyCollection<StatusPairEntity> Collection { get; private set; }

        /// <summary>
        /// Changed only under _syncRoot. Collection views this same list live.
        /// </summary>
        private readonly List<StatusPairEntity> _statusPairEntities;

        /// <summary>
        /// Locking object
        /// </summary>
        private readonly object _syncRoot = new object();


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StatusPairEntityManager() {
            _statusPairEntities = new List<StatusPairEntity>();
            // Wraps the list once, so Collection keeps reflecting later changes.
            Collection = new ReadOnlyCollection<StatusPairEntity>(_statusPairEntities);
        }

        /// <summary>
        /// ステータスペアエンティティのコレクションをクリアする
        /// </summary>
        public void Clear() {
            lock (_syncRoot) {
                _statusPairEntities.Clear();
            }
        }

        /// <summary>
        /// ステータスペアエンティティのコレクションに要素を追加する
        /// </summary>
        /// <param name="entity">ステータスペアエンティティ</param>
        /// <returns>正しく処理された場合は真</returns>
        public bool Add(StatusPairEntity entity) {
            // Null is rejected with false. Duplicate entries are allowed.
            if (entity == null) return false;
            lock (_syncRoot) {
                _statusPairEntities.Add(entity);
            }
            return true;
        }

        /// <summary>
        /// ステータスペアエンティティのコレクションから要素を取り除く
        /// </summary>
        /// <param name="entity">取り除くステータスペアエンティティオブジェクト</param>
        /// <returns>正しく処理された場合は真</returns>
        public bool Remove(StatusPairEntity entity) {
            // Returns false for null and otherwise returns the List.Remove result, which is false
            // when the entity was not present.
            if (entity == null) return false;
            lock (_syncRoot) {
                return _statusPairEntities.Remove(entity);
            }
        }

        /// <summary>
        /// ステータスペアエンティティを取得する
        /// </summary>
        /// <param name="id">ステータスペアエンティティのID</param>
        /// <returns>指定したステータスペアエンティティ</returns>
        public StatusPairEntity Find(ushort id) {
            lock (_syncRoot) {
                // FirstOrDefault gives the first match in insertion order, or null when nothing
                // matches.
                return _statusPairEntities.FirstOrDefault(entity => entity.ID == id);
            }
        }
    }
}
