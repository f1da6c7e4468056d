/*
 * Keeps a list of security filter entities behind a read-only observable view. The constructor
 * wraps the private collection once, so Add, Remove and Clear on the manager show up as change
 * notifications on Collection, while outside code cannot modify it. Each of those mutations takes
 * the same private lock.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// セキュリティエンティティを管理する
    /// </summary>
    public sealed class SecurityFilterEntityManager
    {
        /// <summary>
        /// フィルターエンティティのコレクションを参照する
        /// </summary>
        public ReadOnlyObservableCollection<SecurityFilterEntity> Collection { get; private set; }

        /// <summary>
        /// This is the only writable reference to the entities; everything outside the class sees
        /// them through Collection.
        /// </summary>
        private readonly ObservableCollection<SecurityFilterEntity> _securityFilterEntities;

        /// <summary>
        /// クラスの新しいインスタンスを初期化する
        /// </summary>
        public SecurityFilterEntityManager()
        {
            //
            // ローカル変数の初期化
            //
            _securityFilterEntities = new ObservableCollection<SecurityFilterEntity>();

            // The wrapper reflects the backing collection directly rather than copying it, so
            // later changes appear through Collection.
            this.Collection = new ReadOnlyObservableCollection<SecurityFilterEntity>(_securityFilterEntities);
        }

        /// <summary>
        /// フィルターエンティティをクリアする
        /// </summary>
        public void Clear()
        {
            // The lock only orders Add, Remove and Clear against each other; code that reads
            // Collection does not take it.
            lock (_syncRoot)
            {
                _securityFilterEntities.Clear();
            }
        }

        /// <summary>
        /// フィルターエンティティを追加する
        /// </summary>
        public bool Add(SecurityFilterEntity entity)
        {
            // Null is rejected with false, but duplicates are accepted, so the same entity can
            // appear more than once.
            if (entity == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                _securityFilterEntities.Add(entity);
            }

            return true;
        }

        /// <summary>
        /// フィルターエンティティを除外する
        /// </summary>
        public bool Remove(SecurityFilterEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                // Removes only the first matching occurrence, and the method returns true for any
                // non-null entity whether or not it was present.
                _securityFilterEntities.Remove(entity);
            }

            return true;
        }

        // 排他用
        private readonly object _syncRoot = new object();
    }
}
