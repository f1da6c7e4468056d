using System;

namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    /// <summary>
    /// TCP処理プロセッサクラス 
    /// </summary>
    public sealed partial class TcpNetworkProcessor : IDisposable
    {
        /// <summary>
        /// コネクション実行結果 
        /// </summary>
        internal enum ConnectResultENUM : int
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success = 0,
            /// <summary>
            /// 通信リンク不成立 
            /// </summary>
            FailConnect = 0x8001,
            /// <summary>
            /// OFFLINE状態 
            /// </summary>
            OffLine = 0x8fff,
            /// <summary>
            /// 致命的なエラー 
            /// </summary>
            FatalError = 0xffff
        }

        /// <summary>
        /// サーチ実行結果 
        /// </summary>
        internal enum SearchResultENUM : int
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
            /// OFFLINE状態により失敗 
            /// </summary>
            OnLine = 0x8fff,
            /// <summary>
            /// 致命的なエラー 
            /// </summary>
            FatalError = 0xffff
        }

        /// <summary>
        /// コマンド実行結果 
        /// </summary>
        internal enum CommandResultENUM : int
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
            /// 受信パケット増大 
            /// </summary>
            CommandPackageComplete = 2,
            /// <summary>
            /// 切断 
            /// </summary>
            Disconnected = 0x8001,
            /// <summary>
            /// OFFLINE状態 
            /// </summary>
            OFFLINE = 0xf000,
            /// <summary>
            /// セッションなし 
            /// </summary>
            SessionNotExist = 0xf001,
            /// <summary>
            /// 致命的なエラー 
            /// </summary>
            FatalError = 0xffff
        }

        /// <summary>
        /// 他のロックオブジェクトにアクセスしている可能性があるので
        /// デッドロックを防ぐため、基本的にこのオブジェクトをlock以外で使用禁止
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// 一意オブジェクト 
        /// </summary>
        private static volatile TcpNetworkProcessor _unique;

        /// <summary>
        /// オブジェクトを既にdisposeしているか判定
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// プロセッサのインターフェース 
        /// </summary>
        private TcpNetworkProcessorEngine _engine;
        /// <summary>
        /// TCPオブジェクト管理クラス
        /// </summary>
        private TcpNetworkManager _manager;

        /// <summary>
        /// Dispose済か 
        /// </summary>
        public bool IsAlreadyDisposed
        {
            get
            {
                return this._isDisposed;
            }
        }

        /// <summary>
        /// インターフェース 
        /// </summary>
        public ITcpNetworkProcessor Interface
        {
            get 
            { 
                return this._engine; 
            }
        }

        /// <summary>
        /// (TcpNetworkProcessor)オブジェクト取得 
        /// </summary>
        /// <returns>(TcpNetworkProcessor)オブジェクトを返す</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static TcpNetworkProcessor GetInstance()
        {
            // 未使用の場合はnew (初期化タイミングはロックする) 
            if (_unique == null)
            {
                lock (_lock)
                {
                    if (_unique == null)
                    {
                        _unique = new TcpNetworkProcessor();
                    }
                }
            }

            return _unique;
        }

        /// <summary>
        /// コンストラクタ 
        /// </summary>
        private TcpNetworkProcessor()
        {
            this._isDisposed = false;
            this._manager = new TcpNetworkManager();
            this._engine = new TcpNetworkProcessorEngine(this._manager);
        }

        /// <summary>
        /// デストラクタ 
        /// </summary>
        ~TcpNetworkProcessor()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// オブジェクトが不要になったらプロセスを明示的に開放する
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // ファイナライザを抑止
            GC.SuppressFinalize(this);
        }

        #region プライベートメソッド

        /// <summary>
        /// オブジェクトが不要になったらプロセスを明示的に開放する 
        /// </summary>
        /// <param name="disposing">明示的な呼出しからフラグを受取る</param>
        private void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    this._engine.Dispose();
                    this._manager.Dispose();
                }
                this._engine = null;
                this._manager = null;

                // 開放済をフラグ保持
                this._isDisposed = true;
            }
        }

        #endregion
    }
}
