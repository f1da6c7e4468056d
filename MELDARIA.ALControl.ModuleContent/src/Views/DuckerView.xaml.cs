/*
 * Code-behind exported to MEF by contract name, which pairs the ducker view with its own view
 * model.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// DuckerView.xaml の相互作用ロジック
	/// </summary>

    [Export("DuckerView", typeof(DuckerView))]
    public sealed partial class DuckerView : UserControl
	{
		public DuckerView()
		{
			InitializeComponent();
			// Set after InitializeComponent, and each view instance gets a new view model.
			this.DataContext = new DuckerViewModel();
		}
	}
}
