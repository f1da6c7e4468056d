using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Control
{
    /// <summary>
    /// 状態表示の更新トリガを通知するイベント
    /// </summary>
    public sealed class StatusViewResponseEvent : ResponseEventBase<SpeakerEntity>
    {
    }
}
