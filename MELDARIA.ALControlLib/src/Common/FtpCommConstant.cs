namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// ファイル転送定数群
    /// </summary>
    public static class FtpCommConstant {
        /// <summary>
        /// 転送ファイル種別
        /// </summary>
        public enum TransFileTypeENUM : ushort {
            /// <summary>FWバイナリ</summary>
            FwBinary = 0x00,
        }
    }


}
