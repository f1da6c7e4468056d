using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;

namespace MELDARIA.ALControl.Infrastructure.Events.Data
{
    /// <summary>
    /// リクエストイベント
    /// </summary>
    public sealed class RequestEvent : CompositePresentationEvent<RequestPayload>
    {
    }
}
