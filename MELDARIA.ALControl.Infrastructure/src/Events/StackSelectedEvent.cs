/*
 * Prism event published when a stack is selected; subscribers receive the selected StackEntity
 * itself as the payload.
 */
using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// スタックが選択されたときに発生するイベント
    /// </summary>
    public sealed class StackSelectedEvent : CompositePresentationEvent<StackEntity>
    {
        public StackSelectedEvent()
        {
        }
    }
}
