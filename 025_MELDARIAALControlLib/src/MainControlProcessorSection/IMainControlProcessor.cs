using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.Interface;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// Handlers for engine notifications and transactions. Each start and completion is keyed by
    /// the same transaction_id and transaction_type, so the two can be paired.
    /// </summary>
    public delegate void EngineNotifyErrorHandler(int error);
    public delegate void EngineNotifyExecSyncHandler(ushort speaker_id);
    public delegate void EngineNotifyInvalidateHandler();
    public delegate void EngineNotifyNetworkStatusHandler(int status);
    public delegate void EngineNotifySteeringSimulationCompleteHandler(int result, ushort stack_id);
    public delegate void EngineTransactionCompleteHandler(uint transaction_id, uint transaction_type, int result);
    public delegate void EngineTransactionStartHandler(uint transaction_id, uint transaction_type);

    public delegate int ControlSpeakerTransactionHandler(uint requestId, ushort device_id, ushort ctrl_type, ControlSpeakerParamTAG attr);
    /// <summary>
    /// The direction is given as a byte, sync_way.
    /// </summary>
    public delegate int ExecSyncTransactionHandler(uint requestId, ushort device_id, byte sync_way);


}
