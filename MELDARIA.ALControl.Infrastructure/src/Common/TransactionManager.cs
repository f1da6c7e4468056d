/*
 * Tracks pending communication transactions by ID and drops those that never complete. Register
 * stores an ID with its type and a countdown of TIMEOUT_COUNT ticks, and starts a repeating
 * 10-second timer. Unregister removes the ID once the transaction completes. On each tick, every
 * countdown drops by one; entries that reach zero are removed and reported through
 * ModelFacade.RaiseTransactionTimeout, and the timer stops once the table is empty. Every access
 * to the table locks on it, because the timer's Elapsed handler runs on a thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;
using MELDARIA.ALControl.Infrastructure.Models;

namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// 通信トランザクションを管理
    /// </summary>
    public sealed class TransactionManager
    {
        /// <summary>
        /// Lower numbers rank first in TopPriorityTransactionType, so EQ, fader and power settings
        /// (1) win over the simulation requests (255, 256). A type missing from this table (the
        /// library raises only such types) ranks after every listed type.
        /// </summary>
        static readonly Dictionary<TransactionTypeENUM, uint> _transactionPriorities = new Dictionary<TransactionTypeENUM, uint>()
        {
            { TransactionTypeENUM.SetLogicoPosSetting, 10 },
            { TransactionTypeENUM.SyncLogicoPosSetting, 10 },
            { TransactionTypeENUM.SetLogicoArrayModeSetting, 2 },
            { TransactionTypeENUM.SyncLogicoArrayModeSetting, 2 },
            { TransactionTypeENUM.SetDSPSetting, 2 },
            { TransactionTypeENUM.SetArrayQuantity, 2 },
            { TransactionTypeENUM.SetAudioSetting, 2 },
            { TransactionTypeENUM.AllInit, 2 },
            { TransactionTypeENUM.SetArraySimulation, 2 },
            { TransactionTypeENUM.SetDSPSimulation, 2 },
            { TransactionTypeENUM.SetAreaSetAudioEngine, 2 },
            { TransactionTypeENUM.SetConnectedArrayDataInfo, 2 },
            { TransactionTypeENUM.SetAutoSimulation, 256 },
            { TransactionTypeENUM.SetManualSimulation, 256 },
            { TransactionTypeENUM.SimulationStop, 255 },
            { TransactionTypeENUM.BandySetting, 2 },
            { TransactionTypeENUM.ArraySetting, 2 },
            { TransactionTypeENUM.EQSetting, 1 },
            { TransactionTypeENUM.FaderSetting, 1 },
            { TransactionTypeENUM.PowerSetting, 1 },
            { TransactionTypeENUM.SoftLimiter, 5 },
            { TransactionTypeENUM.ShowArrayModelInfo, 10 }
        };

        /// <summary>
        /// Milliseconds between timer ticks; with TIMEOUT_COUNT of 30, a transaction is dropped
        /// after 30 ticks, between 290 and 300 seconds after registration depending on where the
        /// running timer's cycle stands.
        /// </summary>
        private const int TIMEOUT_INTERVAL = 10000;
        private const int TIMEOUT_COUNT = 30;
        /// <summary>
        /// The single shared instance, created when the type is first used; the private constructor
        /// keeps callers from making others.
        /// </summary>
        public static TransactionManager Instance = new TransactionManager();
        
        private readonly System.Timers.Timer _timer = new Timer(TIMEOUT_INTERVAL);
        /// <summary>
        /// Pending transactions keyed by ID; it is both the lock object and the only state the
        /// timer and public members share.
        /// </summary>
        private readonly Dictionary<uint, TransactionData> _transactions = new Dictionary<uint, TransactionData>();

        #region PublicField
        /// <summary>
        /// Returns the pending type with the smallest priority number. It yields
        /// (TransactionTypeENUM)int.MaxValue when nothing is pending.
        /// </summary>
        public TransactionTypeENUM TopPriorityTransactionType
        {
            get
            {
                // The query below enumerates the table, so it runs under the same lock that
                // Register, Unregister and the timer take.
                lock (_transactions)
                {
                    if (_transactions.Count == 0)
                        return (TransactionTypeENUM)int.MaxValue;

                    try
                    {
                        // The group join gives each pending transaction its table priority, or
                        // uint.MaxValue if unlisted; for example, pending FaderSetting (1) and
                        // SetAutoSimulation (256) yield FaderSetting.
                        var orderedTypes = from data in _transactions.Values
                                           join pair in _transactionPriorities
                                               on data.Type equals pair.Key into pairs
                                           select new
                                           {
                                               type = data.Type,
                                               priority = pairs.Select(pair => pair.Value).DefaultIfEmpty(uint.MaxValue).First()
                                           }
                                               into typePriority
                                               orderby typePriority.priority
                                               select typePriority.type;
                        // OrderBy is stable, so equal priorities keep the pending list's order.
                        return orderedTypes.First();
                    }
                    catch
                    {
                        // Any failure in the query is reported as the same sentinel used for an
                        // empty table.
                        return (TransactionTypeENUM)int.MaxValue;
                    }
                }
            }
        }

        public IEnumerable<TransactionTypeENUM> TransactionList
        {
            get
            {
                lock (_transactions)
                {
                    // ToList copies the distinct types while the lock is held, so callers can
                    // enumerate the result after the lock is released without seeing later
                    // changes.
                    return _transactions.Select(
                        item => item.Value.Type).Distinct().ToList();
                }
            }
        }
        #endregion

        /// <summary>
        /// AutoReset keeps the timer firing every interval until Stop; it is not started here, only
        /// on the first Register.
        /// </summary>
        private TransactionManager()
        {
            _timer.AutoReset = true;
            _timer.Elapsed += (sender, e) => TimerElapsed();
        }

        #region PublicMethod
        /// <summary>
        /// トランザクションを登録
        /// </summary>
        /// <param name="id"></param>
        public void Register(uint id, TransactionTypeENUM type)
        {
            lock (_transactions)
            {
                // A duplicate ID leaves the existing entry and its countdown untouched and does
                // not restart anything.
                if (_transactions.ContainsKey(id))
                {
                    string.Format("(Transaction ID = [{0}]) -> Register Error. Already Existed.", id);
                    return;
                }

                _transactions[id] = new TransactionData(id, type, TIMEOUT_COUNT);
                // The timer runs only while something is pending; it starts here when the table
                // goes from empty to one entry.
                if (!_timer.Enabled)
                {
                    _timer.Start();
                }
            }
        }

        /// <summary>
        /// トランザクションの登録を解除
        /// </summary>
        /// <param name="id"></param>
        public void Unregister(uint id)
        {
            lock (_transactions)
            {
                // Removing an unknown ID changes nothing, but the emptiness check below still
                // runs.
                if (_transactions.Remove(id) == false)
                {
                    string.Format("(Transaction ID = [{0}]) -> Unregist Error. Not Existed.", id);
                }

                // Stopping on an empty table keeps the timer from ticking with nothing to count
                // down.
                if (_transactions.Count == 0)
                {
                    _timer.Stop();
                }
            }
        }
        #endregion

        /// <summary>
        /// タイムアウトの管理
        /// </summary>
        private void TimerElapsed()
        {
            // タイムアウトしたトランザクションを削除
            lock (_transactions)
            {
                // 各トランザクションのタイムアウトカウンターを更新
                foreach (var item in _transactions.Values)
                {
                    // Counters are decremented before the check below, so an entry at 1 reaches 0
                    // and times out in this same tick.
                    item.UpdateTimeoutCounter();
                }

                // タイムアウトしたトランザクションを取得
                var timedOutItems = (from item in _transactions.Select(item => item.Value)
                                     where item.IsTimeout == true
                                     select item).ToArray();
                foreach (var item in timedOutItems)
                {
                    _transactions.Remove(item.ID);

                    // The timeout is raised while the lock is still held, with the type passed as
                    // its numeric value.
                    ModelFacade.RaiseTransactionTimeout(item.ID, (uint)item.Type);
                }

                if (_transactions.Count == 0)
                {
                    _timer.Stop();
                }
            }
        }

        /// <summary>
        /// Holds one transaction's ID, its type and the remaining ticks before it counts as timed
        /// out.
        /// </summary>
        private sealed class TransactionData
        {
            internal uint ID { get; private set; }
            internal TransactionTypeENUM Type { get; private set; }

            private int _timeoutCounter = 0;

            internal bool IsTimeout
            {
                get
                {
                    return (_timeoutCounter == 0);
                }
            }

            internal TransactionData(uint id, TransactionTypeENUM type, int timeoutCounter = TIMEOUT_COUNT)
            {
                this.ID = id;
                this.Type = type;
                _timeoutCounter = timeoutCounter;
            }

            // タイムアウトカウンターを減算する
            internal void UpdateTimeoutCounter()
            {
                // Math.Max clamps at 0, so further ticks leave the counter at 0 and IsTimeout
                // stays true.
                _timeoutCounter = Math.Max(0, _timeoutCounter - 1);
            }
        }
    }
}
