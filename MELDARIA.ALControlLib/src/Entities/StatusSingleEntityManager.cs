/*
 * Keeps status-single entities in a lock-guarded list and publishes a read-only wrapper over that
 * same list. Collection therefore always shows the current contents but raises no change events.
 * Add rejects null, so lookups by ID never meet a null element.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MELDARIA.ALControlLib.Entities
{
    public  sealed class StatusSingleEntityManager
    {
        private readonly List<StatusSingleEntity> _statusSingleEntities;

        public ReadOnlyCollection<StatusSingleEntity> Collection { get; private set; }

        private readonly object _syncRoot = new object();

        public StatusSingleEntityManager()
        {
            _statusSingleEntities = new List<StatusSingleEntity>();
            this.Collection = new ReadOnlyCollection<StatusSingleEntity>(this._statusSingleEntities);
        }

        public void Clear()
        {
            lock (this._syncRoot)
            {
                _statusSingleEntities.Clear();
            }
        }

        public bool Add(StatusSingleEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (this._syncRoot)
            {
                _statusSingleEntities.Add(entity);
            }

            return true;
        }

        public bool Remove(StatusSingleEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            bool result;
            lock (this._syncRoot)
            {
                // Unlike Add, the result tells whether the entity was actually present.
                // List.Remove takes only the first occurrence.
                result = _statusSingleEntities.Remove(entity);
            }
            return result;
        }

        public StatusSingleEntity Find(ushort id)
        {
            StatusSingleEntity found;

            lock (this._syncRoot)
            {
                // Returns the first entity whose ID matches, or null when none does.
                found = _statusSingleEntities.FirstOrDefault(entity => entity.ID == id);
            }
            return found;
        }
    }
}
