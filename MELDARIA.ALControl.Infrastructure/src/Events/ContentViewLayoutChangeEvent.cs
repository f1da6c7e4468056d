using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// [ContentArea]のレイアウトの変更を通知するイベントです。
    /// </summary>
    public sealed class ContentViewLayoutChangeEvent : CompositePresentationEvent<object>
    {
    }
}
