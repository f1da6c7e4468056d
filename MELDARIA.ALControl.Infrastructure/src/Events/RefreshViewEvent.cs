using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// ビューの強制更新を通知するイベントです。
    /// </summary>
    /// <remarks>
    /// 引数は使用されません。
    /// </remarks>
    public sealed class RefreshViewEvent : CompositePresentationEvent<object>
    {
    }
}
