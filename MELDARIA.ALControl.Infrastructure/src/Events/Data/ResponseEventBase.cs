using Microsoft.Practices.Prism.Events;

// LIVETとPrismを組み合わせて使用する場合の Prism のイベント定義クラス .
// CompositePresentationEvent<TData> A synchronous event that's dispatched on the UI thread by default.

namespace MELDARIA.ALControl.Infrastructure.Events.Data
{
    /// <summary>
    /// ViewModel通信用のイベント(レスポンス用) .
    /// 単純なデータを通信するので CompositePresentationEvent<> .
    /// </summary>
    /// <typeparam name="TData">配信のデータ型 .</typeparam>
    public abstract class ResponseEventBase<TData> : CompositePresentationEvent<TData>
    {
    }
}
