using MELDARIA.MeterPanel;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// ミックスアウトメーター画面選択時の応答イベント
    /// </summary>
    public sealed class MixOutMeterViewResponseEvent : ContentViewResponseEventBase<LevelStatus>
    {
    }
}
