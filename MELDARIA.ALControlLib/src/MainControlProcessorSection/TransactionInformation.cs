/*
 * Tracks one transaction's ID, type and error flag, together with the request IDs it has sent that
 * are still pending. The transaction counts as complete only once the prepare flag is set and
 * every added request ID has been removed again. The request-ID list is reached only through
 * methods that take the private lock object, so adding, removing, searching and clearing are
 * serialized against each other.
 */
using System;
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed class TransactionInformation
    {
        private Object _lock;
        public UInt32 TransactionID { get; set; }
        public UInt32 TransactionType { get; set; }
        public Boolean IsPrepareComplete { get; set; }
        public Boolean IsTransactionError { get; set; }
        /// <summary>
        /// Both conditions must hold: with IsPrepareComplete true and two request IDs still
        /// pending, this stays false until both IDs have been removed.
        /// </summary>
        public Boolean IsTransactionComplete { get { return IsPrepareComplete && (RequestIds.Count == 0); } }

        // 送信したリクエストのIDを保持
        private List<UInt32> RequestIds;

        public TransactionInformation()
        {
            _lock = new Object();
            TransactionID = 0;
            TransactionType = 0;
            IsPrepareComplete = false;
            IsTransactionError = false;
            RequestIds = new List<UInt32>();
        }
        public TransactionInformation(UInt32 transactionId)
        {
            _lock = new Object();
            TransactionID = transactionId;
            TransactionType = 0;
            IsPrepareComplete = false;
            IsTransactionError = false;
            RequestIds = new List<UInt32>();
        }
        /// <summary>
        /// Resets every value to what the parameterless constructor sets, but keeps the existing
        /// lock object and list instance.
        /// </summary>
        public void Clear()
        {
            TransactionID = 0;
            TransactionType = 0;
            IsPrepareComplete = false;
            IsTransactionError = false;
            ClearRequestIds();
        }
        public void ClearRequestIds()
        {
            lock (_lock)
            {
                RequestIds.Clear();
            }
        }
        public void AddRequestId(UInt32 requestId)
        {
            lock (_lock)
            {
                // Duplicate IDs are ignored, so each ID appears at most once, and RemoveRequestId
                // can stop at the first match.
                if (IsRequestExistCore(requestId)) { return; }
                RequestIds.Add(requestId);
            }
        }
        public void RemoveRequestId(UInt32 requestId)
        {
            lock (_lock)
            {
                int length = RequestIds.Count;
                // An ID that is not in the list leaves it unchanged; there is no error or return
                // value to report this.
                for (int cnt = 0; cnt < length; cnt++)
                {
                    if (requestId == RequestIds[cnt])
                    {
                        // The loop breaks right after RemoveAt, so it never reads past the end of
                        // the list that has just shrunk.
                        RequestIds.RemoveAt(cnt);
                        break;
                    }
                }
            }
        }
        public bool IsRequestExist(UInt32 requestId)
        {
            bool result;
            lock (_lock)
            {
                result = IsRequestExistCore(requestId);
            }
            return result;
        }
        /// <summary>
        /// Takes no lock itself, so callers must already hold _lock; AddRequestId calls it inside
        /// its own lock so that the check and the add happen as one step.
        /// </summary>
        private bool IsRequestExistCore(UInt32 requestId)
        {
            int length = RequestIds.Count;
            bool result = false;
            for (int cnt = 0; cnt < length; cnt++)
            {
                if (requestId == RequestIds[cnt])
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
