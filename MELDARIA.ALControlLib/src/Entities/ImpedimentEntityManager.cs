/*
 * Keeps an ordered list of ImpedimentEntity objects in an ObservableCollection and exposes it only
 * through a read-only wrapper, so callers can watch changes but cannot edit the list. Changes go
 * through Add, AddFront, Remove, RemoveLog and Clear, and each of them locks a shared sync object;
 * Find scans the list under the same lock. AddImpediment builds an entity from a log's Id and
 * inserts it at the front, so the most recently added entries come first. CollectionChanged hands
 * subscriptions straight to the inner collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControlLib.ImpedimentProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ImpedimentEntityを管理するクラス
    /// </summary>
    public sealed class ImpedimentEntityManager
    {
        /// <summary>
        /// ユーザーに編集されないように使用するコレクション
        /// </summary>
        private readonly ObservableCollection<ImpedimentEntity> _impedimentEntities;

        /// <summary>
        /// 公開用の分
        /// </summary>
        public ReadOnlyObservableCollection<ImpedimentEntity> Collection { get; private set; }

        /// <summary>
        /// コレクションが変更されたときに発生するイベント
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Handlers attach directly to the inner collection, so they run synchronously on the
            // thread making the change, while that method still holds _syncRoot.
            add { _impedimentEntities.CollectionChanged += value; }
            remove { _impedimentEntities.CollectionChanged -= value; }
        }

        #region FIELD

        /// <summary>
        /// All mutating methods and Find lock on this object, but enumerating Collection does not
        /// take it.
        /// </summary>
        private readonly object _syncRoot = new object();

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ImpedimentEntityManager()
        {
            _impedimentEntities = new ObservableCollection<ImpedimentEntity>();
            // The wrapper is a view over the same underlying collection, so it shows every later
            // change without copying.
            Collection = new ReadOnlyObservableCollection<ImpedimentEntity>(_impedimentEntities);
        }

        /// <summary>
        /// すべてのImpedimentEntityを削除する
        /// </summary>
        public void Clear()
        {
            lock (_syncRoot)
            {
                ClearCollection();
            }
        }

        /// <summary>
        /// 新しいImpedimentEntityを作成して、先頭に追加する
        /// </summary>
        /// <param name="imp_log">障害ログ</param>
        /// <returns>追加が成功したか</returns>
        public bool AddImpediment(ImpLogInformation imp_log)
        {
            if (imp_log == null)
            {
                return false;
            }

            // Only the log's Id is carried into the new entity.
            ImpedimentEntity entity = new ImpedimentEntity(imp_log.Id);

            return AddFront(entity);
        }

        /// <summary>
        /// ImpedimentEntityを最後に追加する
        /// </summary>
        /// <param name="entity">追加するエンティティ</param>
        /// <returns>追加が成功したか</returns>
        public bool Add(ImpedimentEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                _impedimentEntities.Add(entity);
            }
            return true;
        }

        /// <summary>
        /// ImpedimentEntityを先頭に追加する
        /// </summary>
        /// <param name="entity">追加するエンティティ</param>
        /// <returns>追加が成功したか</returns>
        public bool AddFront(ImpedimentEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            // The count is read before the lock is taken. An empty list is handed to Add, which
            // appends. Otherwise Insert(0) places the entity before the current first item, so [B,
            // C] becomes [A, B, C].
            if (_impedimentEntities.Count <= 0)
            {
                return Add(entity);
            }

            lock (_syncRoot)
            {
                _impedimentEntities.Insert(0, entity);
            }
            return true;
        }

        /// <summary>
        /// ImpedimentEntityを削除する
        /// </summary>
        /// <param name="entity">削除するエンティティ</param>
        public bool Remove(ImpedimentEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                // Returns true even when the entity was not in the list, because the result of
                // Remove is ignored.
                _impedimentEntities.Remove(entity);
            }
            return true;
        }

        /// <summary>
        /// LogInformationを削除する
        /// </summary>
        /// <param name="log_info">削除するLogInformation</param>
        public bool RemoveLog(ImpLogInformation log_info)
        {
            if (log_info == null)
            {
                return false;
            }
            List<ImpedimentEntity> removeList;
            lock (_syncRoot)
            {
                // Matches are copied into a separate list first, because removing items while
                // Where is still enumerating the collection would throw. Every entity with that id
                // is removed, and the method returns true even when nothing matches.
                removeList = _impedimentEntities.Where(entity => entity.ID == log_info.Id).ToList();
                removeList.ForEach(entity => _impedimentEntities.Remove(entity));
            }
            return true;
        }

        /// <summary>
        /// 指定したIDのImpedimentEntityを取得する
        /// </summary>
        /// <param name="id">障害の通し番号</param>
        /// <returns>ImpedimentEntity、見つからない場合はnull</returns>
        public ImpedimentEntity Find(ulong id)
        {
            lock (_syncRoot)
            {
                ImpedimentEntity entity = null;
                ImpedimentEntity result = null;
                // Null entries are skipped and the scan stops at the first match from the front.
                // When ids are duplicated, the entity that sits nearest the front, usually the one
                // added last by AddFront, is returned.
                for (int i = 0, count = _impedimentEntities.Count; i < count; i++)
                {
                    entity = _impedimentEntities[i];
                    if (entity != null && entity.ID == id)
                    {
                        //見つかったら終了
                        result = entity;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// コレクションを空にする
        /// </summary>
        private void ClearCollection()
        {
            _impedimentEntities.Clear();
        }
    }
}
