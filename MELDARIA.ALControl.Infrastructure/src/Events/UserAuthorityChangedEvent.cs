/*
 * Prism event whose payload is one of two authority levels: Administrator or User.
 */
using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    public sealed class UserAuthorityChangedEvent : CompositePresentationEvent<UserAuthorityChangedEvent.Authority>
    {
        public enum Authority
        {
            Administrator,
            User
        }
    }
}
