/*
 * Code-behind exported to MEF by contract name, which binds the mixer matrix view to a view model
 * of its own.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// MixerMatrixView.xaml の相互作用ロジック
	/// </summary>

    [Export("MixerMatrixView", typeof(MixerMatrixView))]
    public sealed partial class MixerMatrixView : UserControl
	{
		public MixerMatrixView()
		{
			InitializeComponent();
			// Set after InitializeComponent, and each view instance gets a new view model.
			this.DataContext = new MixerMatrixViewModel();
		}
	}
}
