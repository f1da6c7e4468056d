/*
 * Keeps stack-link entities in an ordered list guarded by a lock, and exposes them through a
 * read-only observable view that wraps the same collection. Because the view wraps rather than
 * copies, every Add, Remove and Clear made here shows up in Collection and raises its change
 * notifications. Add refuses null, so the list never holds a null entry. Lookups either scan by ID
 * or take the first entry as the default.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.Entities
{
    public  sealed class StackLinkEntityManager
    {
        private readonly ObservableCollection<StackLinkEntity> _stackLinkEntities;

        public ReadOnlyObservableCollection<StackLinkEntity> Collection { get; private set; }

        private readonly object _syncRoot = new object();

        public StackLinkEntityManager()
        {
            this._stackLinkEntities = new ObservableCollection<StackLinkEntity>();
            this.Collection = new ReadOnlyObservableCollection<StackLinkEntity>(this._stackLinkEntities);
        }

        public void Clear()
        {
            lock (this._syncRoot)
            {
                this.ClearCollection();
            }
        }

        /// <summary>
        /// Only null is refused. The same entity can be added more than once, and Find then returns
        /// its earliest position.
        /// </summary>
        public bool Add(StackLinkEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (this._syncRoot)
            {
                this._stackLinkEntities.Add(entity);
            }

            return true;
        }

        /// <summary>
        /// Returns true for any non-null entity, even one that was never in the list. When an
        /// entity was added twice, only its first occurrence is removed.
        /// </summary>
        public bool Remove(StackLinkEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (this._syncRoot)
            {
                this._stackLinkEntities.Remove(entity);
            }

            return true;
        }

        public StackLinkEntity Find(ushort id)
        {
            StackLinkEntity ret_val = null;

            lock (this._syncRoot)
            {
                int item_size = this._stackLinkEntities.Count;
                for (int i = 0; i < item_size; ++i)
                {
                    var item = this._stackLinkEntities[i];
                    if (item != null && item.ID == id)
                    {
                        ret_val = item;
                        break;
                    }
                }
            }
            return ret_val;
        }

        /// <summary>
        /// The default is simply the earliest entity still present, at position 0. Returns null
        /// when the list is empty.
        /// </summary>
        public StackLinkEntity GetDefaultStackLinkEntity()
        {
            lock (this._syncRoot)
            {
                if (this._stackLinkEntities.Count <= 0)
                {
                    return null;
                }

                return this._stackLinkEntities[0];
            }
        }

        private void ClearCollection()
        {
            this._stackLinkEntities.Clear();
        }
    }
}
