/*
 * Event type carrying a FaderObj view response; all behaviour comes from
 * ContentViewResponseEventBase.
 */
using MELDARIA.FaderCtrl.Logic;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
	public sealed class FaderViewResponseEvent : ContentViewResponseEventBase<FaderObj>
	{
		#region Constructors

		public FaderViewResponseEvent()
		{
		}

		#endregion
	}
}
