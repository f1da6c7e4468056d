/*
 * Code-behind exported to MEF by contract name, which binds the beam steering simulation view to a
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
	/// BeamSteeringSimulationView.xaml の相互作用ロジック
	/// </summary>

    [Export("BeamSteeringSimulationView", typeof(BeamSteeringSimulationView))]
    public sealed partial class BeamSteeringSimulationView : UserControl
	{
		public BeamSteeringSimulationView()
		{
			InitializeComponent();
			// Set after InitializeComponent, and each view instance gets a new view model.
			this.DataContext = new BeamSteeringSimulationViewModel();
		}
	}
}
