/*
 * Code-behind exported to MEF by contract name, which pairs this view with a new CompViewModel.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// CompView.xaml の相互作用ロジック
	/// </summary>

    [Export("CompView", typeof(CompView))]
    public sealed partial class CompView : UserControl
	{
		public CompView()
		{
			InitializeComponent();
			// Each view instance owns its view model, so CompObj is not shared.
			this.DataContext = new CompViewModel();
		}
	}
}
