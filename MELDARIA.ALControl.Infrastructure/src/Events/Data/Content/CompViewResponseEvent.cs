using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// [DataContent]領域の"CompView"に対して、何かを要求するためのイベントです。
    /// </summary>
    public sealed class CompViewResponseEvent : ContentViewResponseEventBase<CompLevelerObj>
    {
    }
}
