/*
 * Runs one FTP upload at a time on a background thread and reports the outcome through a callback
 * set by the caller. Prepare stores the credentials, which are read only when the request is
 * built, so Prepare has to be called before Upload. Upload goes through InvokeThread, which under
 * _lock refuses with Busy while a thread is alive, records the sequence ID and command type, and
 * starts ExecUpload. ExecUpload sends the bytes, passes Success or Failure with the stored IDs to
 * the callback, and then calls Terminate. Cancel also uses Terminate to disable the callback, stop
 * a live thread and reset the stored IDs.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;
using System.Threading;


namespace MELDARIA.ALControlLib.FtpCommProcessorSection
{
    public sealed class FtpCommProcessor : IFtpCommProcessor
    {
        /// <summary>
        /// 呼び出し元へ通知する際の戻り値
        /// </summary>
        internal enum FtpTransferResultENUM
        {
            /// <summary>
            /// 処理成功
            /// </summary>
            Success = (0x000),

            /// <summary>
            /// 処理失敗
            /// </summary>
            Failure = (0x0001),

            /// <summary>
            /// ビジー
            /// </summary>
            Busy = (0x002),

            /// <summary>
            /// 致命的エラー
            /// </summary>
            FatalError = (0xFFFF),
        }



        // インスタンスロック用オブジェクト
        private readonly object _lock = new object();

        //シーケンスID
        private UInt16 _sequenceId = 0;

        //コマンド
        private UInt16 _commandType = 0;

        //コールバック有効・無効
        bool _isCallbackEnable = false;

        //アカウント情報
        private string _user = null;
        private string _password = null;

        /// <summary>
        /// 送信処理を行うスレッド
        /// </summary>
        private System.Threading.Thread _process = null;

        /// <summary>
        /// 送信スレッドが動作中かどうか
        /// </summary>
        private bool IsBusy
        {
            // Busy means a transfer thread exists and has not finished; a thread that has ended
            // counts as idle even before _process is cleared.
            get
            {
                if (this._process == null)
                {
                    return false;
                }
                return this._process.IsAlive;
            }
        }



        private TcpNetworkFtpTransferCompleteCallback TranferCompleteCallback;
        public void SetTransferCompleteCallback(TcpNetworkFtpTransferCompleteCallback callback)
        {
            // The callback is stored without taking _lock; when it is null, the completion notice
            // is simply not sent.
            TranferCompleteCallback = callback;
        }



        /// <summary>
        ///  オブジェクトの分割生成
        /// </summary>
        public void Prepare(string user, string password)
        {
            lock (this._lock)
            {
                //ビジー状態で要請があった場合は例外
                if (this.IsBusy == true)
                {
                    // Credentials cannot be changed while a transfer is running.
                    throw new InvalidOperationException();
                }

                //ユーザ情報を更新
                this._user = user;
                this._password = password;
            }
        }



        /// <summary>
        /// 処理を中断し、適切な後始末を行う
        /// 呼び出しフローは‘続けて他の操作を行う事を前提としている’
        /// </summary>
        public void Terminate()
        {
            lock (this._lock)
            {
                //通知
                //結果によらずコールバック無効とする
                this._isCallbackEnable = false;

                //未使用であれば何も行わない。
                if (this.IsBusy == false)
                {
                    return;
                }

                //スレッドに Abortで中断要請を出し Joinで終了まで待つ
                this._process.Abort();
                // Join waits until the aborted thread has ended before the state is reset, so a
                // following Upload sees IsBusy as false.
                this._process.Join();

                this._process = null;
                this._sequenceId = (UInt16)0;
                this._commandType = (UInt16)0;
            }
        }



        /// <summary>
        /// 外部から処理をキャンセルする
        /// </summary>
        public void Cancel()
        {
            this.Terminate();
        }



        /// <summary>
        /// FTP UPLOADを要求する
        /// </summary>
        /// <param name="seq_id">送信元から返却指定されたシーケンスID</param>
        /// <param name="type">コマンド</param>
        /// <param name="url">アップロード先URL</param>
        /// <param name="data">送信元がアップロード依頼したデータ</param>
        public int Upload(UInt16 seq_id, UInt16 type, string url, byte[] data)
        {
            // The lambda captures url and data, so the array is read later on the worker thread; a
            // null array throws there and is reported as Failure.
            ThreadStart proc = () => this.ExecUpload(url, data);
            // Returns 0 when the thread was started, or 2 when an earlier transfer is still
            // running.
            return this.InvokeThread(seq_id, type, proc);
        }



        /// <summary>
        /// FTP DOWNLOADを要求する（未対応）
        /// </summary>
        public int DownLoad(UInt16 seq_id, UInt16 type, string url, string local_file)
        {
            throw new NotSupportedException();
        }



        /// <summary>
        /// スレッドを起動する
        /// </summary>
        /// <param name="seq_id">シーケンスID</param>
        /// <param name="type">コマンド</param>
        /// <param name="proc">転送実行メソッド</param>
        /// <returns>正常に処理を開始した場合は SUCCESS (リターンは今の所使用される可能性が無い)</returns>
        private int InvokeThread(UInt16 seq_id, UInt16 type, ThreadStart proc)
        {
            //ビジー状態は新規要求を拒否
            lock (this._lock)
            {
                if (this.IsBusy == true)
                {
                    //前の実行が残っている場合は NG_BUSY
                    return (int)(FtpTransferResultENUM.Busy);
                }

                this._sequenceId = seq_id;
                this._commandType = type;
                // Setting this again turns the callback back on after a Terminate or Cancel from
                // an earlier transfer.
                this._isCallbackEnable = true;

                //スレッド作成
                this._process = new System.Threading.Thread(proc);

                //コールバックなので バックグラウンド設定
                this._process.IsBackground = true;

                //スレッド投入
                this._process.Start();

                return (int)(FtpTransferResultENUM.Success);
            }
        }



        /// <summary>
        /// 実際のアップロード処理
        /// </summary>
        /// <param name="url">転送先</param>
        /// <param name="data">転送データ</param>
        private void ExecUpload(string url, byte[] data)
        {
            try
            {
                var request = this.CreateFtpClient(url);
                request.Method = WebRequestMethods.Ftp.UploadFile;

                using (Stream stream = request.GetRequestStream())
                {
                    // The whole array is written in one call, and the using block closes the
                    // stream afterwards.
                    stream.Write(data, 0, data.Length);
                }

                TransferThreadCallback_Invoke((int)FtpTransferResultENUM.Success);
            }
            catch (Exception)
            {
                // Every exception, from building the request to writing the stream, ends as
                // Failure; no detail of the exception is passed on.
                TransferThreadCallback_Invoke((int)FtpTransferResultENUM.Failure);
            }
        }



        /// <summary>
        /// FTPクライアント作成
        /// </summary>
        private FtpWebRequest CreateFtpClient(string url)
        {
            // WebRequest.Create picks the request type from the URL scheme, so a URL that is not
            // ftp makes this cast throw, and ExecUpload reports that as Failure.
            FtpWebRequest ret = (FtpWebRequest)(WebRequest.Create(url));
            ret.Credentials = new NetworkCredential(this._user, this._password);
            // KeepAlive false closes the control connection once the request is done instead of
            // keeping it open for reuse.
            ret.KeepAlive = false;
            return ret;
        }


        private void TransferThreadCallback_Invoke(int result)
        {
            if (this._isCallbackEnable && (TranferCompleteCallback != null))
            {
                // BeginInvoke starts the callback asynchronously, so this worker thread does not
                // wait for it to finish.
                TranferCompleteCallback.BeginInvoke(this._sequenceId, this._commandType, result, null, null);
            }

            // Terminate runs next on this worker thread; the callback has already been started by
            // then.
            this.Terminate();
        }
    }
}
