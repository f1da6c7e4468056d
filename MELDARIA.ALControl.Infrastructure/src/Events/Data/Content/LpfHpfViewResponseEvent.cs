using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.EQCtrl.Logic;

// LIVETとPrismを組み合わせて使用する場合の Prism のイベント定義クラス .
// CompositePresentationEvent<TData> A synchronous event that's dispatched on the UI thread by default.

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// LPF/HPF画面選択時の応答イベント
    /// </summary>
    public sealed class LpfHpfViewResponseEvent : ContentViewResponseEventBase<EQChnlObj>
    {
    }
}
