/*
 * View exported to MEF under its type name, which is how navigation finds it; each instance
 * creates its own view model.
 */
using System.ComponentModel.Composition;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
	/// <summary>
	/// BandCompAllView.xaml の相互作用ロジック
	/// </summary>
	[Export("BandCompAllView", typeof(BandCompAllView))]
	public sealed partial class BandCompAllView
	{
		public BandCompAllView()
		{
			InitializeComponent();
			this.DataContext = new BandCompAllViewModel();
		}
	}
}
