/*
 * Keeps MachineEntity items in an ObservableCollection exposed as a read-only view.
 * CollectionChanged subscriptions are forwarded straight to the inner collection. Clear and Add
 * run their change inside the callback passed to WpfUtility.BeginInvoke at Normal priority, taking
 * the lock there. Because of this, the change need not be visible yet when the method returns.
 */
using System.Windows.Threading;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// ユニット入力を管理します。
    /// </summary>
    public sealed class MachineEntityManager
    {
        /// <summary>
        /// ユニットのコレクションを取得します。
        /// </summary>
        public ReadOnlyObservableCollection<MachineEntity> Collection
        {
            get;
            private set;
        }

        /// <summary>
        /// ユニットのコレクションです。
        /// </summary>
        private readonly ObservableCollection<MachineEntity> _machineEntities;

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Handlers attach to the inner collection itself, so they run on whichever thread
            // performs the Add or Clear.
            add { _machineEntities.CollectionChanged += value; }
            remove { _machineEntities.CollectionChanged -= value; }
        }

        /// <summary>
        /// 排他ロック用オブジェクトです。
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// MachineEntityManager クラスのコンストラクタです。
        /// </summary>
        public MachineEntityManager()
        {
            _machineEntities = new ObservableCollection<MachineEntity>();
            // The read-only wrapper shares the inner collection and also passes on its change
            // notifications.
            Collection = new ReadOnlyObservableCollection<MachineEntity>(_machineEntities);
        }

        /// <summary>
        /// ユニットのコレクションをクリアします。
        /// </summary>
        public void Clear()
        {
            // The collection is emptied inside the callback, not at the time of the call.
            WpfUtility.BeginInvoke(() =>
            {
                lock (_syncRoot)
                {
                    _machineEntities.Clear();
                }
            }, DispatcherPriority.Normal, null);
        }

        /// <summary>
        /// ユニットのコレクションにユニットを追加します。
        /// </summary>
        /// <param name="entity">追加するユニットのフォーマットです。</param>
        /// <returns>追加に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Add(MachineEntity entity)
        {
            // True means the add was handed to BeginInvoke, not that the entity is already in the
            // collection; only null returns false.
            if (entity == null) { return false; }
            WpfUtility.BeginInvoke(() => {
                lock (_syncRoot)
                {
                    _machineEntities.Add(entity);
                }
            }, DispatcherPriority.Normal, null);
            return true;
        }
    }
}
