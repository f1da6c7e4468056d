/*
 * Keeps a list of communication detail entities behind a private lock and shows it to observers as
 * a read-only observable view. Add, Remove, Clear and Find each hold _syncRoot around a single
 * list operation. Collection wraps the same list and reflects every change without taking the lock
 * itself.
 */
using System.Collections.ObjectModel;
using System.Linq;


namespace MELDARIA.ALControlLib.Entities
{
    #region CommunicationDetailEntityManager
    /// <summary>
    /// 通信詳細エンティティ管理クラス
    /// </summary>
    public sealed class CommunicationDetailEntityManager
    {
        /// <summary>
        /// 通信詳細エンティティリスト
        /// </summary>
        private readonly ObservableCollection<CommunicationDetailEntity> _communicationDetailEntities;

        /// <summary>
        /// 通信詳細エンティティリスト
        /// </summary>
        public ReadOnlyObservableCollection<CommunicationDetailEntity> Collection { get; private set; }

        /// <summary>
        /// アダプタリストアクセス用オブジェクト
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommunicationDetailEntityManager()
        {
            this._communicationDetailEntities = new ObservableCollection<CommunicationDetailEntity>();
            // The read-only wrapper sits over the same list, so it shows later additions and
            // removals and raises their change notifications, but it offers no way to modify the
            // list.
            this.Collection = new ReadOnlyObservableCollection<CommunicationDetailEntity>(this._communicationDetailEntities);
        }

        /// <summary>
        /// エンティティリストをクリアする
        /// </summary>
        public void Clear()
        {
            lock (this._syncRoot)
            {
                this._communicationDetailEntities.Clear();
            }
        }

        /// <summary>
        /// 通信詳細エンティティをリストに追加する
        /// </summary>
        /// <param name="entity">リストに追加する通信詳細エンティティ</param>
        /// <returns>true：成功、false：失敗</returns>
        public bool Add(CommunicationDetailEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (this._syncRoot)
            {
                // There is no duplicate check, so the same entity can be added more than once.
                this._communicationDetailEntities.Add(entity);
            }

            return true;
        }

        /// <summary>
        /// 通信詳細エンティティリストから通信詳細エンティティを削除する
        /// </summary>
        /// <param name="entity">リストから削除する通信詳細エンティティ</param>
        /// <returns>true：成功、false：失敗</returns>
        public bool Remove(CommunicationDetailEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            bool result;
            lock (this._syncRoot)
            {
                // ObservableCollection.Remove takes out only the first matching occurrence and
                // returns false when there is none.
                result = this._communicationDetailEntities.Remove(entity);
            }

            return result;
        }

        /// <summary>
        /// 通信詳細エンティティをリストから検索する
        /// </summary>
        /// <param name="id">検索する通信詳細エンティティのID</param>
        /// <returns>引数に指定した通信詳細エンティティと一致する完結アイテム。見つからない場合は null。</returns>
        public CommunicationDetailEntity Find(ushort id)
        {
            CommunicationDetailEntity value;
            lock (this._syncRoot)
            {
                // Returns the first entity whose ID matches, or null when none does, including
                // when the list is empty.
                value = this._communicationDetailEntities.FirstOrDefault(entity => entity.ID == id);
            }

            return value;
        }


    }
    #endregion CommunicationDetailEntityManager

}
