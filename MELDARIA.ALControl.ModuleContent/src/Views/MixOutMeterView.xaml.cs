using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.ModuleContent;
using MELDARIA.ALControl.ModuleContent.ViewModels;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Regions;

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
		/// it. The export contract name must match the name ContentViewModel passes to RequestNavigate,
		/// which is the type name, so renaming the class breaks navigation to this view.
		/// </summary>
		public MixOutMeterView()
		{
			InitializeComponent();
			this.DataContext = new MixOutMeterViewModel();
		}
	}
}
