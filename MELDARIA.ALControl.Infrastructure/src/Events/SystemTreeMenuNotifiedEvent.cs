using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// システムツリーのメニュー操作を通知するイベントです。
    /// </summary>
    public sealed class SystemTreeMenuNotifiedEvent : CompositePresentationEvent<SystemTreeMenu>
    {
    }
}
