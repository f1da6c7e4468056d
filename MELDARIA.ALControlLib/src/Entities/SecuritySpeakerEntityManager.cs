/*
 * Keeps security speaker entities in an ObservableCollection behind a read-only view, with a
 * private lock taken by Clear, Add, Remove and Find. Unlike MachineEntityManager, changes happen
 * at once on the caller's thread, and ObservableCollection raises CollectionChanged on that same
 * thread. Find returns the first entity with a given ID.
 */
using System.Linq;
using System.Collections.ObjectModel;

namespace MELDARIA.ALControlLib.Entities
{
    public sealed class SecuritySpeakerEntityManager
    {
        /// <summary>
        /// ユニットのコレクションを取得します。
        /// </summary>
        public ReadOnlyObservableCollection<SecuritySpeakerEntity> Collection
        {
            get;
            private set;
        }

        /// <summary>
        /// ユニットのコレクションです。
        /// </summary>
        private readonly ObservableCollection<SecuritySpeakerEntity> _securitySpeakerEntities;

        /// <summary>
        /// 排他ロック用オブジェクトです。
        /// </summary>
        private readonly object _syncRoot = new object();

        public SecuritySpeakerEntityManager()
        {
            _securitySpeakerEntities = new ObservableCollection<SecuritySpeakerEntity>();
            // The wrapper shares the inner collection, so every change made here shows through
            // Collection.
            Collection = new ReadOnlyObservableCollection<SecuritySpeakerEntity>(_securitySpeakerEntities);
        }

        /// <summary>
        /// ユニットのコレクションをクリアします。
        /// </summary>
        public void Clear()
        {
            lock (_syncRoot)
            {
                _securitySpeakerEntities.Clear();
            }
        }

        /// <summary>
        /// ユニットのコレクションにユニットを追加します。
        /// </summary>
        /// <param name="entity">追加するユニットのフォーマットです。</param>
        /// <returns>追加に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Add(SecuritySpeakerEntity entity)
        {
            // Null is refused, but duplicates are not checked.
            if (entity == null) { return false; }
            lock (_syncRoot)
            {
                _securitySpeakerEntities.Add(entity);
            }
            return true;
        }

        /// <summary>
        /// ユニットのコレクションから該当するユニットエンティティを削除します。
        /// </summary>
        /// <param name="entity">削除するユニットのフォーマットです。</param>
        /// <returns>削除に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Remove(SecuritySpeakerEntity entity)
        {
            if (entity == null) { return false; }
            lock (_syncRoot)
            {
                // ObservableCollection.Remove drops only the first occurrence; true is returned
                // whether or not the entity was present.
                _securitySpeakerEntities.Remove(entity);
            }
            return true;
        }

        /// <summary>
        /// ユニットを取得します。
        /// </summary>
        /// <param name="id">ユニットＩＤです。</param>
        /// <returns>該当するユニットが存在しない場合は null を返却します。</returns>
        public SecuritySpeakerEntity Find(ushort id)
        {
            lock (_syncRoot)
            {
                // Returns the first entity with the ID, or null if none has it. The scan runs
                // under the lock, so Add and Remove from these methods cannot change the list
                // during it.
                return _securitySpeakerEntities.FirstOrDefault(spk => spk.ID == id);
            }
        }
    }
}
