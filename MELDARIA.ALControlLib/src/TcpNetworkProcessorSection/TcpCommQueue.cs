/*
 * Holds TCP control commands in first-in, first-out order for use from several threads. Push, Pop
 * and Clear take one private lock around the queue, and Pop returns null instead of throwing when
 * nothing is queued. CreateCommandManager only builds a new command object, which the caller fills
 * and then passes to Push.
 */
namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    using System;
    using System.Collections.Generic;

    public sealed class TcpCommQueue
    {
        private object _lock;

        private Queue<TcpControlCommandManager> _queue;

        public bool IsEnable
        {
            get
            {
                // IsEnable depends only on the queue existing; the constructor creates it and the
                // shown code never sets it to null.
                if (this._queue == null)
                {
                    return false;
                }

                return true;
            }
        }

        public int QueueCount
        {
            get
            {
                // Count and IsEmpty read the queue without the lock, so treat their result as a
                // snapshot.
                if (this._queue == null)
                {
                    return 0;
                }

                return this._queue.Count;
            }
        }

        public bool IsEmpty
        {
            get
            {
                if (this._queue == null)
                {
                    return true;
                }
                
                if (this._queue.Count > 0)
                {
                    return false;
                }

                return true;
            }
        }

        public TcpCommQueue()
        {
            this._lock = new object();
            this._queue = new Queue<TcpControlCommandManager>();
        }

        public void Clear()
        {
            lock (this._lock)
            {
                if (!this.IsEnable)
                {
                    return;
                }
                
                this._queue.Clear();
            }
        }

        public bool Push(TcpControlCommandManager item)
        {
            // A null item is refused with false.
            if (item == null)
            {
                return false;
            }
            
            if (!this.IsEnable)
            {
                return false;
            }
            
            lock (this._lock)
            {
                this._queue.Enqueue(item);
            }

            return true;
        }

        public TcpControlCommandManager Pop()
        {
            if (!this.IsEnable)
            {
                return null;
            }
            
            lock (this._lock)
            {
                // Emptiness is checked inside the lock, so no other Pop can take the last item
                // between this check and the Dequeue.
                if (this.IsEmpty)
                {
                    return null;
                }

                TcpControlCommandManager commandManager;
                try
                {
                    commandManager = this._queue.Dequeue();
                }
                catch (Exception)
                {
                    // A failing Dequeue is also turned into a null result.
                    commandManager = null;
                }

                return commandManager;
            }            
        }

        /// <summary>
        /// TcpネットワークでのTCP制御用コマンドを生成
        /// </summary>
        /// <returns>TcpControlCommandManagerクラス</returns>
        public TcpControlCommandManager CreateCommandManager()
        {
            if (!this.IsEnable)
            {
                return null;
            }

            // The new command is not queued here; the caller must Push it.
            return new TcpControlCommandManager();
        }
    }
}
