using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// MixOutMeterView.xaml の相互作用ロジック
	/// </summary>

    [Export("MixOutMeterView", typeof(MixOutMeterView))]
    public sealed partial class MixOutMeterView : UserControl
	{
		/// <summary>
		/// Exported under the name "MixOutMeterView" so a MEF lookup by that contract name finds
		/// it.
		/// </summary>
		public MixOutMeterView()
		{
			InitializeComponent();
			this.DataContext = new MixOutMeterViewModel();
		}
	}
}
