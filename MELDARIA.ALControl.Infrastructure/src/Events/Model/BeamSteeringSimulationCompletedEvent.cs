using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;

namespace MELDARIA.ALControl.Infrastructure.Events.Model
{
    /// <summary>
    /// 指向性シミュレーション計算が完了したことを伝えるイベント
    /// </summary>
    public sealed class BeamSteeringSimulationCompletedEvent : CompositePresentationEvent<BeamSteeringSimulationCompletedPayload>
    {
    }
}
