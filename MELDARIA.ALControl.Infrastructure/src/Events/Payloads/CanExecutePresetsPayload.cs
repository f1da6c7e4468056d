namespace MELDARIA.ALControl.Infrastructure.Events.Payloads
{
	public sealed class CanExecutePresetsPayload
	{
		#region Auto-properties ((only getter public))

		/// <summary>
		/// Gets an array that represents canExecute of presets.
		/// </summary>
		public bool[] CanExecute { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// The array is stored as given, so later changes by the caller show through CanExecute; a
		/// null array is accepted as is.
		/// </summary>
		public CanExecutePresetsPayload(bool[] canExecute)
		{
			// Setup auto-properties.
			CanExecute = canExecute;
		}

		#endregion
	}
}
