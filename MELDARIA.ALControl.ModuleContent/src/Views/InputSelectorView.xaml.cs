/*
 * Code-behind exported to MEF by contract name, which binds the input selector view to a view
 * model of its own.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// InputSelectorView.xaml の相互作用ロジック
	/// </summary>

    [Export("InputSelectorView", typeof(InputSelectorView))]
    public sealed partial class InputSelectorView : UserControl
	{
		public InputSelectorView()
		{
			InitializeComponent();
			// Set after InitializeComponent, and each view instance gets a new view model.
			this.DataContext = new InputSelectorViewModel();
		}
	}
}
