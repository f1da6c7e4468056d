/*
 * Code-behind exported to MEF by contract name, which binds the gain view to a view model of its
 * own.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// GainView.xaml の相互作用ロジック
	/// </summary>

    [Export("GainView", typeof(GainView))]
    public sealed partial class GainView : UserControl
	{
		public GainView()
		{
			InitializeComponent();
			// Set after InitializeComponent, and each view instance gets a new view model.
			this.DataContext = new GainViewModel();
		}
	}
}
