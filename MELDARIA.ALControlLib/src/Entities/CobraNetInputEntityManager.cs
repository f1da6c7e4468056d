/*
 * Keeps a list of CobraNet input entities and guards every mutation and lookup with one private
 * lock. Collection is a read-only wrapper over that same list, so it reflects adds and removes
 * immediately, but reading through it does not take the lock. Null entities are rejected,
 * duplicates are not checked, and Find returns the earliest entity added that matches an ID.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    ///  コブラネット入力Entityのコレクションを管理するクラス
    /// </summary>
    public sealed class CobraNetInputEntityManager
    {
        private readonly List<CobraNetInputEntity> _cobraNetInputEntities;
        /// <summary>
        /// Collection wraps the live list rather than a copy, so callers see later changes but
        /// cannot modify the list themselves.
        /// </summary>
        public ReadOnlyCollection<CobraNetInputEntity> Collection { get; private set; }

        private readonly object _syncRoot = new object();

        public CobraNetInputEntityManager()
        {
            _cobraNetInputEntities = new List<CobraNetInputEntity>();
            Collection = new ReadOnlyCollection<CobraNetInputEntity>(_cobraNetInputEntities);
            
        }

        /// <summary>
        /// Entityコレクションをクリアする
        /// </summary>
        public void Clear()
        {
            lock (this._syncRoot)
            {
                this._cobraNetInputEntities.Clear();
            }
        }

        /// <summary>
        /// Entityのコレクションに、指定したEntityを追加する
        /// </summary>
        /// <param name="entity">追加するEntity</param>
        /// <returns>Entityを追加できたときはtrue、Entityってが不正で追加できなかったときはfalse</returns>
        public bool Add(CobraNetInputEntity entity)
        {
            // A null entity is rejected before the lock is taken, so the list never holds null.
            if (entity == null)
            {
                return false;
            }
            lock (this._syncRoot)
            {
                // There is no duplicate check, so the same entity or the same ID can be added
                // twice.
                _cobraNetInputEntities.Add(entity);
                return true;
            }
        }

        /// <summary>
        /// Entityのコレクションから、指定したEntityを削除する
        /// </summary>
        /// <param name="entity">削除するEntity</param>
        /// <returns>Entityを削除できたときはtrue</returns>
        public bool Remove(CobraNetInputEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                // List.Remove removes only the first equal occurrence and returns false when the
                // entity is not present.
                return _cobraNetInputEntities.Remove(entity);
            }
        }

        /// <summary>
        /// 指定した識別子にマッチするEntityを取得する。
        /// </summary>
        /// <note>管理データベースが正常な場合、どのスピーカーであれ指定した識別子にマッチするEntityは一つしか無い。</note>
        /// <param name="id">機器識別子</param>
        /// <returns>指定した識別子に一致するEntityを返す</returns>
        public CobraNetInputEntity Find(ushort id)
        {
            lock (_syncRoot)
            {
                // Returns null when no entity has the ID. With duplicate IDs, it returns the one
                // added first.
                return _cobraNetInputEntities.
                    FirstOrDefault(entity => entity.ID == id);
            }
        }
    }
}
