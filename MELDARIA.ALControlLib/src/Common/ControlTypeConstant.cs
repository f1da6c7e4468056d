namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)制御種別定数群
    /// </summary>
    internal static class ControlTypeConstant {
        /// <summary>ユニット検索(UDP)</summary>
        public const int SEARCH_UNITS_UDP = 0x11;
        /// <summary>スピーカー検索(UDP)</summary>
        public const int SEARCH_SPEAKER_UDP = 0x12;
        /// <summary>IPアドレス変更</summary>
        public const int CHANGE_IP = 0x14;
        /// <summary>FW更新</summary>
        public const int UPDATE_FW = 0x15;
        /// <summary>ユニットID変更</summary>
        public const int CHANGE_UNIT_ID = 0x16;
        /// <summary>同期確認</summary>
        public const int CHECK_SYNC = 0x17;
        /// <summary>同期実行</summary>
        public const int EXEC_SYNC = 0x18;
        /// <summary>UDP制御</summary>
        public const int UDP_CONTROL = 0x19;
        /// <summary>自動同期確認</summary>
        public const int CHECK_SYNC_AUTO = 0x20;
        /// <summary>スピーカー制御</summary>
        public const int CONTROL_SPEAKER = 0x100;
    }


}
