using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// プリセットをゴミ箱に設定したことを知らせるイベント
    /// </summary>
    public sealed class TrashPresetEvent : CompositePresentationEvent<object>
    {
    }
}
