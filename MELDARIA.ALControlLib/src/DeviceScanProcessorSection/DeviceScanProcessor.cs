using System;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.TcpNetworkProcessorSection;

namespace MELDARIA.ALControlLib.DeviceScanProcessorSection
{
    /// <summary>
    /// スキャンプロセッサクラス 
    /// </summary>
    public sealed class DeviceScanProcessor : IDisposable
    {
        /// <summary>
        /// IP変更結果
        /// </summary>
        internal enum ChangeIpResultENUM : int
        {
            /// <summary>
            /// 成功 
            /// </summary>
            Success = 0,
            /// <summary>
            /// キャンセル 
            /// </summary>
            Cancel = 1,
            /// <summary>
            /// 失敗
            /// </summary>
            Failure = 2,
            /// <summary>
            /// UDP通信エラー発生 
            /// </summary>
            UdpCommError = 0x8001,
            /// <summary>
            /// 宛先不明 
            /// </summary>
            UnknownDevice = 0x8002,
            /// <summary>
            /// リトライタイムアウト 
            /// </summary>
            RetryTimeout = 0x8003,
            /// <summary>
            /// 再起動確認できず（IP未変更）
            /// </summary>
            NoRebootResponse = 0x8004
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
            /// UDP通信エラー発生
            /// </summary>
            UdpCommError = 0x8001,
            /// <summary>
            /// 宛先不明 
            /// </summary>
            UnknownDevice = 0x8002,
            /// <summary>
            /// シーケンス廃棄 
            /// </summary>
            AlreadyDisposed = 0xfffe,
            /// <summary>
            /// 致命的なエラー 
            /// </summary>
            FatalError = 0xffff
        }

        /// <summary>
        /// コントロール実行結果
        /// </summary>
        internal enum ControlResultENUM : int
        {
            /// <summary>
            /// 成功 
            /// </summary>
            Success = 0,
            /// <summary>
            /// キャンセル 
            /// </summary>
            Cancel = 1,
            /// <summary>
            /// 失敗 
            /// </summary>
            Failure = 2,
            /// <summary>
            /// UDP通信エラー発生 
            /// </summary>
            UdpCommError = 0x8001,
            /// <summary>
            /// 宛先不明 
            /// </summary>
            UnknownDevice = 0x8002,
            /// <summary>
            /// リトライタイムアウト 
            /// </summary>
            RetryTimeout = 0x8003,
            /// <summary>
            /// 端末からの応答が確認できない 
            /// </summary>
            NoRebootResponse = 0x8004
        }

        /// <summary>
        /// スキャンステータス 
        /// </summary>
        internal enum DeviceScanStatusENUM : ushort
        {
            /// <summary>
            /// アイドル状態
            /// </summary>
            Idle = 0,
            /// <summary>
            /// ユニット探索 
            /// </summary>
            SearchUnit = 1,
            /// <summary>
            /// IP変更 
            /// </summary>
            ChangeIp = 2,
            /// <summary>
            /// IP変更（スキャン中 ※SeqStatus上の表示のみ） 
            /// </summary>
            ChangeIpScanning = 3,
            /// <summary>
            /// コントロールコマンド
            /// </summary>
            ControlCommand = 4
        }
  
        /// <summary>
        /// スキャン結果
        /// </summary>
        internal enum ScanResultENUM : int
        {
            /// <summary>
            /// 完了 
            /// </summary>
            Complete = 0,
            /// <summary>
            /// キャンセル 
            /// </summary>
            Cancel = 1,
            /// <summary>
            /// UDP通信エラー発生 
            /// </summary>
            UdpCommError = 0x8001
        }

        /// <summary>
        /// 他のロックオブジェクトにアクセスしている可能性があるので
        /// デッドロックを防ぐため、基本的にこのオブジェクトをlock以外で使用禁止
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// (DeviceScanProcessor)一意オブジェクト 
        /// </summary>
        private static volatile DeviceScanProcessor _unique;

        /// <summary>
        /// (DeviceScanProcessor)オブジェクトを既にdisposeしているか判定
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// (DeviceScanProcessor)エンジンクラス
        /// </summary>
        private DeviceScanProcessorEngine _engine;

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
        /// インターフェース取得
        /// </summary>
        internal IDeviceScanProcessor Interface
        {
            get
            {
                // 既にDispose済のインターフェースはnullを返す
                if (this.IsAlreadyDisposed)
                {
                    return null;
                }

                return this._engine;
            }
        }

        /// <summary>
        /// (DeviceScanProcessor)オブジェクト取得 
        /// </summary>
        /// <returns>(DeviceScanProcessor)オブジェクトを返す</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static DeviceScanProcessor GetInstance()
        {
            // 未使用の場合はnew (初期化タイミングはロックする) 
            if (_unique == null)
            {
                lock (_lock)
                {
                    if (_unique == null)
                    {
                        _unique = new DeviceScanProcessor();
                    }
                }
            }

            return _unique;
        }

        /// <summary>
        /// コンストラクタ 
        /// </summary>
        private DeviceScanProcessor()
        {
            this._isDisposed = false;
            this._engine = new DeviceScanProcessorEngine();
        }

        /// <summary>
        /// デストラクタ 
        /// </summary>
        ~DeviceScanProcessor()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// リソースを開放する
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // ファイナライザを抑止
            GC.SuppressFinalize(this);
        }

        #region プライベートメソッド

        /// <summary>
        /// リソースを開放する 
        /// </summary>
        /// <param name="disposing">明示的な呼出しか</param>
        private void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    this._engine.Dispose();
                }
                
                // 開放済をフラグ保持
                this._isDisposed = true;
            }
        }

        #endregion 
    }
}
