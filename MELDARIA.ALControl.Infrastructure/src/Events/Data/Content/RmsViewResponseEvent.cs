using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.MeterPanel;

// LIVETとPrismを組み合わせて使用する場合の Prism のイベント定義クラス .
// CompositePresentationEvent<TData> A synchronous event that's dispatched on the UI thread by default.

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// コンテンツ選択時のEventベース
    /// </summary>
    /// <typeparam name="TDataObject">コンテンツの型</typeparam>
    public abstract class ContentViewResponseEventBase<TDataObject> : ResponseEventBase<BoxButtonSelectedPayload<TDataObject>>
    {
    }

    /// <summary>
    /// RMS画面選択時の応答イベント
    /// </summary>
    public sealed class RmsViewResponseEvent : ContentViewResponseEventBase<LevelStatus>
    {
    }
}
