/*
 * Keeps the list of communication unit entities. Add, Remove and Clear change a private observable
 * collection under one lock. Collection gives callers a read-only view of that same collection,
 * which reflects each change and passes on its notifications.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace MELDARIA.ALControlLib.Entities {
    /// <summary>
    /// 通信ユニットを集約するコレクションインスタンスの操作を行うクラスです。
    /// </summary>
    public sealed class CommunicationUnitEntityManager {

        #region フィールド
        /// <summary>
        /// Backing list, changed only inside lock(_syncRoot); code outside this class sees it
        /// through Collection.
        /// </summary>
        private readonly ObservableCollection<CommunicationUnitEntity> _communicationUnitEntities;
        private readonly object _syncRoot = new object();
        #endregion
        #region プロパティ
        /// <summary>
        /// 読み取り専用のコレクションを取得するプロパティです。
        /// </summary>
        public ReadOnlyObservableCollection<CommunicationUnitEntity> Collection {
            get;
            private set;
        }
        #endregion

        #region 構築
        /// <summary>
        /// 新しいインスタンスを構築します。
        /// </summary>
        public CommunicationUnitEntityManager() {
            this._communicationUnitEntities = new ObservableCollection<CommunicationUnitEntity>();
            // The wrapper is created once over the backing list, so it never needs replacing when
            // items change.
            this.Collection = new ReadOnlyObservableCollection<CommunicationUnitEntity>( this._communicationUnitEntities );
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 全ての項目を削除します。
        /// </summary>
        public void Clear() {
            lock ( this._syncRoot ) {
                this._communicationUnitEntities.Clear();
            }
        }

        /// <summary>
        /// 通信ユニットエンティティを追加します。
        /// </summary>
        /// <param name="entity">追加する通信ユニットエンティティ</param>
        /// <returns>失敗した場合はfalse、成功した場合はtrue</returns>
        public bool Add( CommunicationUnitEntity entity ) {
            // Null is refused with false; duplicates are not checked, so the same entity or ID can
            // be added twice.
            if ( entity == null ) {
                return ( false );
            }
            lock ( this._syncRoot ) {
                this._communicationUnitEntities.Add( entity );
            }
            return ( true );
        }

        /// <summary>
        /// 通信ユニットエンティティを削除します。
        /// </summary>
        /// <param name="entity">削除する通信ユニットエンティティ</param>
        /// <returns>失敗した場合はfalse、成功した場合はtrue</returns>
        public bool Remove( CommunicationUnitEntity entity ) {
            if ( entity == null ) {
                return ( false );
            }
            lock ( this._syncRoot ) {
                // Returns false when the entity is not in the list.
                return ( this._communicationUnitEntities.Remove( entity ) );
            }
        }

        /// <summary>
        /// IDからCommunicationUnitEntityを取得します。
        /// </summary>
        /// <param name="id">検索するID</param>
        /// <returns>指定したIDのCommunicationUnitEntity</returns>
        public CommunicationUnitEntity Find( ushort id ) {
            CommunicationUnitEntity result;
            lock ( this._syncRoot ) {
                // Returns the first entity with a matching ID, or null when none matches; with
                // duplicate IDs the later ones are never found.
                result = this._communicationUnitEntities.FirstOrDefault( ( entity ) => {
                    return ( entity.ID == id );
                } );
            }
            return result;
        }
        #endregion
    }
}
