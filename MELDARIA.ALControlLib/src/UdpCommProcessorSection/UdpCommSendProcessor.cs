/*
 * Sends one UDP datagram synchronously through a caller-supplied UdpClient. It reports the
 * outcome, Success or Failure from SendResultENUM as an int, to SendCompleteCallback, which is
 * started through BeginInvoke. Reporting stays off until EnableCallback is called and can be
 * turned off again with DisableCallback.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace MELDARIA.ALControlLib.UdpCommProcessorSection {
    public sealed class UdpCommSendProcessor {
        #region フィールド
        internal enum SendResultENUM {
            Success = 0,
            Failure = 1
        }
        /// <summary>
        /// Defaults to false, so no callback runs until EnableCallback is called.
        /// </summary>
        private Boolean _isCallbackEnable;
        #endregion フィールド

        #region プロパティ

        #endregion プロパティ

        #region コンストラクタ

        #endregion コンストラクタ

        #region パブリックメソッド
        /// <summary>
        /// Send完了時のコールバック
        /// 呼び元にて、非同期にてコールバックを行う
        /// </summary>
        public UdpCommSendCompleteCallback SendCompleteCallback;

        /// <summary>
        /// Send完了時のコールバックを有効にする
        /// </summary>
        public void EnableCallback() {
            _isCallbackEnable = true;
        }

        /// <summary>
        /// Send完了時のコールバックを無効にする
        /// </summary>
        public void DisableCallback() {
            _isCallbackEnable = false;
        }

        public void Send(UdpClient client, IPEndPoint remoteEp, int length, Byte[] param) {
            try {
                // Sends the first length bytes of param. Any exception thrown by the send is
                // turned into a Failure result instead of propagating.
                client.Send(param, length, remoteEp);
                ExecCallback_Invoke((int)SendResultENUM.Success);
            } catch (Exception) {
                ExecCallback_Invoke((int)SendResultENUM.Failure);
            }
        }
        #endregion パブリックメソッド

        #region プライベートメソッド
        /// <summary>
        /// コールバック実行(非同期呼び出し)
        /// </summary>
        /// <param name="result"></param>
        private void ExecCallback_Invoke(int result) {
            if (this._isCallbackEnable == true) {
                // BeginInvoke starts the delegate asynchronously and no EndInvoke follows, so Send
                // returns without waiting for the callback.
                this.SendCompleteCallback.BeginInvoke(result, null, null);
            }
        }
        #endregion プライベートメソッド
    }
}
