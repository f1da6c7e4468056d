/*
 * Content view response event specialised to carry a BandCompLevelerObj payload.
 */
using Microsoft.Practices.Prism.Events;
using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    public sealed class BandCompViewResponseEvent : ContentViewResponseEventBase<BandCompLevelerObj>
    {
    }
}
