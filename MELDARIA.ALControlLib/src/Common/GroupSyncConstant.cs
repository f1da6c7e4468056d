namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)グループ同期定数群
    /// </summary>
    internal static class GroupSyncConstant {
        /// <summary>同期なし</summary>
        public const byte NO_SYNC = 0x00;
    }


}
