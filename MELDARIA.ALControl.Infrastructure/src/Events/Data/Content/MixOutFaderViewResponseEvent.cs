/*
 * Content view response event specialised to carry a FaderObj payload.
 */
using Microsoft.Practices.Prism.Events;
using MELDARIA.FaderCtrl.Logic;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    public sealed class MixOutFaderViewResponseEvent : ContentViewResponseEventBase<FaderObj>
    {
    }
}
