namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)コマンドID定数群
    /// </summary>
    internal static class CommandIdConstant {
        /// <summary>ステータス通知</summary>
        public const ushort NOTIFY_STATUS = 0x0000;
        /// <summary>生存確認</summary>
        public const ushort KEEP_ALIVE = 0x0000;
        /// <summary>基本設定</summary>
        public const ushort SETUP_BASE = 0x0001;
        /// <summary>同期確認</summary>
        public const ushort CHECK_SYNC = 0x0002;
        /// <summary>フィルタ設定送信</summary>
        public const ushort UPLOAD_FILTERS = 0x0003;
        /// <summary>フィルタ設定受信</summary>
        public const ushort DOWNLOAD_FILTERS = 0x0004;
        /// <summary>ステアリング設定保存</summary>
        public const ushort STORE_STEERING = 0x0005;
        /// <summary>ステアリング設定受信</summary>
        public const ushort DOWNLOAD_STEERING = 0x0006;
        /// <summary>ステアリング設定送信</summary>
        public const ushort UPLOAD_STEERING = 0x0007;
        /// <summary>ルーティング設定送信</summary>
        public const ushort UPLOAD_ROUTING = 0x0008;
        /// <summary>ルーティング設定受信</summary>
        public const ushort DOWNLOAD_ROUTING = 0x0009;
        /// <summary>スタティック設定送信</summary>
        public const ushort UPLOAD_STATICS = 0x000A;
        /// <summary>スタティック設定受信</summary>
        public const ushort DOWNLOAD_STATICS = 0x000B;
        /// <summary>スタティック設定保存</summary>
        public const ushort STORE_STATICS = 0x000C;
        /// <summary>スタティック設定タイムスタンプ更新</summary>
        public const ushort UPDATE_STATIC_TIMESTAMP = 0x000D;

        /// <summary>ユニット種別確認</summary>
        public const ushort CHECK_UNIT_TYPE = 0x0100;
        /// <summary>FWバージョン確認</summary>
        public const ushort CHECK_FW_VERSION = 0x0121;
        /// <summary>FW更新モード確認</summary>
        public const ushort CHECK_FW_UPDATE_MODE = 0x0122;
        /// <summary>FW送信完了</summary>
        public const ushort UPLOAD_FW_COMPLETE = 0x0123;
        /// <summary>FW状態確認</summary>
        public const ushort CHECK_FW_STATUS = 0x0124;
        /// <summary>FWフラッシュ状態確認</summary>
        public const ushort CHECK_FW_FLUSHING = 0x0125;
        /// <summary>ユニットID確認</summary>
        public const ushort CHECK_UNIT_ID = 0x0110;
        /// <summary>ユニットID更新</summary>
        public const ushort UPDATE_UNIT_ID = 0x0111;

        /// <summary>全体ミュート確認</summary>
        public const ushort CHECK_MUTE_ALL = 0x0130;
        /// <summary>全体ミュート制御</summary>
        public const ushort CONTROL_MUTE_ALL = 0x0131;
        /// <summary>スタックミュート確認</summary>
        public const ushort CHECK_MUTE_STACK = 0x0140;
        /// <summary>スタックミュート制御</summary>
        public const ushort CONTROL_MUTE_STACK = 0x0141;
        /// <summary>スピーカーミュート確認</summary>
        public const ushort CHECK_MUTE_SPEAKER = 0x0150;
        /// <summary>スピーカーミュート制御</summary>
        public const ushort CONTROL_MUTE_SPEAKER = 0x0151;
        /// <summary>ユニットミュート確認</summary>
        public const ushort CHECK_MUTE_UNIT = 0x0160;
        /// <summary>ユニットミュート制御</summary>
        public const ushort CONTROL_MUTE_UNIT = 0x0161;

        /// <summary>プリセット番号確認</summary>
        public const ushort CHECK_PRESET_NO = 0x0200;
        /// <summary>プリセット読み込み</summary>
        public const ushort LOAD_PRESET = 0x0201;
        /// <summary>プリセット保存</summary>
        public const ushort STORE_PRESET = 0x0202;
        /// <summary>プリセット削除</summary>
        public const ushort TRASH_PRESET = 0x0203;
        /// <summary>プリセット更新</summary>
        public const ushort UPDATE_PRESET = 0x0204;
        /// <summary>プリセット番号変更</summary>
        public const ushort CHANGE_PRESET_NO = 0x0205;
        /// <summary>プリセット送信</summary>
        public const ushort UPLOAD_PRESET = 0x020A;
        /// <summary>プリセット受信</summary>
        public const ushort DOWNLOAD_PRESET = 0x020B;

        /// <summary>システムパラメータ保存</summary>
        public const ushort STORE_SYS_PARAM = 0x0300;
        /// <summary>システムタイムスタンプ更新</summary>
        public const ushort UPDATE_SYS_TIMESTAMP = 0x0301;
        /// <summary>システムパラメータ送信</summary>
        public const ushort UPLOAD_SYS_PARAM = 0x0310;
        /// <summary>システムパラメータ受信</summary>
        public const ushort DOWNLOAD_SYS_PARAM = 0x0311;
        /// <summary>スタックリンクマスターIP送信</summary>
        public const ushort UPLOAD_STACKLINK_MASTER_IP = 0x0320;
        /// <summary>スタックリンクマスターIP受信</summary>
        public const ushort DOWNLOAD_STACKLINK_MASTER_IP = 0x0321;
        /// <summary>スタックリンクマスター名送信</summary>
        public const ushort UPLOAD_STACKLINK_MASTER_NAME = 0x0330;
        /// <summary>スタックリンクマスター名受信</summary>
        public const ushort DOWNLOAD_STACKLINK_MASTER_NAME = 0x0331;
        /// <summary>プリセット名送信</summary>
        public const ushort UPLOAD_PRESET_NAME = 0x0340;
        /// <summary>プリセット名受信</summary>
        public const ushort DOWNLOAD_PRESET_NAME = 0x0341;
        /// <summary>スタックリンク構成送信</summary>
        public const ushort UPLOAD_STACKLINK_STRUCTURE = 0x0342;
        /// <summary>スタックリンク構成受信</summary>
        public const ushort DOWNLOAD_STACKLINK_STRUCTURE = 0x0343;
        /// <summary>Bundle名送信</summary>
        public const ushort UPLOAD_BUNDLE_NAME = 0x0350;
        /// <summary>Bundle名受信</summary>
        public const ushort DOWNLOAD_BUNDLE_NAME = 0x0351;

        /// <summary>LED制御</summary>
        public const ushort CTRL_LED = 0x1000;
    }


}
