/*
 * Tracks in-flight speaker control transactions in two SpeakerControlList instances, one for TCP
 * and one for UDP, and hands out the sequence IDs that identify them. Registration creates an
 * entry through the list, fills it, stamps a fresh sequence ID on it and adds it. Release removes
 * an entry by sequence ID, and lookups go by request ID, control type or device ID. Every locked
 * operation shares one lock object. The TCP and UDP lists draw from one counter, so a sequence ID
 * is not issued again to either list until the counter wraps.
 */
using System;
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.SpeakerControlProcessorSection {
    public sealed class SpeakerControlManager {
        #region フィールド
        /// <summary>
        /// One lock guards both lists and the sequence counter together.
        /// </summary>
        private Object _lock;
        /// <summary>
        /// Holds the last issued sequence ID; it is 0 only before the first call to GetSequenceId.
        /// </summary>
        private UInt16 _sequenceIdCounter;
        #endregion フィールド

        #region プロパティ
        public SpeakerControlList TcpNetworkManager { get; private set; }
        public SpeakerControlList UdpNetworkManager { get; private set; }
        #endregion プロパティ

        #region コンストラクタ
        public SpeakerControlManager() {
            this._lock = new Object();
            this._sequenceIdCounter = 0;
            this.TcpNetworkManager = new SpeakerControlList();
            this.UdpNetworkManager = new SpeakerControlList();
        }
        #endregion コンストラクタ

        #region パブリックメソッド
        /// <summary>
        /// 【UDP】指定されたリクエストのトランザクションを探す
        /// </summary>
        /// <param name="req_type"></param>
        /// <returns></returns>
        public SpeakerControlInformation GetTransactionUdp(Int32 req_type) {
            // Looks up by control type; this overload is chosen when the argument is an Int32.
            lock (this._lock) {
                return this.UdpNetworkManager.FindByType(req_type);
            }
        }
        /// <summary>
        /// 【UDP】指定されたリクエストのトランザクションを探す
        /// </summary>
        /// <param name="req_id"></param>
        /// <returns></returns>
        public SpeakerControlInformation GetTransactionUdp(UInt32 req_id) {
            // Looks up by request ID. A UInt32 argument picks this overload rather than the Int32
            // one, so callers must pass the right integer type.
            lock (this._lock) {
                return this.UdpNetworkManager.FindByRequest(req_id);
            }
        }
        /// <summary>
        /// 【TCP】トランザクション数を返す
        /// </summary>
        /// <returns></returns>
        public Int32 GetTransactionCountTcp() {
            lock (this._lock) {
                // Counts the TCP list only; UDP entries are not included.
                return this.TcpNetworkManager.GetListCount();
            }
        }
        /// <summary>
        /// 【TCP】指定したタイプのトランザクションリストを返す
        /// </summary>
        /// <param name="req_type"></param>
        /// <returns></returns>
        public IEnumerable<SpeakerControlInformation> GetTransactionListTcp(Int32 req_type) {
            lock (this._lock) {
                // The lock covers only the call to GetItemList; enumerating the returned sequence
                // happens after the lock is released.
                return this.TcpNetworkManager.GetItemList(req_type);
            }
        }
        /// <summary>
        /// 【TCP】指定したスピーカのトランザクションリストを返す
        /// </summary>
        /// <param name="device_id"></param>
        /// <returns></returns>
        public IEnumerable<SpeakerControlInformation> GetTransactionListTcp(UInt16 device_id) {
            lock (this._lock) {
                // A UInt16 argument selects this device overload, while an Int32 selects the type
                // overload above.
                return this.TcpNetworkManager.GetItemList(device_id);
            }
        }

        /// <summary>
        /// 【UDP】リクエストのトランザクションを登録する
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="deviceId"></param>
        /// <param name="controlType"></param>
        /// <returns></returns>
        public UInt16 SetTransactionUdp(UInt32 requestId, UInt16 deviceId, Int32 controlType) {
            lock (this._lock) {
                // UInt32.MaxValue is the unset request ID from
                // SpeakerControlInformation.SetDefault. It is rejected here, and UInt16.MaxValue,
                // the invalid sequence ID, is returned without creating an entry.
                if (requestId == UInt32.MaxValue) {
                    return UInt16.MaxValue;
                }

                // Create only builds the entry; the entry joins the list only at the Add call
                // below, after all its fields are set.
                SpeakerControlInformation sci = this.UdpNetworkManager.Create();
                sci.RequestId = requestId;
                sci.SequenceId = this.GetSequenceId();
                sci.DeviceId = deviceId;
                sci.ControlType = controlType;
                // Status starts at UInt16.MaxValue. Unlike the TCP path, no status or attribute is
                // taken from the caller.
                sci.ControlStatus = UInt16.MaxValue;

                this.UdpNetworkManager.Add(sci);

                // The returned sequence ID is the key that ReleaseTransactionUdp needs later.
                return sci.SequenceId;
            }
        }
        /// <summary>
        /// 【UDP】指定されたトランザクションの解放
        /// </summary>
        /// <param name="sequenceId"></param>
        public void ReleaseTransactionUdp(UInt16 sequenceId) {
            lock (this._lock) {
                // UInt16.MaxValue is the value a rejected registration returns, so passing that
                // result straight through here does nothing.
                if (sequenceId == UInt16.MaxValue) {
                    return;
                }

                this.UdpNetworkManager.Remove(sequenceId);
            }
        }
        /// <summary>
        /// 【TCP】リクエストのトランザクションを登録する
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="deviceId"></param>
        /// <param name="controlType"></param>
        /// <param name="controlStatus"></param>
        /// <param name="controlAttribute"></param>
        /// <returns></returns>
        public UInt16 SetTransactionTcp(UInt32 requestId, UInt16 deviceId, Int32 controlType, UInt16 controlStatus, UInt32 controlAttribute) {
            lock (this._lock) {
                if (requestId == UInt32.MaxValue) {
                    return UInt16.MaxValue;
                }
                SpeakerControlInformation sci = this.TcpNetworkManager.Create();
                // If the list cannot create an entry, the invalid sequence ID is returned and
                // nothing is added.
                if (sci == null) {
                    return UInt16.MaxValue;
                }

                sci.RequestId = requestId;
                // The ID is taken while _lock is held, so concurrent registrations on either list
                // receive distinct values.
                sci.SequenceId = this.GetSequenceId();
                sci.DeviceId = deviceId;
                sci.ControlType = controlType;
                sci.ControlStatus = controlStatus;
                sci.ControlAttribute = controlAttribute;

                this.TcpNetworkManager.Add(sci);

                return sci.SequenceId;
            }
        }
        /// <summary>
        /// 【TCP】指定されたトランザクションの解放
        /// </summary>
        /// <param name="sequenceId"></param>
        public void ReleaseTransactionTcp(UInt16 sequenceId) {
            lock (this._lock) {
                if (sequenceId == UInt16.MaxValue) {
                    return;
                }

                // Removal is by sequence ID only; request and device IDs play no part here.
                this.TcpNetworkManager.Remove(sequenceId);
            }
        }
        /// <summary>
        /// 指定されたトランザクションのシーケンスIDを更新する
        /// </summary>
        /// <param name="sci"></param>
        public void UpdateSequenceId(SpeakerControlInformation sci) {
            // Null is checked before locking; the new ID comes from the same counter that
            // registration uses.
            if (sci == null) {
                return;
            }

            lock (this._lock) {
                sci.SequenceId = this.GetSequenceId();
            }
        }
        /// <summary>
        /// SequenceIDとなる値を返す。(インクリメント処理を含む)
        /// </summary>
        /// <returns></returns>
        public UInt16 GetSequenceId() {
            // Does not take _lock itself. The callers in this class already hold it, and outside
            // callers need the same lock to keep IDs unique. IDs cycle from 1 to 65534: the first
            // call after construction returns 1, and from 65534 the increment gives 65535, which
            // resets to 1. So 0 and 65535 are never returned.
            this._sequenceIdCounter++;
            if (this._sequenceIdCounter == UInt16.MaxValue ||
                this._sequenceIdCounter == 0) {
                this._sequenceIdCounter = 1;
            }
            return this._sequenceIdCounter;
        }
        #endregion パブリックメソッド
    }
}
