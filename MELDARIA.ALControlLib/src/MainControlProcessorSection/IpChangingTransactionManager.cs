/*
 * Tracks pending IP-change requests as an ordered queue of transaction records plus a list of
 * device IDs. Creating a transaction appends to both lists, but PopTransaction and
 * RemoveTransactionInformation remove only from the record list, so device IDs remain until Clear.
 * Methods that change or index the lists run under one lock, while the count properties read
 * without it. TransactionStatus holds a TransactionStatusENUM value as a ushort and starts at
 * Idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed class IpChangingTransactionManager
    {
        internal enum TransactionStatusENUM
        {
            Idle,
            IPChanging,
            Scanning,
        }
        public ushort TransactionStatus { get; set; }

        /// <summary>
        /// True whenever the record list exists, which the constructor always ensures.
        /// </summary>
        public bool IsEnable
        {
            get
            {
                if (_list != null)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// True while any transaction record remains; IsAllTransactionComplete and IsEmpty return
        /// the opposite value.
        /// </summary>
        public bool IsBusyTransaction
        {
            get
            {
                if (_list.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }
        public bool IsAllTransactionComplete
        {
            get
            {
                if (_list.Count > 0)
                {
                    return false;
                }

                return true;
            }
        }
        public bool IsEmpty
        { 
            get 
            {
                if (_list.Count > 0)
                {
                    return false;
                }

                return true;
            } 
        }
        public int TransactionCount
        {
            get
            {
                return _list.Count;
            }
        }
        /// <summary>
        /// Returns the live device list, so callers see later changes and can modify it directly.
        /// </summary>
        public List<ushort> TransactionDevices
        {
            get
            {
                return _devices;
            }
        }
        private object _lock;
        private List<ushort> _devices;
        private List<IpChangingTransactionInformation> _list;

        public IpChangingTransactionManager()
        {
            _lock = new object();
            _devices = new List<ushort>();
            _list = new List<IpChangingTransactionInformation>();

            TransactionStatus = (ushort)TransactionStatusENUM.Idle;
        }

        public void Clear()
        {
            lock (_lock)
            {
                ClearCore();
            }
        }

        /// <summary>
        /// Appends to the end, so records come out of PopTransaction in creation order.
        /// </summary>
        public IpChangingTransactionInformation CreateNewTransactionInformation(ushort device_id, uint request_id)
        {
            lock (_lock)
            {
                if (IsEnable == false)
                {
                    return null;
                }

                IpChangingTransactionInformation transactionInfo = new IpChangingTransactionInformation(device_id, request_id);
                _list.Add(transactionInfo);
                _devices.Add(device_id);

                return transactionInfo;
            }
        }

        public IpChangingTransactionInformation GetTransaction(int index)
        {
            lock (_lock)
            {
                if (IsEnable == false)
                {
                    return null;
                }

                if (index < 0 || index >= _list.Count)
                {
                    return null;
                }

                return _list[index];
            }
        }

        /// <summary>
        /// Removes and returns the oldest record; null when the queue is empty.
        /// </summary>
        public IpChangingTransactionInformation PopTransaction()
        {
            lock (_lock)
            {
                if (IsEnable == false)
                {
                    return null;
                }

                if (IsEmpty == true)
                {
                    return null;
                }

                IpChangingTransactionInformation info = _list[0];
                _list.RemoveAt(0);

                return info;
            }
        }

        /// <summary>
        /// Removes only the first record with a matching request ID. Breaking right after RemoveAt
        /// keeps the loop from indexing past the shortened list.
        /// </summary>
        public void RemoveTransactionInformation(uint request_id)
        {
            lock(_lock)
            {
                if (IsEnable == false)
                {
                    return;
                }

                int count = _list.Count;
                for (int i = 0; i < count; i++)
                {
                    IpChangingTransactionInformation item = _list[i];
                    if (item != null)
                    {
                        if (item.RequestId == request_id)
                        {
                            _list.RemoveAt(i);

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects the caller to hold the lock; clears both the device list and the record list.
        /// </summary>
        private void ClearCore()
        {
            if (IsEnable == false)
            {
                return;
            }

            _devices.Clear();
            _list.Clear();
        }
    }
}
