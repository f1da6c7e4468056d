/*
 * Receives UDP datagrams on a background thread and passes each non-empty one to ReceiveCallback.
 * Prepare starts the thread, which blocks in UdpClient.Receive inside an endless loop. The first
 * exception ends the loop and is reported once through ErrorCallback as Failure. Terminate only
 * clears _isCallbackEnable, which suppresses further callbacks while the thread keeps running
 * until Receive throws. Both callbacks must be assigned before Prepare, because the receiving
 * thread invokes them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
    public sealed class UdpCommReceiveProcessor
    {
        /// <summary>
        /// UDP 受信 準備 結果
        /// </summary>
        internal enum PrepareResultENUM : int
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success = 0,
            /// <summary>
            /// 失敗
            /// </summary>
            Failure = 1,
            /// <summary>
            /// 致命的なエラー
            /// </summary>
            FatalError = 65534 + 1
        }
        /// <summary>
        /// UDP 受信 結果
        /// </summary>
        internal enum ReceiveResultENUM : int
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success = 0,
            /// <summary>
            /// 失敗
            /// </summary>
            Failure = 1,
            /// <summary>
            /// 致命的なエラー
            /// </summary>
            FatalError = 65534 + 1
        }

        /// <summary>
        /// Checked before every callback. Prepare sets it and Terminate clears it, and the receive
        /// thread reads it without any lock.
        /// </summary>
        public Boolean _isCallbackEnable;
        public Thread th;
        public UdpCommReceiveCallback ReceiveCallback;
        public UdpCommReceiveErrorCallback ErrorCallback;

        /// <summary>
        /// 受信 準備
        /// </summary>
        /// <returns></returns>
        public Int32 Prepare(UdpClient client)
        {
            try
            {
                // The flag is set before the thread starts so that the first datagram can be
                // delivered. As a background thread, it does not keep the process alive.
                this._isCallbackEnable = true;
                this.th = new Thread(() => Exec(client));
                this.th.IsBackground = true;
                this.th.Start();
                return (Int32)PrepareResultENUM.Success;
            }
            catch (System.Exception)
            {
                // Returns FatalError, which is 65535 as an Int32, when the thread cannot be
                // created or started.
                return (Int32)PrepareResultENUM.FatalError;
            }
        }

        /// <summary>
        /// 受信 終了
        /// </summary>
        public void Terminate()
        {
            this._isCallbackEnable = false;
            return;
        }

        /// <summary>
        /// 受信 処理
        /// </summary>
        /// <param name="client"></param>
        private void Exec(UdpClient client)
        {
            try
            {
                while (true)
                {
                    Byte[] receive_data = null;
                    IPEndPoint remoteEp = null;
                    // Receive blocks until a datagram arrives and fills remoteEp with the sender's
                    // address. An empty datagram is skipped without any callback.
                    receive_data = client.Receive(ref remoteEp);
                    if ((receive_data != null) && (receive_data.Length > 0))
                    {
                        this.ExecCallback_Invoke((Int32)ReceiveResultENUM.Success, remoteEp, receive_data.Length, receive_data);
                    }
                }
            }
            catch (System.Exception)
            {
                this.ExecCallback_Invoke((Int32)ReceiveResultENUM.Failure, null, 0, null);
                return;
            }
        }

        private void ExecCallback_Invoke(Int32 result, IPEndPoint remoteEp, Int32 length, Byte[] receive_data)
        {
            if (this._isCallbackEnable == false)
            {
                return;
            }
            if (result != (Int32)ReceiveResultENUM.Success)
            {
                // BeginInvoke runs the callback asynchronously, so the loop does not wait for it,
                // and callbacks may run at the same time as one another.
                this.ErrorCallback.BeginInvoke(result, null, null);
            }
            else
            {
                this.ReceiveCallback.BeginInvoke(remoteEp, length, receive_data, null, null);
            }
        }
    }
}
