/*
 * Carries a completed directivity simulation's result together with the ID of the stack it was
 * computed for; both values are set once in the constructor and are read-only afterwards.
 */
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;

namespace MELDARIA.ALControl.Infrastructure.Events.Payloads
{
    // 指向性シミュレーション計算完了イベントに引き渡されるパラメーター
    public sealed class BeamSteeringSimulationCompletedPayload
    {
        public SimulationResult SimulationResult { get; private set; }
        public ushort StackID { get; private set; }
        public BeamSteeringSimulationCompletedPayload(SimulationResult simulationResult, ushort stackID)
        {
            this.SimulationResult = simulationResult;
            this.StackID = stackID;
        }
    }
}
