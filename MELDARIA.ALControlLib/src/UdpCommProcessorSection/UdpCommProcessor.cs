/*
 * Owns one UDP socket and coordinates a receive helper and a send helper around it, passing their
 * results on to callbacks the caller sets. Prepare must run before traffic flows: it binds the
 * socket to a local endpoint, hands it to the receive helper and enables send completion
 * callbacks. Terminate stops receiving, disables those callbacks and closes the socket, and a
 * later Prepare first tears down any socket still open. Prepare, Terminate and Send all run under
 * one lock, and each returns FatalError once the instance is disposed. Results are integers in
 * which 0 means success and other values come from the nested result enums.
 */
using System;
using System.Net;
using System.Net.Sockets;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
    /// <summary>
    /// UDP通信を行う為の処理を表します。
    /// </summary>
    public sealed class UdpCommProcessor : IUdpCommProcessor, IDisposable
    {
        #region Fields

        /// <summary>
        /// スレッドロック用のオブジェクトです。
        /// </summary>
        private object _lock = null;

        /// <summary>
        /// このインスタンスが既に破棄されているかどうかを表します。
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// UDP用のソケットを動作させる為の処理を表します。
        /// </summary>
        private UdpClientWrapper _client = null;

        /// <summary>
        /// UDPデータの受信を行う為の処理を表します。
        /// </summary>
        private UdpCommReceiveProcessor _receiveProcessor = null;

        /// <summary>
        /// UDPデータの送信を行う為の処理を表します。
        /// </summary>
        private UdpCommSendProcessor _sendProcessor = null;

        #endregion

        #region Enums

        /// <summary>
        /// Prepare処理の結果を表します。
        /// </summary>
        internal enum PrepareResultENUM
        {
            /// <summary>
            /// Prepare処理が成功しました。
            /// </summary>
            Success = 0,

            /// <summary>
            /// Prepare処理が失敗しました。
            /// </summary>
            Failure = 1,

            /// <summary>
            /// Prepare処理でReceiveProcessorがエラーになりました。
            /// </summary>
            ReceiveProcessorError = 17,

            /// <summary>
            /// Prepare処理でSendProcessorがエラーになりました。
            /// </summary>
            SendProcessorError = 33,

            /// <summary>
            /// Prepare処理でArgumentNullExceptionの例外が発生しました。
            /// </summary>
            Catch_ArgumentNullException = 0x8001,

            /// <summary>
            /// Prepare処理でSocketExceptionの例外が発生しました。
            /// </summary>
            Catch_SocketException = 0x8002,

            /// <summary>
            /// Prepare処理でExceptionの例外が発生しました。
            /// </summary>
            Catch_Exception = 0x8003,

            /// <summary>
            /// Prepare処理で致命的なエラーが発生しました。
            /// </summary>
            FatalError = 0xFFFF,
        }

        /// <summary>
        /// Terminate処理の結果を表します。
        /// </summary>
        internal enum TerminateResultENUM
        {
            /// <summary>
            /// Terminate処理が成功しました。
            /// </summary>
            Success = 0,

            /// <summary>
            /// Terminate処理が失敗しました。
            /// </summary>
            Failure = 1,

            /// <summary>
            /// Terminate処理で致命的なエラーが発生しました。
            /// </summary>
            FatalError = 0xFFFF,
        }

        /// <summary>
        /// Send処理の結果を表します。
        /// </summary>
        internal enum SendResultENUM
        {
            /// <summary>
            /// Send処理が成功しました。
            /// </summary>
            Success = 0,

            /// <summary>
            /// Send処理が失敗しました。
            /// </summary>
            Failure = 1,

            /// <summary>
            /// クライアントが 「null」 でした。
            /// </summary>
            ClientIsNull = 0xF001,

            /// <summary>
            /// Send処理で致命的なエラーが発生しました。
            /// </summary>
            FatalError = 0xFFFF,
        }

        #endregion

        #region Properties

        /// <summary>
        /// このインスタンスが既に破棄されているかどうかを表します。
        /// </summary>
        public bool IsAlreadyDisposed
        {
            get { return this._isDisposed; }
        }

        /// <summary>
        /// IUdpCommProcessorインターフェースを取得します。
        /// </summary>
        public IUdpCommProcessor Interface
        {
            get { return this; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// このインスタンスを動かすスレッドが「送信完了」時に呼び出すコールバック関数を表します。
        /// </summary>
        public UdpNetworkSendCompleteCallback SendCompleteCallback;

        /// <summary>
        /// このインスタンスを動かすスレッドが「受信完了」時に呼び出すコールバック関数を表します。
        /// </summary>
        public UdpNetworkReceiveCallback ReceiveCallBack;

        /// <summary>
        /// このインスタンスを動かすスレッドがエラー発生時に呼び出すコールバック関数を表します。
        /// </summary>
        public UdpNetworkErrorCallback ErrorCallback;

        #endregion

        #region Constructors

        /// <summary>
        /// UdpCommProcessorクラスの新しいインスタンスを生成します。
        /// </summary>
        public UdpCommProcessor()
        {
            // The helpers are created once here and reused across every Prepare and Terminate.
            // Their callbacks point at private relays that forward to the public callback fields.
            this._lock = new object();
            this._isDisposed = false;

            this._client = null;
            
            this._receiveProcessor = new UdpCommReceiveProcessor();
            this._receiveProcessor.ReceiveCallback = new UdpCommReceiveCallback(Receive);
            this._receiveProcessor.ErrorCallback = new UdpCommReceiveErrorCallback(ReceiveError);
            
            this._sendProcessor = new UdpCommSendProcessor();
            this._sendProcessor.SendCompleteCallback = new UdpCommSendCompleteCallback(SendComplete);
        }

        ~UdpCommProcessor()
        {
            // Terminate runs first, while _isDisposed is still false, so the socket is closed;
            // Dispose(false) then only sets the disposed flag.
            Terminate();
            Dispose(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// このインスタンスの動作に必要な初期化操作を行います。
        /// </summary>
        /// <param name="localEp">送信に使用する、ローカルのIPエンドポイントです。</param>
        /// <returns>初期化結果を表します。0以外はエラーコードです。</returns>
        public int Prepare(IPEndPoint localEp)
        {
            // A null endpoint and a disposed instance both return FatalError before the lock is
            // taken, leaving any existing socket as it was.
            if(localEp == null)
            {
                return (int)PrepareResultENUM.FatalError;
            }

            if (IsAlreadyDisposed)
            {
                return (int)PrepareResultENUM.FatalError;
            }

            lock (this._lock)
            {
                int result = 0;

                /* 初期化 */
                result = PrepareClient(localEp);
                // On failure any partly made socket is closed and dropped so _client is null, and
                // the code from PrepareClient, such as Catch_SocketException, is returned
                // unchanged.
                if (result != (int)PrepareResultENUM.Success)
                {
                    if (this._client != null)
                    {
                        this._client.Close();
                        this._client.Dispose();
                        this._client = null;
                    }
                    return result;
                }

                /* 受信処理の初期化 */
                result = this._receiveProcessor.Prepare(this._client);
                // Any failure code from the receive helper is reported as ReceiveProcessorError,
                // and the socket is closed so a failed Prepare leaves no open socket.
                if (result != (int)PrepareResultENUM.Success)
                {
                    this._client.Close();
                    this._client.Dispose();
                    this._client = null;
                    return (int)PrepareResultENUM.ReceiveProcessorError;
                }

                /* 送信処理の初期化 */
                this._sendProcessor.EnableCallback();
            }

            // Success (0) is returned only after the socket, the receive helper and the send
            // callbacks are all set up.
            return 0;
        }

        /// <summary>
        /// 内部スレッドを全て解放し、
        /// 通信資源を破棄します
        /// </summary>
        /// <returns>破棄のための処理結果を返します。
        /// 0は正常終了です。
        /// </returns>
        public int Terminate()
        {
            if(IsAlreadyDisposed)
            {
                // Once the disposed flag is set Terminate refuses, which is why Dispose(bool)
                // calls it before setting the flag.
                return (int)TerminateResultENUM.FatalError;
            }

            int result;

            lock (this._lock)
            {
                // TerminateClient always returns Success, so Terminate on an instance not yet
                // disposed returns 0 even when no socket was open.
                result = TerminateClient();
            }

            return result;
        }

        /// <summary>
        /// 送信完了通知を受信するコールバック関数を設定します。
        /// </summary>
        /// <param name="callback">送信完了通知を受信するコールバック関数を表します。</param>
        public void SetSendCompleteCallback(UdpNetworkSendCompleteCallback callback)
        {
            // Plain assignment outside the lock; a later call replaces the earlier callback.
            this.SendCompleteCallback = callback;
        }
        /// <summary>
        /// データ完全受信通知を受信するコールバック関数を設定します。
        /// </summary>
        /// <param name="callback">データ完全受信通知を受信するコールバック関数を表します。</param>
        public void SetReceiveCallback(UdpNetworkReceiveCallback callback)
        {
            this.ReceiveCallBack = callback;
        }
        /// <summary>
        /// エラー通知を受信するコールバック関数を設定します。
        /// </summary>
        /// <param name="callback">エラー通知を受信するコールバック関数を表します。</param>
        public void SetErrorCallback(UdpNetworkErrorCallback callback)
        {
            this.ErrorCallback = callback;
        }

        /// <summary>
        /// 指定した送信情報を送信します。
        /// </summary>
        /// <param name="remoteEp">送信先のIPエンドポイントです。</param>
        /// <param name="length">送信情報の長さです。</param>
        /// <param name="send_param">送信情報を表します。</param>
        /// <returns>
        /// 送信要求が受け付けられたかどうかの結果を表します。
        /// 0以外はエラーコードです。
        /// </returns>
        public int Send(IPEndPoint remoteEp, int length, byte[] send_param)
        {
            if (IsAlreadyDisposed)
            {
                return (int)SendResultENUM.FatalError;
            }

            lock (this._lock)
            {
                // The send helper is handed whatever _client holds at this moment, including null
                // before Prepare or after Terminate.
                this._sendProcessor.Send(
                                this._client,
                                remoteEp,
                                length,
                                send_param);
            }

            // 0 only means the request was handed to the send helper; the outcome arrives later
            // through SendCompleteCallback.
            return 0;
        }
        /// <summary>
        /// 使用されているすべてのアンマネージリソースを解放し、
        /// 必要に応じてマネージド リソースも解放します
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 指定したエンドポイントを持つ通信端点を生成します。
        /// </summary>
        /// <param name="localEp">通信端点です。</param>
        /// <returns>生成結果を表します。成功時は 「0」 です。
        /// <code>生成に成功した場合は 「0」 です。</code>
        /// <code>生成に失敗した場合は 「0」以外を返します。</code>
        /// </returns>
        private int PrepareClient(IPEndPoint localEp)
        {
            // Preparing again while a socket is open first tears down the existing one, including
            // stopping the receive helper.
            if (this._client != null)
            {
                TerminateClient();
            }

            try
            {
                // Binding to localEp can fail, for example when the port is already in use, which
                // raises SocketException.
                this._client = new UdpClientWrapper(localEp);
            }
            catch (ArgumentNullException)
            {
                // Each exception type maps to its own Catch_ code so the caller can tell them
                // apart; the exception object itself is not kept.
                return (int)PrepareResultENUM.Catch_ArgumentNullException;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return (int)PrepareResultENUM.Catch_SocketException;
            }
            catch (Exception)
            {
                return (int)PrepareResultENUM.Catch_Exception;
            }
            
            
            return (int)PrepareResultENUM.Success;
        }

        /// <summary>
        /// 作成されている通信端点を破棄します。
        /// </summary>
        /// <returns>作成結果を表します。
        /// <code>作成に成功した場合は 「0」 です。</code>
        /// <code>作成に失敗した場合は 「0」以外を返します。</code>
        /// </returns>
        private int TerminateClient()
        {
            // Receiving is stopped and send callbacks are disabled before the socket is closed,
            // and these two steps run even when no socket exists.
            this._receiveProcessor.Terminate();
            this._sendProcessor.DisableCallback();

            if (this._client != null)
            {
                this._client.Close();
                this._client.Dispose();
                this._client = null;
                // The join runs only when a socket was closed and the helper has a thread. Closing
                // the socket first lets a receive call blocked on it return; the join waits at
                // most 1000 ms and its result is not checked.
                if (this._receiveProcessor.th != null)
                {
                    this._receiveProcessor.th.Join(1000);
                }
            }

            // Success is reported even when the join timed out.
            return (int)PrepareResultENUM.Success;
        }
        
        /// <summary>
        /// 使用されているすべてのアンマネージリソースを解放します
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Repeat calls do nothing. Only the public Dispose path, with disposing true, runs
            // Terminate here; the finalizer path only sets the flag.
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    Terminate();
                }
                this._isDisposed = true;
            }
        }

        /// <summary>
        /// 約束された送信処理が完了した際に呼ばれます。
        /// </summary>
        /// <param name="result">送信処理の結果を表します。
        /// <code>0の場合は正常終了です。</code>
        /// <code>0以外は異常が発生しています。</code>
        /// </param>
        private void SendComplete(int result)
        {
            // The callback is invoked with no null check, so SendCompleteCallback must be set
            // before any send can complete; the same holds for ReceiveCallBack and ErrorCallback
            // below.
            SendCompleteCallback(result);
        }

        /// <summary>
        /// 約束された送信を受信した際に呼ばれます。
        /// </summary>
        /// <param name="remoteEp">送信元の端点を表します。</param>
        /// <param name="length">送信情報の長さを表します。</param>
        /// <param name="param">送信情報です。</param>
        private void Receive(IPEndPoint remoteEp, int length, byte[] param)
        {
          // Passes the remote endpoint, length and buffer from the receive helper through
          // unchanged.
          ReceiveCallBack(remoteEp, length, param);
        }

        /// <summary>
        /// 受信処理でエラーが発生した際に呼ばれます。
        /// </summary>
        /// <param name="err_code">エラー内容を表します。</param>
        private void ReceiveError(int err_code)
        {
            ErrorCallback(err_code);
        }

        #endregion
    }
}

namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
    #region UdpCommThread関連デリゲート定義（コールバック用）

    /// <summary>
    /// Callback signatures for a send result and for a received datagram with its result code,
    /// remote endpoint, length and data.
    /// </summary>
    public delegate void UdpSendThreadCallback(int result);
    public delegate void UdpReceiveThreadCallback(int result, IPEndPoint remoteEp, int length, byte[] param);

    #endregion

}
