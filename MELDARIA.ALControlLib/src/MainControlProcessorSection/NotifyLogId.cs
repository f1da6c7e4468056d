/*
 * Holds the codes that stack operations write into operation log entries. The operation id comes
 * from Enums.LogOperationTypeENUM, so the two stay equal. The target goes in option 1 and a
 * failure result in option 3.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// 操作ログの操作ID(LogEntity.LogID が読む Enums.LogOperationTypeENUM の値)
    /// </summary>
    internal enum NotifyLogId : ushort
    {
        /// <summary>
        /// Creating a project is logged with the LoadProject operation id.
        /// </summary>
        CreateProject = Enums.LogOperationTypeENUM.LoadProject,
        SaveProject = Enums.LogOperationTypeENUM.SaveProject,
        AddStack = Enums.LogOperationTypeENUM.AddStack,
    }

    /// <summary>
    /// 操作ログのオプション1：操作対象(スタックの削除ログと同じ 2)
    /// </summary>
    internal enum ELogTarget : ushort
    {
        Stack = 2,
    }

    /// <summary>
    /// 操作ログのオプション3：スタック操作の結果。0 が成功、エラーはプリセット操作のログ(0xFFF1, 0xFFF3)と同じ 0xFFFx。
    /// </summary>
    internal enum NotifyStackLogResult : ushort
    {
        ErrorInvalidParam = 0xFFF1,
        ErrorDataNone = 0xFFF2,
        ErrorCircleNone = 0xFFF3,
        ErrorStackMax = 0xFFF4,
    }
}
