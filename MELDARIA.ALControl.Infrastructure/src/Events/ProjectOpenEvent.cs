/*
 * Prism event carrying a single string payload to its subscribers.
 */
using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    public sealed class ProjectOpenEvent : CompositePresentationEvent<string>
    {
    }
}
