/*
 * View exported to MEF under its type name for region navigation; each instance builds its own
 * view model.
 */
using System.ComponentModel.Composition;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// GateAllView.xaml の相互作用ロジック
	/// </summary>
	[Export("GateAllView", typeof(GateAllView))]
	public partial class GateAllView
	{
		public GateAllView()
		{
			InitializeComponent();
			this.DataContext = new GateAllViewModel();
		}
	}
}
