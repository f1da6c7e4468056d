using MELDARIA.FaderCtrl.Logic;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// [DataContent]領域の"GainView"に対して、何かを要求するためのイベントです。
    /// </summary>
    public sealed class GainViewResponseEvent : ContentViewResponseEventBase<TrimObj>
    {
    }
}
