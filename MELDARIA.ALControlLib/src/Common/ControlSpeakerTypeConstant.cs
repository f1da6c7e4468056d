namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)スピーカー制御種別定数群
    /// </summary>
    internal static class ControlId {
        /// <summary>スピーカー確認</summary>
        public const ushort CHECK_SPEAKER = 0x00;
        /// <summary>設定</summary>
        public const ushort SETUP_SPEAKER = 0x01;
        /// <summary>LED制御</summary>
        public const ushort BLINK_LED = 0x04;
        /// <summary>フィルタ制御</summary>
        public const ushort CONTROL_FILTER = 0x11;
        /// <summary>ルーティング制御</summary>
        public const ushort CONTROL_ROUTING = 0x21;
        /// <summary>スタティック制御</summary>
        public const ushort CONTROL_STATIC = 0x31;
        /// <summary>スタティック保存</summary>
        public const ushort STORE_STATIC = 0x33;
        /// <summary>CobraNet出力スタティック制御</summary>
        public const ushort CONTROL_STATIC_COBRANET_OUTPUT = 0x34;
        /// <summary>全体ミュート制御</summary>
        public const ushort CONTROL_MUTE_ALL = 0x41;
        /// <summary>スタックミュート制御</summary>
        public const ushort CONTROL_MUTE_STACK = 0x51;
        /// <summary>スピーカーミュート制御</summary>
        public const ushort CONTROL_MUTE_SPEAKER = 0x61;
        /// <summary>ユニットミュート制御</summary>
        public const ushort CONTROL_MUTE_UNIT = 0x71;
        /// <summary>プリセット読み込み</summary>
        public const ushort LOAD_PRESET = 0x82;
        /// <summary>プリセット保存</summary>
        public const ushort STORE_PRESET = 0x83;
        /// <summary>プリセット削除</summary>
        public const ushort TRASH_PRESET = 0x84;
        /// <summary>システムタイムスタンプ更新</summary>
        public const ushort UPDATE_SYSTEM_TIMESTAMP = 0xA0;
        /// <summary>システムパラメータ保存</summary>
        public const ushort STORE_SYSTEM_PARAM = 0xA1;
        /// <summary>システムパラメータ送信</summary>
        public const ushort UPLOAD_SYSTEM_PARAM = 0xA2;
        /// <summary>プリセット名送信</summary>
        public const ushort UPLOAD_PRESET_NAME = 0xD1;
        /// <summary>Bundle名送信</summary>
        public const ushort UPLOAD_BUNDLE_NAME = 0xE1;
    }


}
