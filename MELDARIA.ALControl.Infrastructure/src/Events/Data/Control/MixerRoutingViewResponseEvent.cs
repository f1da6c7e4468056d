using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Control
{
    // レスポンスとして返すイベント
    public sealed class MixerRoutingViewResponseEvent : ResponseEventBase<StackEntity>
    {
    }
}
