/*
 * Keeps a list of unit name entities behind a read-only view, with every method that changes or
 * searches the list holding the private _syncRoot lock. Collection wraps the same list rather than
 * a copy, so it reflects changes as they happen. Entries are matched by ID: Remove(ushort) deletes
 * only the first match, and Find returns only the first match. Null entries in the list are
 * skipped by both ID loops.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ユニット名を管理します。
    /// </summary>
    public sealed class UnitNameEntityManager
    {
        /// <summary>
        /// ユニットのコレクションを取得します。
        /// </summary>
        public ReadOnlyCollection<UnitNameEntity> Collection
        {
            get;
            private set;
        }
        /// <summary>
        /// ユニットのコレクションです。
        /// </summary>
        private readonly List<UnitNameEntity> _unitNameEntities;

        /// <summary>
        /// 排他ロック用オブジェクトです。
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// クラスのコンストラクタです。
        /// </summary>
        public UnitNameEntityManager()
        {
            _unitNameEntities = new List<UnitNameEntity>();
            // ReadOnlyCollection wraps the list without copying it, so callers see each later Add
            // and Remove.
            Collection = new ReadOnlyCollection<UnitNameEntity>(_unitNameEntities);
        }

        /// <summary>
        /// ユニットのコレクションをクリアします。
        /// </summary>
        public void Clear()
        {
            lock (_syncRoot)
            {
                ClearCollection();
            }
        }

        /// <summary>
        /// ユニットのコレクションにユニットを追加します。
        /// </summary>
        /// <param name="entity">追加するユニットのフォーマットです。</param>
        /// <returns>追加に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Add(UnitNameEntity entity)
        {
            // Null is refused, but duplicates are not checked, so two entries can share an ID.
            if (entity == null) { return false; }
            lock (_syncRoot)
            {
                _unitNameEntities.Add(entity);
            }
            return true;
        }

        /// <summary>
        /// ユニットのコレクションから該当するユニットエンティティを削除します。
        /// </summary>
        /// <param name="entity">削除するユニットのフォーマットです。</param>
        /// <returns>削除に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Remove(UnitNameEntity entity)
        {
            if (entity == null) { return false; }
            lock (_syncRoot)
            {
                // List.Remove drops only the first occurrence, and this method returns true
                // whether or not the entity was present.
                _unitNameEntities.Remove(entity);
            }
            return true;
        }

        /// <summary>
        /// ユニットのコレクションから該当するユニットを削除します。
        /// </summary>
        /// <param name="id">ユニットＩＤです。</param>
        /// <returns>削除に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Remove(ushort id)
        {
            lock (_syncRoot)
            {
                // The method returns right after the first RemoveAt, so the cached count n is
                // never used after the list shrinks. For example, with two entries of ID 5, the
                // first is removed and the second stays.
                for (int i = 0, n = _unitNameEntities.Count; i < n; i++)
                {
                    UnitNameEntity item = _unitNameEntities[i];
                    if (item != null && item.ID == id)
                    {
                        _unitNameEntities.RemoveAt(i);
                        return true;
                    }
                }
                // False only when no non-null entry has the ID.
                return false;
            }
        }

        /// <summary>
        /// ユニットを取得します。
        /// </summary>
        /// <param name="id">ユニットＩＤです。</param>
        /// <returns>該当するユニットが存在しない場合は null を返却します。</returns>
        public UnitNameEntity Find(ushort id)
        {
            lock (_syncRoot)
            {
                UnitNameEntity result = null;
                // Scans in list order and stops at the first matching ID; null is returned when
                // nothing matches.
                for (int i = 0, n = _unitNameEntities.Count; i < n; i++)
                {
                    UnitNameEntity item = _unitNameEntities[i];
                    if (item != null && item.ID == id)
                    {
                        result = item;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// ユニットのコレクションをクリアします。
        /// </summary>
        private void ClearCollection()
        {
            // Called only from Clear, which already holds _syncRoot.
            _unitNameEntities.Clear();
        }
    }
}
