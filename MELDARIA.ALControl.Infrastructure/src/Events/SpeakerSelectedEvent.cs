using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// スピーカ選択イベント
    /// </summary>
    public sealed class SpeakerSelectedEvent : CompositePresentationEvent<SpeakerEntity>
    {
    }
}
