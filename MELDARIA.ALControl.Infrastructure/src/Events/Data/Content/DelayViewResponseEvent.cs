using MELDARIA.DelayCtrl.Logic;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// ディレイ画面選択時の応答イベント
    /// </summary>
    public sealed class DelayViewResponseEvent : ContentViewResponseEventBase<DelayObj>
    {
    }
}
