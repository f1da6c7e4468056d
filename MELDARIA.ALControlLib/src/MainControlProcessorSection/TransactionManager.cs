/*
 * Hands out wrapping transaction and request ID numbers and keeps the list of open
 * TransactionInformation records, each created with a fresh transaction ID. Three locks are used:
 * _lock guards the list, and one lock guards each counter. Where more than one is held, _lock is
 * taken first with a counter lock inside it, as in Clear and CreateNewTransactionInformation, and
 * keeping that order avoids deadlock. Records are found by transaction ID or by a request ID they
 * contain, and are removed one at a time or all together.
 */
using System.Collections.Generic;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// トランザクションプロセス管理クラス。
    /// </summary>
    public sealed class TransactionManager
    {
        #region Private properties

        /// <summary>
        /// リスト操作スレッド同期オブジェクト。
        /// </summary>
        private object _lock;

        /// <summary>
        /// Transaction Idプロパティスレッド同期オブジェクト。
        /// </summary>
        private object _lockTransactionId;

        /// <summary>
        /// Request Idプロパティスレッド同期オブジェクト。
        /// </summary>
        private object _lockRequestId;

        /// <summary>
        /// Transaction Id。
        /// </summary>
        private uint _transactionIdCounter;

        /// <summary>
        /// Request Id。
        /// </summary>
        private uint _requestIdCounter;

        /// <summary>
        /// トランザクション管理リスト。
        /// </summary>
        private List<TransactionInformation> _list;

        #endregion Private properties

        #region Constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public TransactionManager()
        {
            this._lock = new object();
            this._lockTransactionId = new object();
            this._lockRequestId = new object();
            // Both counters start at the unknown value 0, so the first ID each one hands out is 1.
            this._transactionIdCounter = Constant.UNKNOWN_TRANSACTION_ID;
            this._requestIdCounter = Constant.UNKNOWN_REQUEST_ID;
            // Starts empty; records enter the list only through CreateNewTransactionInformation.
            this._list = new List<TransactionInformation>();
        }

        #endregion Constructor

        #region Public method

        /// <summary>
        /// トランザクションIdを取得する。
        /// </summary>
        /// <returns>トランザクションId</returns>
        public uint GetTransactionId()
        {
            uint value;
            // Only the counter lock is taken, so request and transaction IDs can be drawn at the
            // same time, and this method can run inside _lock without reversing the lock order.
            lock (this._lockTransactionId)
            {
                // Count up.
                this._transactionIdCounter++;

                // Overflow処理。
                if ((this._transactionIdCounter == Constant.UNKNOWN_TRANSACTION_ID) ||
                    (this._transactionIdCounter == Constant.INVALID_TRANSACTION_ID))
                {
                    // Skips the two reserved values: after 0xFFFFFFFE the increment gives
                    // 0xFFFFFFFF, the invalid ID, so the counter restarts at 1, and a wrap to 0 in
                    // an unchecked context is caught the same way. Valid IDs therefore run from 1
                    // to 0xFFFFFFFE.
                    this._transactionIdCounter = Constant.MIN_TRANSACTION_ID;
                }

                // 戻り値
                value = this._transactionIdCounter;
            }

            return value;
        }

        /// <summary>
        /// リクエストIdを取得する。
        /// </summary>
        /// <returns>リクエストId</returns>
        public uint GetRequestId()
        {
            uint value;
            lock (this._lockRequestId)
            {
                // Count up.
                this._requestIdCounter++;

                // Overflow処理。
                if ((this._requestIdCounter == Constant.UNKNOWN_REQUEST_ID) ||
                    (this._requestIdCounter == Constant.INVALID_REQUEST_ID))
                {
                    // Same wrapping rule as for transaction IDs: values run from 1 to 0xFFFFFFFE
                    // and then restart at 1, never yielding 0 or 0xFFFFFFFF.
                    this._requestIdCounter = Constant.MIN_REQUEST_ID;
                }

                // 戻り値
                value = this._requestIdCounter;
            }

            return value;
        }

        /// <summary>
        /// トランザクションIdをリセットして初期化する。
        /// </summary>
        public void Clear()
        {
            // Holding _lock for the whole reset keeps CreateNewTransactionInformation from drawing
            // an ID or adding a record partway through, so the counters and the list are reset
            // together.
            lock (this._lock)
            {
                lock (this._lockTransactionId)
                {
                    this._transactionIdCounter = TransactionManager.Constant.UNKNOWN_TRANSACTION_ID;
                }

                lock (this._lockRequestId)
                {
                    // Request IDs are reset along with transaction IDs, so after Clear both
                    // sequences begin again at 1.
                    this._requestIdCounter = TransactionManager.Constant.UNKNOWN_REQUEST_ID;
                }

                this.ClearTransactionsCore();
            }
        }

        /// <summary>
        /// トランザクション管理情報を全て削除して初期化する。
        /// </summary>
        public void ClearTransactions()
        {
            // Unlike Clear, this leaves both counters running, so new transactions continue the
            // current numbering.
            lock (this._lock)
            {
                this.ClearTransactionsCore();
            }
        }

        /// <summary>
        /// トランザクション情報を新規に生成して、リストに追加する。
        /// </summary>
        /// <returns>生成したトランザクション情報。</returns>
        public TransactionInformation CreateNewTransactionInformation()
        {
            TransactionInformation value;
            // The ID is drawn inside _lock, so records are appended in ascending ID order except
            // across a wrap or a Clear.
            lock (this._lock)
            {
                // 新規にIdを取得して。
                uint transaction_id = this.GetTransactionId();

                // トランザクションを生成する。
                TransactionInformation t = new TransactionInformation(transaction_id);

                // リストへ追加。
                this._list.Add(t);

                // 戻り値
                value = t;
            }

            return value;
        }

        /// <summary>
        /// トランザクションを削除する。
        /// </summary>
        /// <param name="transaction_id">削除対象のトランザクションId。</param>
        public void RemoveTransactionInformation(uint transaction_id)
        {
            lock (this._lock)
            {
                int count = this._list.Count;
                // Removes only the first record with this ID; the loop stops right after RemoveAt,
                // so the shifted indexes and the stale count are never used, and an ID not in the
                // list is silently ignored.
                for (int index = 0; index < count; index++)
                {
                    TransactionInformation t = this._list[index];
                    // Null entries are skipped instead of being dereferenced.
                    if (t == null)
                        continue;

                    // トランザクションIDが同一かチェック。
                    if (t.TransactionID == transaction_id)
                    {
                        // 見つかったので、リストから削除して、抜ける。
                        this._list.RemoveAt(index);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 検索。
        /// </summary>
        /// <param name="transaction_id">トランザクションId。</param>
        /// <returns>トランザクション情報。NULLもありうる。</returns>
        public TransactionInformation FindTransaction(uint transaction_id)
        {
            TransactionInformation value;
            lock (this._lock)
            {
                TransactionInformation t = null;
                int count = this._list.Count;
                // Linear search in list order; returns the first record with a matching ID, or
                // null when there is none.
                for (int index = 0; index < count; index++)
                {
                    TransactionInformation a = this._list[index];
                    if (a == null)
                        continue;

                    // トランザクションIDが同一かチェック。
                    if (a.TransactionID == transaction_id)
                    {
                        // 見つかったので、抜ける。
                        t = a;
                        break;
                    }
                }

                // 戻り値
                value = t;
            }

            return value;
        }

        /// <summary>
        /// リクエストIDが存在するトランザクションを返す。
        /// </summary>
        /// <param name="request_id">リクエストId。</param>
        /// <returns>トランザクション情報。NULLもありうる。</returns>
        public TransactionInformation FindTransactionByRequest(uint request_id)
        {
            TransactionInformation value;
            lock (this._lock)
            {
                TransactionInformation t = null;
                int count = this._list.Count;
                // Each record's IsRequestExist decides which requests it holds; the first record
                // answering true is returned, so if two records report the same request ID, the
                // one added earlier wins.
                for (int index = 0; index < count; index++)
                {
                    TransactionInformation a = this._list[index];
                    if (a == null)
                        continue;

                    // リクエストIDの存在テスト。
                    if (a.IsRequestExist(request_id))
                    {
                        // 見つかったので、抜ける。
                        t = a;
                        break;
                    }
                }

                // 戻り値
                value = t;
            }

            return value;
        }

        #endregion Public method

        #region Private methods

        /// <summary>
        /// リスト操作スレッド競合プリミティブを必ず使用し事。
        /// </summary>
        private void ClearTransactionsCore()
        {
            // Takes no lock itself; both callers hold _lock around it.
            this._list.Clear();
        }

        #endregion Private methods

        #region Constant

        /// <summary>
        /// 定数値定義。
        /// </summary>
        public class Constant
        {
            /// <summary>
            /// 不明なトランザクションId値。
            /// </summary>
            public const uint UNKNOWN_TRANSACTION_ID = 0;

            /// <summary>
            /// 無効のトランザクションId値。
            /// </summary>
            public const uint INVALID_TRANSACTION_ID = 0xFFFFFFFF;

            /// <summary>
            /// 有効な最小トランザクションId値。
            /// </summary>
            public const uint MIN_TRANSACTION_ID = 1;

            /// <summary>
            /// 不明なリクエストId値。
            /// </summary>
            public const uint UNKNOWN_REQUEST_ID = 0;

            /// <summary>
            /// 無効のリクエストId値。
            /// </summary>
            public const uint INVALID_REQUEST_ID = 0xFFFFFFFF;

            /// <summary>
            /// 有効な最小リクエストId値。
            /// </summary>
            public const uint MIN_REQUEST_ID = 1;
        }

        #endregion Constant
    }
}
