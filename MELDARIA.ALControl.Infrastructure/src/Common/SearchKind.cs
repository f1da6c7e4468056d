using MELDARIA.ALControlLib.Interface;

namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// 稼動履歴ログの検索種別です（<see cref="ALControlLib.Interface.SearchLogFactor.KeyKind"/>に設定する値）。<br />
    /// 操作履歴ダイアログの検索種別（<see cref="ALControlLib.Entities.OperationLogSearchID"/>、表示順）と同じ順に並び、
    /// 値はライブラリーの検索キー（<see cref="ALControlLibIF.LogSearchInfoTypeENUM"/>）です。
    /// </summary>
    public enum SearchKind : ushort
    {
        /// <summary>すべて</summary>
        All = (ushort)ALControlLibIF.LogSearchInfoTypeENUM.All,
        /// <summary>年</summary>
        DateYear = (ushort)ALControlLibIF.LogSearchInfoTypeENUM.DateYear,
        /// <summary>年月</summary>
        DateMonth = (ushort)ALControlLibIF.LogSearchInfoTypeENUM.DateMonth,
        /// <summary>年月日</summary>
        DateDay = (ushort)ALControlLibIF.LogSearchInfoTypeENUM.DateDay,
        /// <summary>ログID（操作）</summary>
        Operation = (ushort)ALControlLibIF.LogSearchInfoTypeENUM.Operation,
        /// <summary>スタック名</summary>
        Stack = (ushort)ALControlLibIF.LogSearchInfoTypeENUM.Stack,
        /// <summary>スピーカー名</summary>
        Speaker = (ushort)ALControlLibIF.LogSearchInfoTypeENUM.Speaker,
        /// <summary>ユーザーレベル</summary>
        User = (ushort)ALControlLibIF.LogSearchInfoTypeENUM.User
    }
}
