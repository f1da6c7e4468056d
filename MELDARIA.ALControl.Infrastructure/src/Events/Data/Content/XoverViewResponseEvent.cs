using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// [DataContent]領域の"XoverView"に対して、何かを要求するためのイベントです。
    /// </summary>
    public sealed class XoverViewResponseEvent : ContentViewResponseEventBase<XoverChnlObj>
    {
    }
}
