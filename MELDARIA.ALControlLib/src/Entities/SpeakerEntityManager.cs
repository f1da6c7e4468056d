/*
 * Keeps a lock-protected list of speaker entities that supports adding, removing, lookup by ID and
 * pushing one delay group number to every entry. All changes and searches take the private
 * _syncRoot lock, while Collection gives callers a read-only view over the same list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// スピーカエンティティ一覧クラス。
    /// </summary>
    public sealed class SpeakerEntityManager
    {
        #region Private properties

        /// <summary>
        /// スピーカエンティティ一覧。
        /// </summary>
        private readonly List<SpeakerEntity> _speakerEntities;

        #endregion Private properties

        #region Public properties

        /// <summary>
        /// 外部参照用。
        /// </summary>
        public ReadOnlyCollection<SpeakerEntity> Collection { get; private set; }

        #endregion Public properties

        #region List lock object

        /// <summary>
        /// リスト操作スレッド競合同期化オブジェクト。
        /// </summary>
        private readonly object _syncRoot = new object();

        #endregion List lock object

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SpeakerEntityManager()
        {
            this._speakerEntities = new List<SpeakerEntity>();
            // ReadOnlyCollection wraps the list rather than copying it, so Collection always shows
            // the current contents; reading through it does not take _syncRoot.
            this.Collection = new ReadOnlyCollection<SpeakerEntity>(this._speakerEntities);
        }

        #region Public method

        /// <summary>
        /// 一覧の初期化処理。
        /// </summary>
        public void Clear()
        {
            lock (this._syncRoot)
            {
                this.ClearCollection();
            }
        }

        /// <summary>
        /// スピーカエンティティの追加。
        /// </summary>
        /// <param name="entity">スピーカエンティティ。</param>
        /// <returns>追加チェック。</returns>
        public bool Add(SpeakerEntity entity)
        {
            // null参照チェック。
            if (entity == null)
            {
                return false;
            }

            // No duplicate check is made, so the same entity, or two entities with the same ID,
            // can be added; Find then returns the one added first.
            lock (this._syncRoot)
            {
                // 指定スピーカの追加。
                this._speakerEntities.Add(entity);
            }

            return true;
        }

        /// <summary>
        /// スピーカエンティティの削除。
        /// </summary>
        /// <param name="entity">スピーカエンティティ。</param>
        /// <returns>削除チェック。</returns>
        public bool Remove(SpeakerEntity entity)
        {
            // null参照チェック。
            if (entity == null)
            {
                return false;
            }

            lock (this._syncRoot)
            {
                // 指定スピーカの削除。
                this._speakerEntities.Remove(entity);
            }

            // Returns true for any non-null argument, whether or not the entity was in the list.
            return true;
        }

        /// <summary>
        /// スピーカエンティティをIDを指定して取得。
        /// </summary>
        /// <param name="id">スピーカエンティティID。</param>
        /// <returns>スピーカエンティティ。</returns>
        public SpeakerEntity Find(ushort id)
        {
            SpeakerEntity value;
            lock (this._syncRoot)
            {
                SpeakerEntity entity = null;  // 戻り値用
                int count = this._speakerEntities.Count;
                // Linear scan in insertion order; the first entity whose ID matches wins, and null
                // is returned when none matches or the list is empty.
                for (int index = 0; index < count; index++)
                {
                    // Idをチェックして一致するものを返す。
                    var e = this._speakerEntities[index];
                    // Add rejects null, so no entry is null and e.ID needs no guard.
                    if (e.ID == id)
                    {
                        // 存在したので抜ける。
                        entity = e;
                        break;
                    }
                }

                // 戻り値。
                value = entity;
            }

            return value;
        }

        /// <summary>
        /// ディレイグループ番号の更新設定。
        /// </summary>
        /// <param name="group_no">ディレイグループ番号。</param>
        public void SetDelayGrouping(int group_no)
        {
            lock (this._syncRoot)
            {
                int count = this._speakerEntities.Count;
                // Every entity gets the same group number while the lock is held, so no Add or
                // Remove can interleave with the update.
                for (int index = 0; index < count; index++)
                {
                    var entity = this._speakerEntities[index];
                    entity.SetDelayGrouping(group_no);
                }
            }
        }

        #endregion Public method

        #region List edit method

        /// <summary>
        /// リストの初期化。
        /// </summary>
        private void ClearCollection()
        {
            // Takes no lock of its own; callers must hold _syncRoot, as Clear does.
            this._speakerEntities.Clear();
        }

        #endregion List edit method
    }
}
