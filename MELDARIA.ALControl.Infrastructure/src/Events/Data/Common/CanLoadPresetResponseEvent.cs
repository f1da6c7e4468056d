using MELDARIA.ALControl.Infrastructure.Events.Payloads;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Common
{
    /// <summary>
    /// プリセット読込可否通知イベント
    /// </summary>
    public sealed class CanLoadPresetResponseEvent : ResponseEventBase<CanExecutePresetsPayload>
    {
    }
}
