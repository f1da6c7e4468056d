using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.DynamicsCtrl.Logic;

// LIVETとPrismを組み合わせて使用する場合の Prism のイベント定義クラス .
// CompositePresentationEvent<TData> A synchronous event that's dispatched on the UI thread by default.

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// オートミキサー画面選択時の応答イベント
    /// </summary>
    public sealed class AutomixViewResponseEvent : ContentViewResponseEventBase<AutomixObj>
    {
    }
}
