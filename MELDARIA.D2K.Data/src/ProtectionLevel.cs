namespace MELDARIA.D2K.Data
{
    /// <summary>
    /// 객체의 보호 레벨이 정의.
    /// </summary>
    public enum ProtectionLevel
    {
        /// <summary>
        /// 보호되지 않음.
        /// </summary>
        None,

        /// <summary>
        /// 낮음(저)
        /// </summary>
        Low,

        /// <summary>
        /// 중간
        /// </summary>
        Mid,

        /// <summary>
        /// 높음
        /// </summary>
        High,
    }
}
