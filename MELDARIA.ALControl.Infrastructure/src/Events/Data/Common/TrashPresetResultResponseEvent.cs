using System;

// LIVETとPrismを組み合わせて使用する場合の Prism のイベント定義クラス .
// CompositePresentationEvent<TData> A synchronous event that's dispatched on the UI thread by default.

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Common
{
    /// <summary>
    /// ゴミ箱に入れる操作をしたかどうか
    /// </summary>
    public sealed class TrashPresetResultResponseEvent : ResponseEventBase<Boolean?>
    {
    }
}
