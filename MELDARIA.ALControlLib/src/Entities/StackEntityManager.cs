/*
 * Holds the stack entities in an observable list and exposes them through a read-only wrapper that
 * reflects every change and forwards collection notices. Adding, removing, finding and clearing
 * all run under one private lock. Lookups by ID scan in order and act on the first match.
 */
namespace MELDARIA.ALControlLib.Entities {
    using System.Collections.ObjectModel;

    public sealed class StackEntityManager {
        /// <summary>
        /// スタックエンティティのコレクション
        /// </summary>
        public ReadOnlyObservableCollection<StackEntity> Collection { get; private set; }

        /// <summary>
        /// This list is changed only by the methods below, each under _syncRoot. Collection is a
        /// live view of it, not a copy.
        /// </summary>
        private readonly ObservableCollection<StackEntity> _stackEntities;

        /// <summary>
        /// Locking object
        /// </summary>
        private readonly object _syncRoot = new object();


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StackEntityManager() {
            _stackEntities = new ObservableCollection<StackEntity>();
            // The wrapper is built once over the same list, so later additions and removals appear
            // through Collection without replacing it.
            Collection = new ReadOnlyObservableCollection<StackEntity>(_stackEntities);
        }

        /// <summary>
        /// スタックエンティティのコレクションをクリアする
        /// </summary>
        public void Clear() {
            lock (_syncRoot) {
                ClearCollection();
            }
        }

        /// <summary>
        /// スタックエンティティのコレクションに要素を追加する
        /// </summary>
        /// <param name="entity">スタックエンティティ</param>
        /// <returns>正しく処理された場合は真</returns>
        public bool Add(StackEntity entity) {
            // Null is rejected with false. Duplicates are not checked, so the same entity can be
            // added twice.
            if (entity == null) return false;
            lock (_syncRoot) {
                _stackEntities.Add(entity);
            }
            return true;
        }

        /// <summary>
        /// スタックエンティティのコレクションから要素を取り除く
        /// </summary>
        /// <param name="entity">取り除くスタックエンティティオブジェクト</param>
        /// <returns>正しく処理された場合は真</returns>
        public bool Remove(StackEntity entity) {
            // Returns true after a non-null entity is passed, even if it was not in the list,
            // because the result of ObservableCollection.Remove is not used.
            if (entity == null) return false;
            lock (_syncRoot) {
                _stackEntities.Remove(entity);
            }
            return true;
        }

        /// <summary>
        /// スタックエンティティのコレクションから要素を取り除く
        /// </summary>
        /// <param name="id">取り除くスタックエンティティのID</param>
        /// <returns>正しく処理された場合は真</returns>
        public bool Remove(ushort id) {
            // Only the first entity with a matching ID is removed. Capturing the count up front is
            // fine because the loop returns right after the removal.
            lock (_syncRoot) {
                var count = _stackEntities.Count;
                for (var i = 0; i < count; i++) {
                    var entity = _stackEntities[i];
                    if (entity.ID != id) continue;
                    _stackEntities.RemoveAt(i);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// スタックエンティティを取得する
        /// </summary>
        /// <param name="id">スタックエンティティのID</param>
        /// <returns>指定したスタックエンティティ</returns>
        public StackEntity Find(ushort id) {
            // Returns the first entity whose ID matches, or null when none does or the list is
            // empty.
            lock (_syncRoot) {
                var count = _stackEntities.Count;
                StackEntity result = null;
                for (var i = 0; i < count; i++) {
                    var entity = _stackEntities[i];
                    if (entity.ID != id) continue;
                    result = entity;
                    break;
                }
                return result;
            }
        }

        /// <summary>
        /// コレクションをクリアする
        /// </summary>
        private void ClearCollection() {
            // Called only from Clear, which already holds _syncRoot.
            _stackEntities.Clear();
        }
    }
}
