/*
 * Content view response event specialised to carry an EQChnlObj payload.
 */
using Microsoft.Practices.Prism.Events;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    public sealed class EQViewResponseEvent : ContentViewResponseEventBase<EQChnlObj>
    {
    }
}
