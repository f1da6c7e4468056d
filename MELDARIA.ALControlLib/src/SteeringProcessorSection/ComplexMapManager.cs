/*
 * Holds a list of complex map entries guarded by one lock object. Prepare throws away the current
 * list and builds a given number of fresh entries, and GetComplexMap returns an entry by index, or
 * null when the index is out of range. StartLock and EndLock let a caller hold the same lock
 * across several calls.
 */
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    public sealed class ComplexMapManager
    {
        //--------------------------------------------------------------------------------
        public readonly object _syncLock = new object();

        private readonly List<ComplexMapInformation> _manager = new List<ComplexMapInformation>();

        public int ComplexMapCount
        {
            // Read without taking the lock when called from outside, so the value can be stale
            // while another thread is inside Prepare.
            get { return _manager.Count; }
        }

        /// <summary>
        /// Uses the same monitor as the lock blocks; because a monitor can be re-entered by the
        /// same thread, a caller between StartLock and EndLock can still call the other methods,
        /// and EndLock must run on the thread that called StartLock.
        /// </summary>
        public void StartLock()
        {
            System.Threading.Monitor.Enter(_syncLock);
        }

        public void EndLock()
        {
            System.Threading.Monitor.Exit(_syncLock);
        }

        public void Clear()
        {
            lock (_syncLock)
            {
                ClearList();
            }
        }

        public void Prepare(int map_num)
        {
            lock (_syncLock)
            {
                CreateMapList(map_num);
            }
        }

        //--------------------------------------------------------------------------------
        public ComplexMapInformation GetComplexMap(int index)
        {
            lock (_syncLock)
            {
                // The range is checked under the lock; for example, with three maps, index 3 or -1
                // returns null.
                if( index < 0 || index >= ComplexMapCount )
                    return null;

                return _manager[index];
            }
        }

        //--------------------------------------------------------------------------------
        private void ClearList()
        {
            _manager.Clear();
        }

        private void CreateMapList(int map_num)
        {
            // Existing entries are discarded, so earlier references no longer belong to the list;
            // a map_num of zero or less leaves it empty.
            ClearList();

            for (int i = 0; i < map_num; i++)
            {
                ComplexMapInformation entity = new ComplexMapInformation();
                _manager.Add(entity);
            }
        }
    }
}
