using MELDARIA.ALControl.Infrastructure.Events.Payloads;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// ビームスティアリングシミュレーションビュー制御用イベント
    /// </summary>
    public sealed class BeamSteeringSimulationViewResponseEvent : ResponseEventBase<BeamSteeringSimulationPayload>
    {
    }
}
