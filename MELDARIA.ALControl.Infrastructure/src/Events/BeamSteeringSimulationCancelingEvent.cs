using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// ビームステアリングのシミュレーションの実行要求を取り下げたことを通知するイベントです。
    /// </summary>
    /// <remarks>
    /// 引数はありません。
    /// </remarks>
    public sealed class BeamSteeringSimulationCancelingEvent : CompositePresentationEvent<object>
    {
    }
}
