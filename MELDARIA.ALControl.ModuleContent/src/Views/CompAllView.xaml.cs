/*
 * Code-behind exported to MEF by contract name, which pairs this view with a new CompAllViewModel.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// CompAllView.xaml の相互作用ロジック
	/// </summary>

    [Export("CompAllView", typeof(CompAllView))]
    public sealed partial class CompAllView : UserControl
	{
		public CompAllView()
		{
			InitializeComponent();
			// Each view instance owns its view model, so CompObjs is not shared between instances.
			this.DataContext = new CompAllViewModel();
		}
	}
}
