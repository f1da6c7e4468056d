using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Control
{
    // レスポンスとして返すイベント
    public sealed class BeamSteeringViewResponseEvent : ResponseEventBase<StackEntity>
    {
    }
}
