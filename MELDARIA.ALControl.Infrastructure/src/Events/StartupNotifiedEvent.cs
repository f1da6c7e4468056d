using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// 起動通知時に発行
    /// </summary>
    public sealed class StartupNotifiedEvent : CompositePresentationEvent<StartupEvent>
    {
    }
}
