using MELDARIA.MeterPanel;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// [DataContent]領域の"InputMeterView"に対して、何かを要求するためのイベントです。
    /// </summary>
    public sealed class InputMeterViewResponseEvent : ContentViewResponseEventBase<LevelStatus>
    {
    }
}
