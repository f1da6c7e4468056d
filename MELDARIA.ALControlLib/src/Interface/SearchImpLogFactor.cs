namespace MELDARIA.ALControlLib.Interface
{
    /// <summary>
    /// インピーダンスログ検索条件を格納するクラスを表します。
    /// </summary>
    public class SearchImpLogFactor
    {
        /// <summary>
        /// 検索条件種別
        /// </summary>
        public ushort KeyKind { get; set; }

        /// <summary>
        /// 検索対象日付
        /// </summary>
        public System.DateTime DateKey { get; set; }

        /// <summary>
        /// 計測ID検索キー
        /// </summary>
        public ushort IdKey { get; set; }

        /// <summary>
        /// インピーダンス検索キー
        /// </summary>
        public ushort ImpedimentKey { get; set; }

        /// <summary>
        /// モード検索キー
        /// </summary>
        public ushort ModeKey { get; set; }

        /// <summary>
        /// スタック検索キー
        /// </summary>
        public ushort StackKey { get; set; }

        /// <summary>
        /// スピーカー検索キー
        /// </summary>
        public ushort SpeakerKey { get; set; }
    }
}
