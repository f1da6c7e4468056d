using System.Windows.Input;

namespace MELDARIA.ALControl.Infrastructure.Views.Controls
{
	// Toggle button that switches only on double-click; single clicks are ignored.
	public sealed class DoubleClickToggleButton : System.Windows.Controls.Primitives.ToggleButton
	{
		/// <summary>
		/// Overriding without calling base blocks the toggle and Click event on single clicks,
		/// including keyboard activation.
		/// </summary>
		protected override void OnClick()
		{
			// Single clicks do nothing.
		}

		/// <summary>
		/// A double click toggles exactly once, because only this call runs the base behaviour.
		/// </summary>
		protected override void OnMouseDoubleClick( MouseButtonEventArgs e )
		{
			base.OnClick();
		}
	}
}
