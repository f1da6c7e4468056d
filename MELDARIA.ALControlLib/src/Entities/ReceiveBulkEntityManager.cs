using System;
using System.Linq;
using System.Windows.Threading;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ユニット入力を管理します。
    /// </summary>
    public sealed class ReceiveBulkEntityManager
    {
        /// <summary>
        /// ユニットのコレクションを取得します。
        /// </summary>
        public ReadOnlyObservableCollection<ConnectionEntity> Collection
        {
            get;
            private set;
        }

        /// <summary>
        /// ユニットのコレクションです。
        /// </summary>
        private readonly ObservableCollection<ConnectionEntity> _receiveBulkEntities;

        /// <summary>
        /// Forwards subscriptions straight to the inner collection, so handlers see every change.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _receiveBulkEntities.CollectionChanged += value; }
            remove { _receiveBulkEntities.CollectionChanged -= value; }
        }

        /// <summary>
        /// 排他ロック用オブジェクトです。
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// ReceiveBulkEntityManager クラスのコンストラクタです。
        /// </summary>
        public ReceiveBulkEntityManager()
        {
            _receiveBulkEntities = new ObservableCollection<ConnectionEntity>();
            // The wrapper is a live view over the inner collection.
            Collection = new ReadOnlyObservableCollection<ConnectionEntity>(_receiveBulkEntities);
        }

        /// <summary>
        /// ユニットのコレクションをクリアします。
        /// </summary>
        public void Clear()
        {
            // Clearing is marshalled through WpfUtility.Invoke; the lock is taken only inside
            // the marshalled action, so it is not held while waiting for that call to return.
            Action action = () => { lock (_syncRoot) { ClearCollection(); } };
            WpfUtility.Invoke(action, DispatcherPriority.Normal, null);
        }

        /// <summary>
        /// ユニットのコレクションにユニットを追加します。
        /// </summary>
        /// <param name="entity">追加するユニットのフォーマットです。</param>
        /// <returns>追加に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Add(ConnectionEntity entity)
        {
            if (entity == null) { return false; }
            lock (_syncRoot)
            {
                // Adds on the caller's thread, unlike Clear.
                _receiveBulkEntities.Add(entity);
            }
            return true;
        }

        /// <summary>
        /// ユニットのコレクションから該当するユニットを削除します。
        /// </summary>
        /// <param name="deviceId">ユニットＩＤです。</param>
        /// <returns>削除に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Remove(ushort deviceId)
        {
            lock (_syncRoot)
            {
                // SingleOrDefault throws when two entries share the ID; with no match, Remove gets
                // null and nothing changes.
                ConnectionEntity entity = _receiveBulkEntities.SingleOrDefault(item => item.ID == deviceId);
                _receiveBulkEntities.Remove(entity);
            }
            // Always true, whether or not an entry was removed.
            return true;
        }

        /// <summary>
        /// ユニットのコレクションをクリアします。
        /// </summary>
        private void ClearCollection()
        {
            _receiveBulkEntities.Clear();
        }
    }
}
