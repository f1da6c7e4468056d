using MELDARIA.ALControl.Infrastructure.Events.Payloads;

// LIVETとPrismを組み合わせて使用する場合の Prism のイベント定義クラス .
// CompositePresentationEvent<TData> A synchronous event that's dispatched on the UI thread by default.

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Common
{
    /// <summary>
    /// プリセット保存可否の応答イベント
    /// アプリケーションプリセットボタン押下時・各コントローラのプリセット保存ボタン押下時などが発生契機となる
    /// </summary>
    public sealed class CanStorePresetResponseEvent : ResponseEventBase<CanExecutePresetsPayload>
    {
    }
}
