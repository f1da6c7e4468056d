/*
 * Meter panel control that exposes a level, a channel name and an active flag as dependency
 * properties, so XAML can bind them. The CLR properties only read and write those dependency
 * property values.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.MeterPanel;

namespace MELDARIA.ALControl.ModuleContent.Views.Controls
{
	/// <summary>
	/// RMS meter panel
	/// </summary>
	public sealed partial class RmsMeterPanel
	{
		/// <summary>
		/// Defaults to null, so Level reads as null until it is bound or set.
		/// </summary>
		private static readonly DependencyProperty LevelProperty =
			DependencyProperty.Register("Level", typeof(LevelStatus), typeof(RmsMeterPanel), new PropertyMetadata(null));

		/// <summary>
		/// The empty metadata gives bool's default of false, which keeps the cast in IsActive's
		/// getter from failing.
		/// </summary>
		private static readonly DependencyProperty IsActiveProperty =
			DependencyProperty.Register("IsActive", typeof(bool), typeof(RmsMeterPanel), new PropertyMetadata());

		private static readonly DependencyProperty ChannelNameProperty =
			DependencyProperty.Register("ChannelName", typeof(string), typeof(RmsMeterPanel), new PropertyMetadata(null));

		#region public methods

		public LevelStatus Level
		{
			// The as-cast yields null for an unset value rather than throwing.
			get { return GetValue(LevelProperty) as LevelStatus; }
			set { SetValue(LevelProperty, value); }
		}

		public string ChannelName
		{
			get { return GetValue(ChannelNameProperty) as string; }
			set { SetValue(ChannelNameProperty, value); }
		}

		public bool IsActive
		{
			get { return (bool)GetValue(IsActiveProperty); }
			set { SetValue(IsActiveProperty, value); }
		}
		#endregion


		#region construct/destruct
		public RmsMeterPanel()
		{
			InitializeComponent();
		}
		#endregion
	}
}
