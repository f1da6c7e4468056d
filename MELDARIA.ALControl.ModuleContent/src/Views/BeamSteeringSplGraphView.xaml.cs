/*
 * Code-behind exported to MEF by contract name, which binds the beam steering SPL graph view to a
 * view model of its own.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// BeamSteeringSplGraphView.xaml の相互作用ロジック
	/// </summary>

    [Export("BeamSteeringSplGraphView", typeof(BeamSteeringSplGraphView))]
    public sealed partial class BeamSteeringSplGraphView : UserControl
	{
		public BeamSteeringSplGraphView()
		{
			InitializeComponent();
			// Set after InitializeComponent, and each view instance gets a new view model.
			this.DataContext = new BeamSteeringSplGraphViewModel();
		}
	}
}
