namespace MELDARIA.ALControlLib.TcpCommProcessorSection
{
    using System;
    using System.Net.Sockets;

    /// <summary>
    /// TCPでデータを送信する
    /// </summary>
    public sealed class TcpCommSendProcessor
    {
        /// <summary>
        /// 送信終了コールバック機能が有効かどうか
        /// </summary>
        private bool _isCallbackEnable;

        /// <summary>
        /// 送信処理終了時のコールバック先
        /// </summary>
        public TcpCommSendCompleteCallback SendCompleteCallback;

        /// <summary>
        /// コールバック機能を有効化します。
        /// </summary>
        public void EnableCallback()
        {
            this._isCallbackEnable = true;
        }

        /// <summary>
        /// コールバック機能を無効化します。
        /// </summary>
        public void DisableCallback()
        {
            this._isCallbackEnable = false;
        }

        /// <summary>
        /// 送信トリガ
        /// </summary>
        /// <param name="client">送信先のクライアント</param>
        /// <param name="length">送信データ長</param>
        /// <param name="param">送信データ</param>
        public void Send(TcpClient client, int length, byte[] param)
        {
            try
            {
                // Any exception, including a closed client, is reported as Failure rather than
                // thrown.
                client.GetStream().Write(param, 0, length);
                this.ExecCallback((int)SendResultENUM.Success);
            }
            catch (Exception)
            {
                this.ExecCallback((int)SendResultENUM.Failure);
            }
        }

        /// <summary>
        /// 送信結果をコールバック先に通知します。
        /// </summary>
        /// <param name="result">送信結果</param>
        private void ExecCallback(int result)
        {
            if (this._isCallbackEnable == true)
            {
                // Runs the callback asynchronously, so the sender does not wait on it; a null
                // callback while enabled throws.
                this.SendCompleteCallback.BeginInvoke(result, null, null);
            }
        }

        /// <summary>
        /// 送信結果
        /// </summary>
        internal enum SendResultENUM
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
            FatalError = 0xFFFF,
        }
    }
}
