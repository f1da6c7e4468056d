namespace MELDARIA.CommonLib.Diagnostics.Tracing
{
    /// <summary>
    /// Underlying values follow declaration order, Start 0, Fail 1, Return 2, so reordering changes
    /// stored numbers.
    /// </summary>
    internal enum MethodTraceType
    {
        /// <summary>
        /// 開始
        /// </summary>
        [FieldAlias("開始")]
        Start,

        /// <summary>
        /// 異常終了
        /// </summary>
        [FieldAlias("異常終了")]
        Fail,

        /// <summary>
        /// 正常終了
        /// </summary>
        [FieldAlias("正常終了")]
        Return
    }
}
