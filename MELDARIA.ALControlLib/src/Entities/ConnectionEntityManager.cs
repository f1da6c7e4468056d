/*
 * Keeps a list of connection entities that outside code can watch through a read-only observable
 * view, while only this class adds or clears items. Additions and clearing are serialized on one
 * lock.
 */
namespace MELDARIA.ALControlLib.Entities
{
    using System.Collections.ObjectModel;

    public sealed class ConnectionEntityManager
    {
        private readonly ObservableCollection<ConnectionEntity> _connectionEntities;

        /// <summary>
        /// Wraps the same underlying collection, so changes made through Add and Clear show up here
        /// and raise its change notifications.
        /// </summary>
        public ReadOnlyObservableCollection<ConnectionEntity> Collection{ get; private set; }

        public ConnectionEntityManager()
        {
            this._connectionEntities = new ObservableCollection<ConnectionEntity>();
            this.Collection = new ReadOnlyObservableCollection<ConnectionEntity>(this._connectionEntities);

        }

        private readonly object _syncRoot = new object();
        public void Clear()
        {
            lock (this._syncRoot)
            {
                this.ClearCollection();
            }
        }

        /// <summary>
        /// A null entity is refused with false. Duplicates are not checked, so the same entity can
        /// be added twice.
        /// </summary>
        public bool Add(ConnectionEntity entity)
        {
            if (entity == null)
            {
                return false;
            }
            lock (this._syncRoot)
            {
                this._connectionEntities.Add(entity);
            }
            return true;
        }

        private void ClearCollection()
        {
            this._connectionEntities.Clear();
        }
    }
}
