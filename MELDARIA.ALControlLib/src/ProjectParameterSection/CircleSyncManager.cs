/*
 * Keeps a collection of SyncSpkInformation items for speaker synchronization. Add, remove, clear
 * and copy each hold the collection's SyncRoot lock while they change it. ListCopy replaces the
 * whole contents with new copies of another manager's items.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// Spk同期管理クラス
    /// </summary>
    public sealed class CircleSyncManager
    {
        public SynchronizedCollection<SyncSpkInformation> ListSyncSpkInformation { get; private set; }

        public CircleSyncManager()
        {
            // The collection must exist before SetDefault runs, because SetDefault clears it.
            ListSyncSpkInformation = new SynchronizedCollection<SyncSpkInformation>();
            SetDefault();
        }
        public void SetDefault()
        {
            ListClear();
        }
        public Boolean ListAdd(SyncSpkInformation Item)
        {
            // A null item is rejected with false. Duplicates are not checked, so the same item can
            // be added more than once.
            if (Item == null) { return false; }
            Boolean result;
            lock (ListSyncSpkInformation.SyncRoot)
            {
                ListSyncSpkInformation.Add(Item);
                result = true;
            }
            return result;
        }
        public Boolean ListRemove(SyncSpkInformation Item)
        {
            if (Item == null) { return false; }
            Boolean result;
            lock (ListSyncSpkInformation.SyncRoot)
            {
                // Returns whatever the collection's Remove reports, so removing an item that is
                // absent gives false.
                result = ListSyncSpkInformation.Remove(Item);
            }
            return result;
        }
        private void ListClear()
        {
            lock (ListSyncSpkInformation.SyncRoot)
            {
                ListSyncSpkInformation.Clear();
            }
        }
        /// <summary>
        /// ListClear and ListAdd take SyncRoot again while this lock is held; Monitor locks are
        /// re-entrant on the same thread, so the nested locks do not block.
        /// </summary>
        public Boolean ListCopy(CircleSyncManager parameterClass)
        {
            if (parameterClass == null) { return false; }
            lock (ListSyncSpkInformation.SyncRoot)
            { 
                ListClear();
                SynchronizedCollection<SyncSpkInformation> list = parameterClass.ListSyncSpkInformation;
                for (int cnt = 0; cnt < parameterClass.ListSyncSpkInformation.Count; cnt++)
                {
                    // Each source item is copied into a new SyncSpkInformation, so the two
                    // managers do not share item objects.
                    SyncSpkInformation SyncSpkInformation = new SyncSpkInformation();
                    if (SyncSpkInformation.Copy(list[cnt]))
                    {
                        ListAdd(SyncSpkInformation);
                    }
                    else
                    {
                        // The first failed item copy ends the method, leaving in place the items
                        // already added.
                        return false;
                    }
                }
            }
            return true;
        }
    }

}
