/*
 * Wraps a TcpNetworkManager to give per-speaker TCP sessions an engine-level online/offline state,
 * a 1-second monitoring timer and a set of outward callbacks. Connect, request and reconnect calls
 * look up the speaker's TcpSessionManager and forward to it, and Connect also wires the session's
 * four callbacks to private handlers here. Those handlers check that the session still exists,
 * disconnect it with the reconnect flag on failure results, and pass results on to the callbacks
 * set through the Set*Callback methods. Prepare starts the timer, and ticks reach the manager only
 * while the engine is not OFFLINE.
 */
using System;
using System.Net;
using System.Timers;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection {
    public sealed class TcpNetworkProcessorEngine : IDisposable, ITcpNetworkProcessor {
        #region フィールド
        /// <summary>
        /// Lets Dispose run its body only once.
        /// </summary>
        private Boolean                 _isDisposed;
        private readonly TcpNetworkManager  _manager;
        /// <summary>
        /// Interval is 1000 ms. System.Timers.Timer raises Elapsed on a thread-pool thread and
        /// repeats by default, so OnTimerFired can run at the same time as calls on this engine.
        /// </summary>
        private readonly Timer              _1secIntervalTimer      = new Timer(1000);
        #endregion フィールド

        #region プロパティ
        /// <summary>
        /// スピーカへの制御ステータス通知用コールバック
        /// </summary>
        public SpeakerControlCommandCompleteCallback  SpkCtrlCommandCompleteCallback;
        /// <summary>
        /// スピーカからのステータス受信時のコールバック
        /// </summary>
        public SpeakerControlReceiveStatusCallback SpkCtrlReceiveStatusCallback;
        /// <summary>
        /// スピーカへの制御ステータス通知用エラーコールバック
        /// </summary>
        public SpeakerControlCommandErrorCallback SpkCtrlErrorCallback;
        /// <summary>
        /// スピーカのネットワーク状況通知用コールバック
        /// </summary>
        public SpeakerControlNetworkStatusCallback SpkCtrlNotifyCallback;

        /// <summary>
        /// Holds a TcpNetworkStatusENUM value as an Int32. Online and Offline compare against it to
        /// skip transitions that are already in effect.
        /// </summary>
        public Int32 NetworkStatus { get; set; }
        #endregion プロパティ

        #region コンストラクタ
        public TcpNetworkProcessorEngine(TcpNetworkManager manager) {
            _isDisposed = false;
            _manager = manager;

            // Ticks go through OnTimerFired, which forwards to the manager only while the engine
            // is not OFFLINE.
            this._1secIntervalTimer.Elapsed += (x,y) => { this.OnTimerFired(); };

            // The engine starts OFFLINE, so Connect and RequestCommand fail until Online is
            // called.
            NetworkStatus = (int)Enums.TcpNetworkStatusENUM.OFFLINE;

            // These must be set through the Set*Callback methods before any session reports,
            // because the handlers below call Invoke on them directly.
            SpkCtrlCommandCompleteCallback = null;
            SpkCtrlReceiveStatusCallback = null;
            SpkCtrlErrorCallback = null;
            SpkCtrlNotifyCallback = null;
        }
        #endregion コンストラクタ

        #region デストラクタ
        ~TcpNetworkProcessorEngine() {
            // On the finalizer path false is passed, so the timer and manager are left alone and
            // only the flag is set.
            this.Dispose(false);
        }
        #endregion デストラクタ

        #region Disposeパターン
        public void Dispose() {
            this.Dispose(true);
            // The finalizer is suppressed after an explicit Dispose, since nothing is left for it
            // to do.
            GC.SuppressFinalize(this);
        }
        private void Dispose(Boolean disposing) {
            if (this._isDisposed == false) {
                if (disposing == true) {
                    this._1secIntervalTimer.Dispose();
                    // The engine disposes the manager passed to its constructor together with its
                    // own timer.
                    this._manager.Dispose();
                }
                this._isDisposed = true;
            }
        }
        #endregion Disposeパターン

        #region パブリックメソッド
        /// <summary>
        /// スピーカ接続処理の準備を行う
        /// </summary>
        public void Prepare() {
            // Must be called for monitoring ticks to start; until then OnTimerFired never runs.
            this.StartIntervalTimer();
        }
        /// <summary>
        /// スピーカ接続処理の終了を行う
        /// </summary>
        public void Terminate() {
            this.StopIntervalTimer();
        }
        /// <summary>
        /// ネットワーク状態をOfflineにした上で、接続されている全てのセッションを切断する
        /// </summary>
        public void Clear() {
            // Offline changes the engine status first, then the manager's sessions are cleared.
            this.Offline();
            this._manager.Clear();
        }
        /// <summary>
        /// 接続されているセッションを全て切断する
        /// </summary>
        public void ClearSessions() {
            // Unlike Clear, this takes the manager offline without changing NetworkStatus. The
            // engine keeps its ONLINE state, so timer ticks keep reaching the manager.
            this._manager.Offline();
            this._manager.Clear();
        }
        /// <summary>
        /// 指定されたセッションを強制的に切断する
        /// </summary>
        public void ClearSession(UInt16 spk_id) {
            // Removes the session through the manager without checking the network status.
            this._manager.RemoveSession(spk_id);
        }
        /// <summary>
        /// スピーカへの制御ステータスをOnlineにする
        /// </summary>
        public void Online() {
            // When the engine is already ONLINE, the manager is not told again.
            if (this.NetworkStatus == (int)Enums.TcpNetworkStatusENUM.ONLINE) {
                return;
            }
            this._manager.Online();
            this.NetworkStatus = (int)Enums.TcpNetworkStatusENUM.ONLINE;
        }
        /// <summary>
        /// スピーカへの制御ステータスをOfflineにする
        /// </summary>
        public void Offline() {
            if (this.NetworkStatus == (int)Enums.TcpNetworkStatusENUM.OFFLINE) {
                return;
            }
            // The status becomes OFFLINE before the manager is told, so timer ticks that check it
            // from then on skip OnTimer.
            this.NetworkStatus = (int)Enums.TcpNetworkStatusENUM.OFFLINE;
            this._manager.Offline();
        }
        /// <summary>
        /// 指定されたスピーカに接続する
        /// </summary>
        /// <param name="spk_id">スピーカID</param>
        /// <param name="addr">スピーカIPアドレス</param>
        /// <returns>エラーの場合は0以外を返す</returns>
        public Int32 Connect(UInt16 spk_id, IPAddress addr) {
            Int32 ret;

            // Connecting while OFFLINE is refused with its own code, which differs from the one
            // RequestCommand uses.
            if (this.NetworkStatus == (int)Enums.TcpNetworkStatusENUM.OFFLINE) {
                return (int)EngineProcResultENUM.ERROR_RES_CONNECT_NETWORKING_DISCONNECT;
            }

            // Connect uses GetSession while every other lookup here uses FindSession. A null
            // result is reported as a retry-required error.
            TcpSessionManager sManager = this._manager.GetSession(spk_id);
            if (sManager == null) {
                return (int)EngineProcResultENUM.ERROR_INTERNAL_RETRY_REQUIRED;
            }

            // The session's callbacks are wired before connecting, so results of this connect
            // attempt already arrive at the handlers here.
            this.SetSession(sManager);

            // Any non-zero result from the session collapses into a single connect-failure code.
            ret = sManager.Connect(spk_id, addr);
            if (ret != 0) {
                return (int)EngineProcResultENUM.ERROR_RES_CONNECT_FAIELD;
            }

            return 0;
        }
        /// <summary>
        /// 指定されたスピーカに接続されているかを返す
        /// </summary>
        /// <param name="spk_id">スピーカID</param>
        /// <returns>接続状態</returns>
        public Boolean IsConnected(UInt16 spk_id) {
            // A speaker without a session counts as not connected.
            TcpSessionManager sManager = this._manager.FindSession(spk_id);
            if (sManager == null) {
                return false;
            }
            return sManager.IsConnected;
        }
        /// <summary>
        /// 指定されたスピーカの再接続を行う
        /// </summary>
        /// <param name="spk_id">スピーカID</param>
        /// <returns>エラーの場合は0以外を返す</returns>
        public Int32 Reconnect(UInt16 spk_id) {
            TcpSessionManager sManager = this._manager.FindSession(spk_id);
            if (sManager == null) {
                return (int)EngineProcResultENUM.ERROR_INTERNAL_RETRY_REQUIRED;
            }

            // The session's own result is passed back unchanged.
            return sManager.Reconnect();
        }
        /// <summary>
        /// 指定されたスピーカへの接続を切断する
        /// </summary>
        /// <param name="spk_id">スピーカID</param>
        /// <param name="isRequirReconnect"></param>
        public void Disconnect(UInt16 spk_id, Boolean isRequirReconnect = false) {
            TcpSessionManager sManager = this._manager.FindSession(spk_id);
            if (sManager == null) {
                return;
            }
            // The flag is passed through unchanged; the failure handlers in this class always pass
            // true.
            sManager.Disconnect(isRequirReconnect);
            return;
        }
        /// <summary>
        /// 指定されたスピーカへの制御リクエストを行う
        /// </summary>
        /// <param name="seq_id">固定値:65535の事</param>
        /// <param name="command">SpeakerControlFlag.Ack専用</param>
        /// <param name="spk_id">スピーカID</param>
        /// <param name="param">制御情報</param>
        /// <returns>エラーの場合は0以外を返す</returns>
        public Int32 RequestCommand(UInt16 seq_id, UInt16 command, UInt16 spk_id, ControlCommandInformation param) {

            // Requests are refused while OFFLINE, and a speaker without a session gives the
            // invalid-request code.
            if (this.NetworkStatus == (int)Enums.TcpNetworkStatusENUM.OFFLINE) {
                return (int)EngineProcResultENUM.ERROR_RES_NETWORKING_DISCONNECT;
            }

            TcpSessionManager sManager = this._manager.FindSession(spk_id);
            if( sManager==null ) {
                return (int)EngineProcResultENUM.ERROR_RES_REQUEST_INVALID;
            }

            return sManager.Command(seq_id, command, param);
        }

        /// <summary>
        /// スピーカへの制御ステータス通知用コールバックを設定する
        /// </summary>
        /// <param name="callback"></param>
        public void SetCommandCompleteCallback(SpeakerControlCommandCompleteCallback callback) {
            // Replaces any callback set earlier; the public field can also be assigned directly
            // with the same effect.
            SpkCtrlCommandCompleteCallback = callback;
        }
        /// <summary>
        /// スピーカからのステータス受信時のコールバックを設定する
        /// </summary>
        /// <param name="callback"></param>
        public void SetReceiveStatusCallback(SpeakerControlReceiveStatusCallback callback) {
            SpkCtrlReceiveStatusCallback = callback;
        }
        /// <summary>
        /// スピーカへの制御ステータス通知用エラーコールバックを設定する
        /// </summary>
        /// <param name="callback"></param>
        public void SetErrorCallback(SpeakerControlCommandErrorCallback callback) {
            SpkCtrlErrorCallback = callback;
        }
        /// <summary>
        /// スピーカのネットワーク状況通知用コールバックを設定する
        /// </summary>
        /// <param name="callback"></param>
        public void SetNotifyNetworkStatusCallback(SpeakerControlNetworkStatusCallback callback) {
            SpkCtrlNotifyCallback = callback;
        }
        #endregion パブリックメソッド

        #region プライベートメソッド
        /// <summary>
        /// TCPの1秒周期通信監視タイマの開始
        /// </summary>
        private void StartIntervalTimer() {
            // Stopping before starting restarts the 1000 ms interval from now, even if the timer
            // was already running.
            this._1secIntervalTimer.Stop();
            this._1secIntervalTimer.Start();
        }
        /// <summary>
        /// TCPの1秒周期通信監視タイマの停止
        /// </summary>
        private void StopIntervalTimer() {
            this._1secIntervalTimer.Stop();
        }
        /// <summary>
        /// セッションにコールバックを設定する
        /// </summary>
        private Boolean SetSession(TcpSessionManager session) {
            if (session == null) {
                return false;
            }

            // Each session gets the same four handlers, and they find the session again by speaker
            // ID instead of holding a reference to it.
            session.SetCommandCompleteCallback(SessionCommandCompleteCallback);
            session.SetReceiveStatusCallback(SessionReceiveStatusCallback);
            session.SetConnectionStatusCallback(SessionConnectStatusCallback);
            session.SetCommandErrorCallback(SessionErrorCallback);

            return true;
        }
        /// <summary>
        /// TcpNetworkManagerから受信したコマンド完了通知に対するコールバック
        /// </summary>
        private void SessionCommandCompleteCallback(UInt16 result, UInt16 seq_id, UInt16 spk_id, UInt16 command, Int32 length, Byte[] receive_data) {

            // If the speaker no longer has a session, the error callback receives
            // ERROR_INTERNAL_UNKNOWN_DEVICE and the completion callback is not called.
            TcpSessionManager sManager = this._manager.FindSession(spk_id);
            if (sManager == null) {
                if (receive_data != null) {
                    receive_data = null;
                }
                SpkCtrlErrorCallback.Invoke(spk_id, (int)EngineProcResultENUM.ERROR_INTERNAL_UNKNOWN_DEVICE);
                return;
            }

            // スピーカからのAckの場合
            if ((command & (int)SpeakerControlFlag.AckHighByte) == 0) {
                if (result != (UInt16)EngineProcResultENUM.SUCCESS &&
                    result != (UInt16)EngineProcResultENUM.ERROR_RES_REQUEST_OLD &&
                    result != (UInt16)EngineProcResultENUM.ERROR_RES_REQUEST_OLD) {
                    // 一時再接続へ
                    sManager.Disconnect(true);
                }
            }

            // Reached for every speaker that has a session, including after the disconnect above,
            // so the caller still sees the failing result.
            SpkCtrlCommandCompleteCallback.Invoke(result, seq_id, spk_id, length, receive_data);
        }
        /// <summary>
        /// TcpNetworkManagerからスピーカステータスの受信通知に対するコールバック
        /// </summary>
        private void SessionReceiveStatusCallback(UInt16 result, UInt16 spk_id, Int32 length, Byte[] receive_data) {

            // Status from a speaker with no session is dropped without any error callback.
            TcpSessionManager sManager = this._manager.FindSession(spk_id);
            if (sManager == null) {
                if (receive_data != null) {
                    receive_data = null;
                }
                return;
            }

            // Any non-success result disconnects the session with reconnect before the status is
            // forwarded.
            if (result != (UInt16)EngineProcResultENUM.SUCCESS) {
                // 一次再接続へ
                sManager.Disconnect(true);
            }
            SpkCtrlReceiveStatusCallback.Invoke(result, spk_id, length, receive_data);
        }
        /// <summary>
        /// TcpNetworkManagerからスピーカ接続結果の通知に対するコールバック
        /// </summary>
        private void SessionConnectStatusCallback(UInt16 spk_id, Int32 status) {
            // Forwarded without a session lookup, so connection status for removed sessions still
            // reaches the callback.
            SpkCtrlNotifyCallback.Invoke(spk_id, status);
        }
        /// <summary>
        /// TcpNetworkManagerからのスピーカ向けエラー通知に対する
        /// NetworkProcessorCtrl(UPC)へのスピーカ向けエラー通知コールバック呼出
        /// </summary>
        private void SessionErrorCallback(UInt16 spk_id, Int32 err_code) {
            // Errors for speakers without a session are dropped. Otherwise the error is reported
            // first, and the disconnect with reconnect follows.
            TcpSessionManager sManager = this._manager.FindSession(spk_id);
            if (sManager == null) {
                return;
            }

            // コールバック
            SpkCtrlErrorCallback.Invoke(spk_id, err_code);
            // 一次再接続へ
            sManager.Disconnect(true);
        }
        /// <summary>
        /// 1秒周期で動作する通信監視タイマのコールバック
        /// </summary>
        private void OnTimerFired() {
            // While OFFLINE, ticks do nothing, but the timer keeps firing until Terminate stops
            // it.
            if (NetworkStatus == (int)Enums.TcpNetworkStatusENUM.OFFLINE) {
                return;
            }

            this._manager.OnTimer();
        }
        #endregion プライベートメソッド
    }
}
