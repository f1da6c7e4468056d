namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)処理結果コード。0 が正常で、エラーは各処理の RESULT_* 定数(0以外)で返す。
    /// </summary>
    internal static class ErrorCode {
        /// <summary>正常</summary>
        public const int NO_ERROR = 0;
    }
}
