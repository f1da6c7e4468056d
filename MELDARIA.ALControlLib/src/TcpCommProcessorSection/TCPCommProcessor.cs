/*
 * Manages a single outgoing TCP connection: Connect and Reconnect open a client to a remembered
 * endpoint, Send hands data to a send processor, and a receive processor reads the stream in the
 * background. Results and incoming data reach the caller through three delegates set with the
 * Set...Callback methods, which the private SendComplete, Receive and ReceiveError relay to.
 * Connect, Reconnect and Send serialise on one lock. The endpoint object _commInformation is the
 * shared state that tells Reconnect where to go.
 */
using System;
using System.Net;
using System.Net.Sockets;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.TcpCommProcessorSection
{
    public sealed class TcpCommProcessor : ITcpCommProcessor
    {
        /// <summary>
        /// Connect, Reconnect and Send return plain ints that use these same values: 0, 1 and
        /// 0xFFFF.
        /// </summary>
        internal enum ConnectResultENUM
        {
            Success = 0x00,
            FailConnect = 0x01,

            FatalError = 0xFFFF,
        }

        internal enum SendResultENUM
        {
            Success = 0x00,
            Failure = 0x01,

            FatalError = 0xFFFF,
        }

        private const int SEND_WAIT_TIMEOUT = 1000;

        private readonly Object _lock = new Object();

        /// <summary>
        /// Set once by Dispose and never cleared, so a second Dispose does nothing.
        /// </summary>
        private bool _isDisposed = false;

        private TcpClientWrapper _client = null;

        private readonly IPEndPoint _commInformation;

        private readonly TcpCommReceiveProcessor _receiveProcessor;
        private readonly TcpCommSendProcessor _sendProcessor;

        public ITcpCommProcessor Interface { get { return this; } }

        public TcpNetworkSendCompleteCallback SendCompleteCallback;
        public TcpNetworkReceiveCallback ReceiveCallBack;
        public TcpNetworkErrorCallback ErrorCallback;

        public TcpCommProcessor()
        {
            // An Any address with port 0 marks an endpoint that has never been set; Reconnect
            // refuses to run while either part still holds that value.
            _commInformation = new IPEndPoint(IPAddress.Any, 0);

            _receiveProcessor = new TcpCommReceiveProcessor();
            _receiveProcessor.ReceiveCallback = new TcpCommReceiveCallback(Receive);
            _receiveProcessor.ErrorCallback = new TcpCommReceiveErrorCallback(ReceiveError);

            _sendProcessor = new TcpCommSendProcessor();
            _sendProcessor.SendCompleteCallback = new TcpCommSendCompleteCallback(SendComplete);
        }

        ~TcpCommProcessor()
        {
            Dispose(false);
        }

        public bool IsConnected()
        {
            try
            {
                // With no client, or if reading the socket throws, the connection counts as down.
                if (_client == null) { return false; }

                var sock = _client.Client;
                return sock.Connected;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public int Connect(IPAddress ip_addr, int port)
        {
            lock (_lock)
            {
                try
                {
                    if (IsConnected())
                    {
                        // Asking again for the endpoint already connected is a no-op returning 0;
                        // any other endpoint drops the current connection first.
                        if (_commInformation.Address.Equals(ip_addr) && _commInformation.Port == port)
                        {
                            return 0;
                        }
                        else
                        {
                            Disconnect();
                        }
                    }

                    _commInformation.Address = ip_addr;
                    _commInformation.Port = port;

                    ConnectTCP();
                    return 0;
                }
                catch (Exception)
                {
                    // Any failure, including one rethrown by ConnectTCP, comes back as 0xFFFF.
                    return 0xFFFF;
                }
            }
        }

        public int Reconnect()
        {
            lock (_lock)
            {
                try
                {
                    if (_commInformation.Address.Equals(IPAddress.Any) || _commInformation.Port == 0)
                    {
                        return 0xFFFF;
                    }
                    if (IsConnected())
                    {
                        return 0;
                    }

                    ConnectTCP();
                    return 0;
                }
                catch (Exception)
                {
                    // Unlike Connect, a failed reconnect returns 1, leaving 0xFFFF for an endpoint
                    // that was never set.
                    return 1;
                }
            }
        }

        public void Disconnect()
        {
            try
            {
                // Callbacks are turned off before the socket is torn down, and ConnectTCP turns
                // them back on only after a new stream exists. Errors here are swallowed so that
                // Disconnect can run from catch blocks and from Dispose.
                _sendProcessor.DisableCallback();
                _receiveProcessor.DisableCallback();

                DisconnectTCP();
            }
            catch
            {
            }
        }

        public void SetSendCompleteCallback(TcpNetworkSendCompleteCallback callback)
        {
            SendCompleteCallback = callback;
        }

        public void SetReceiveCallback(TcpNetworkReceiveCallback callback)
        {
            ReceiveCallBack = callback;
        }

        public void SetErrorCallback(TcpNetworkErrorCallback callback)
        {
            ErrorCallback = callback;
        }

        public int Send(int length, Byte[] send_param)
        {
            lock (_lock)
            {
                if (IsConnected() == false)
                {
                    // Returns 1 when not connected. A return of 0 only means the data was queued;
                    // the send outcome arrives later through SendCompleteCallback.
                    return 1;
                }

                //非同期送信キューに登録
                _sendProcessor.Send(_client, length, send_param);
            }

            return 0;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (_isDisposed == false)
            {
                if (disposing == true)
                {
                    // Only an explicit Dispose disconnects; when called from the finalizer, just
                    // the flag is set.
                    Disconnect();
                }

                _isDisposed = true;
            }
        }

        private void ConnectTCP()
        {
            try
            {
                // Any earlier client that is no longer connected is released before a new one is made.
                Disconnect();

                //Client作成
                _client = new TcpClientWrapper();

                //接続
                _client.Connect(_commInformation);

                //ストリーム取得
                var stream = _client.GetStream();

                // Writes give up after SEND_WAIT_TIMEOUT, 1000 milliseconds.
                stream.WriteTimeout = SEND_WAIT_TIMEOUT;

                //各プロセッサ制御開始
                _sendProcessor.EnableCallback();
                _receiveProcessor.EnableCallback();

                //受信開始
                _receiveProcessor.StartReceive(stream);
            }
            catch
            {
                // On failure the half-built client is released and the exception rethrown, so
                // Connect and Reconnect turn it into their error codes.
                Disconnect();
                throw;
            }
        }

        private void DisconnectTCP()
        {
            var client = _client;
            // The field is cleared before closing, so IsConnected reports false at once and a
            // repeat call returns early.
            _client = null;

            if (client == null) { return; }

            try
            {
                try
                {
                    // A failing shutdown, for example on a socket that never connected, is ignored
                    // so that Close and Dispose still run.
                    client.Client.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                }
            }
            finally
            {
                client.Close();
                client.Dispose();
            }
        }

        //非同期送信完了
        private void SendComplete(int result)
        {
            SendCompleteCallback(result);
        }

        //非同期受信完了
        private void Receive(int length, Byte[] param)
        {
            ReceiveCallBack(length, param);
        }

        //受信時エラー発生
        private void ReceiveError(int err_code)
        {
            ErrorCallback(err_code);
        }
    }
}

namespace MELDARIA.ALControlLib.TcpCommProcessorSection
{
    #region TcpCommThread関連デリゲート定義（コールバック用）

    /// <summary>
    /// Delegate shapes that report a result code, with receive also passing a length and byte
    /// buffer.
    /// </summary>
    public delegate void TcpSendThreadCallback(int result);
    public delegate void TcpReceiveThreadCallback(int result, int length, byte[] param);

    #endregion

    /// <summary>
    /// TCP通信関連構造体定義
    /// </summary>
    public sealed class TcpCommInformation
    {
        /// <summary>
        /// クライアント側ＩＰアドレスプロパティ
        /// </summary>
        public System.Net.IPAddress LocalIpAddress { get; set; }

        /// <summary>
        /// クライアント側ポート番号プロパティ
        /// </summary>
        public int LocalPort { get; set; }

        /// <summary>
        /// サーバ側ＩＰアドレスプロパティ
        /// </summary>
        public System.Net.IPAddress RemoteIpAddress { get; set; }

        /// <summary>
        /// サーバ側ポート番号プロパティ
        /// </summary>
        public int RemotePort { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TcpCommInformation()
        {
            //ローカルＩＰアドレス
            this.LocalIpAddress = null;

            //ローカルポート番号
            this.LocalPort = 0;

            //リモートＩＰアドレス
            this.RemoteIpAddress = null;

            //リモートポート番号
            this.RemotePort = 0;

        }

    }

}
