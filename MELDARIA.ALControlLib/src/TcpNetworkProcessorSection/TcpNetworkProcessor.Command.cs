namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    /// <summary>
    /// TCP処理プロセッサクラス：発行コマンド一覧
    /// (in a file of their own so that the speaker stand-in in stubs/ compiles the same values)
    /// </summary>
    public sealed partial class TcpNetworkProcessor
    {
        /// <summary>
        /// (バス)発行コマンド一覧
        /// </summary>
        internal enum ControlCommandENUM : ushort
        {
            /// <summary>
            /// 生存確認コマンド（マニュアルモード 送信のみ）
            /// </summary>
            KeepAlive = 0x0000,
            /// <summary>
            /// 生存確認コマンド（オートモード 送信のみ）
            /// </summary>
            KeepAliveAuto = 0x0001,
            /// <summary>
            /// スピーカ確認コマンド
            /// </summary>
            CheckSpeaker = 0x0002,
            /// <summary>
            /// スピーカベース設定コマンド
            /// </summary>
            SetupBase = 0x0003,
            /// <summary>
            /// デバイス同期状態確認コマンド
            /// </summary>
            CheckSync = 0x0004,
            /// <summary>
            /// フィルタ制御コマンド
            /// </summary>
            ControlFilter = 0x0005,
            /// <summary>
            /// フィルタ情報取得コマンド
            /// </summary>
            GetFilter = 0x0006,
            /// <summary>
            /// ルーティング制御コマンド
            /// </summary>
            ControlRouting = 0x0007,
            /// <summary>
            /// ルーティング情報取得コマンド
            /// </summary>
            GetRouting = 0x0008,
            /// <summary>
            /// 静的制御コマンド
            /// </summary>
            ControlStatic = 0x0009,
            /// <summary>
            /// 静的パラメータ保存コマンド
            /// </summary>
            StoreStatic = 0x000a,
            /// <summary>
            /// 静的制御最終更新時間データ送信コマンド
            /// </summary>
            UpdateStaticTimeStamp = 0x000b,
            /// <summary>
            /// ユニット型番情報確認コマンド
            /// </summary>
            CheckUnitType = 0x000c,
            /// <summary>
            /// FW情報確認コマンド
            /// </summary>
            CheckFW = 0x000d,
            /// <summary>
            /// FW更新モード確認コマンド
            /// </summary>
            CheckFwUpdateMode = 0x000e,
            /// <summary>
            /// FW転送完了コマンド
            /// </summary>
            TransferFwComplete = 0x000f,
            /// <summary>
            /// FW更新バイナリ状態確認コマンド
            /// </summary>
            CheckFwBinaryStatus = 0x0010,
            /// <summary>
            /// FW更新フラッシュ状態確認コマンド
            /// </summary>
            CheckFwFlushingStatus = 0x0011,
            /// <summary>
            /// ユニットID確認コマンド
            /// </summary>
            CheckUnitID = 0x0012,
            /// <summary>
            /// ユニットID設定コマンド
            /// </summary>
            UpdateUnitID = 0x0013,
            /// <summary>
            /// All Mute ON/OFFコマンド
            /// </summary>
            ExecMuteAll = 0x0014,
            /// <summary>
            /// Stack Mute ON/OFFコマンド
            /// </summary>
            ExecMuteStack = 0x0015,
            /// <summary>
            /// Speaker Mute ON/OFFコマンド
            /// </summary>
            ExecMuteSpeaker = 0x0016,
            /// <summary>
            /// Unit ON/OFFコマンド
            /// </summary>
            ExecMuteUnit = 0x0017,
            /// <summary>
            /// プリセット状態確認コマンド
            /// </summary>
            CheckPreset = 0x0018,
            /// <summary>
            /// プリセット状態の読込コマンド
            /// </summary>
            LoadPreset = 0x0019,
            /// <summary>
            /// プリセット状態の保存コマンド
            /// </summary>
            StorePreset = 0x001a,
            /// <summary>
            /// プリセット状態の廃棄コマンド
            /// </summary>
            TrashPreset = 0x001b,
            /// <summary>
            /// プリセットコンテンツのアップロードコマンド
            /// </summary>
            UploadPreset = 0x001c,
            /// <summary>
            /// プリセットコンテンツのダウンロードコマンド
            /// </summary>
            DownloadPreset = 0x001d,
            /// <summary>
            /// システムパラメータ保存コマンド
            /// </summary>
            StoreSystemParam = 0x001e,
            /// <summary>
            /// システムパラメータ最終更新時間データ送信コマンド
            /// </summary>
            UpdateSystemTimestamp = 0x001f,
            /// <summary>
            /// システムパラメータ一括アップロードコマンド
            /// </summary>
            UploadSystemParam = 0x0020,
            /// <summary>
            /// プリセット名称一括アップロードコマンド
            /// </summary>
            UploadPresetName = 0x0021,
            /// <summary>
            /// 静的制御情報一括アップロードコマンド（バンドル名情報含む）
            /// </summary>
            UploadBundleName = 0x0022,
            /// <summary>
            /// 静的制御情報一括ダウンロードコマンド（バンドル名情報含む）
            /// </summary>
            DownloadStaticAll = 0x0023,
            /// <summary>
            /// システム全情報一括アップロードコマンド（コンフィグ用）（静的制御情報のみ、動的制御情報は未対応）
            /// </summary>
            UploadSystemAll = 0x0024,
            /// <summary>
            /// システム全情報一括ダウンロードコマンド（コンフィグ用）（プリセット状態、静的制御情報のみ、動的制御情報は未対応）
            /// </summary>
            DownloadSystemAll = 0x0025,
            /// <summary>
            /// ユニットLED点灯/消灯/Blinkコマンド
            /// </summary>
            ControlLED = 0x0026,
            /// <summary>
            /// 現在のプリセット状態アップロードコマンド
            /// </summary>
            UploadCurrentPreset = 0x0027,
            /// <summary>
            /// 現在のプリセット状態とプリセット番号をアップロードコマンド
            /// </summary>
            UploadCurrentPresetAndChangePresetNo = 0x0028
        }

        /// <summary>
        /// (FTP)発行コマンド一覧 
        /// </summary>
        internal enum FtpCommandENUM : ushort
        {
            /// <summary>
            /// アップロード 
            /// </summary>
            Upload = 0x1000,
            /// <summary>
            /// ダウンロード 
            /// </summary>
            Download = 0x1001,
            /// <summary>
            /// FTPコマンドビット 
            /// </summary>
            FtpCommandBit = 0x1000
        }

    }
}
