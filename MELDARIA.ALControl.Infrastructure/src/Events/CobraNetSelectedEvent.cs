using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// COBRANet選択イベント
    /// </summary>
    /// <remarks>
    /// 実行条件：Cobra選択時
    /// 引数 　　：なし
    /// 戻り値　 ：なし
    /// 発行元　 ：TreeView/StackEntity　選択時
    /// 　　　　   TreeView/Cobraネットユニット　選択時
    /// </remarks>
    public sealed class CobraNetSelectedEvent : CompositePresentationEvent<object>
    {
    }
}
