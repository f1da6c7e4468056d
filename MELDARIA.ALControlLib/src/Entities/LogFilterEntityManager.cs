/*
 * Keeps a list of log filter entities behind a read-only view. Add, both Remove overloads, Find
 * and Clear each take the private _syncRoot lock. Collection wraps the same list rather than a
 * copy, so it shows every change without being rebuilt. Lookups by ID act on the first matching
 * entry only. Origin holds a WorkMemoryLogConfigure that this class sets to null in the
 * constructor and otherwise only stores.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ログフィルター設定を管理します。
    /// </summary>
    public sealed class LogFilterEntityManager
    {
        /// <summary>
        /// ユニットのコレクションを取得します。
        /// </summary>
        public ReadOnlyCollection<LogFilterEntity> Collection
        {
            get;
            private set;
        }

        /// <summary>
        /// ユニットのコレクションです。
        /// </summary>
        private readonly List<LogFilterEntity> _logFilterEntities;

        /// <summary>
        /// Starts as null; nothing in this class reads it.
        /// </summary>
        public WorkMemoryLogConfigure Origin
        {
            get;
            set;
        }

        /// <summary>
        /// 排他ロック用オブジェクトです。
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// LogFilterEntityManager クラスのコンストラクタです。
        /// </summary>
        public LogFilterEntityManager()
        {
            Origin = null;
            _logFilterEntities = new List<LogFilterEntity>();
            // ReadOnlyCollection wraps the list without copying it, so later Add and Remove calls
            // show through Collection.
            Collection = new ReadOnlyCollection<LogFilterEntity>(_logFilterEntities);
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
        public bool Add(LogFilterEntity entity)
        {
            // Null is refused, but duplicates are not checked, so the same entity can be added
            // more than once.
            if (entity == null) { return false; }
            lock (_syncRoot)
            {
                _logFilterEntities.Add(entity);
            }
            return true;
        }

        /// <summary>
        /// ユニットのコレクションから該当するユニットエンティティを削除します。
        /// </summary>
        /// <param name="entity">削除するユニットのフォーマットです。</param>
        /// <returns>削除に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Remove(LogFilterEntity entity)
        {
            if (entity == null) { return false; }
            lock (_syncRoot)
            {
                // List.Remove drops only the first occurrence, and this method returns true
                // whether or not the entity was present.
                _logFilterEntities.Remove(entity);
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
                // never used after the list shrinks. Any later entries with the same ID stay in
                // the list.
                for (int i = 0, n = _logFilterEntities.Count; i < n; i++)
                {
                    LogFilterEntity item = _logFilterEntities[i];
                    // Null entries are skipped rather than dereferenced.
                    if (item != null && item.ID == id)
                    {
                        _logFilterEntities.RemoveAt(i);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// ユニットを取得します。
        /// </summary>
        /// <param name="id">ユニットＩＤです。</param>
        /// <returns>該当するユニットが存在しない場合は null を返却します。</returns>
        public LogFilterEntity Find(ushort id)
        {
            lock (_syncRoot)
            {
                LogFilterEntity result = null;
                // Scans in list order and keeps the first entry whose ID matches; if none matches,
                // the result stays null.
                for (int i = 0, n = _logFilterEntities.Count; i < n; i++)
                {
                    LogFilterEntity item = _logFilterEntities[i];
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
            _logFilterEntities.Clear();
        }
    }
}
