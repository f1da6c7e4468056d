using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// [DataContent]領域の"CobraNetSelectorView"に対して、何かを要求するためのイベントです。
    /// </summary>
    public sealed class CobraNetSelectorViewResponseEvent : ResponseEventBase<StackEntity>
    {
    }
}
