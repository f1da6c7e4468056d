/*
 * Name label for an automix object that exposes the bound object as ActiveObject and uses itself
 * as DataContext, so the XAML binds through ActiveObject.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.D2K.Data;
using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.DynamicsCtrl
{
	/// <summary>
	/// AutomixName.xaml 的互動邏輯
	/// </summary>
	public partial class AutomixName : UserControl
	{
		public MELDARIA.DynamicsCtrl.Logic.AutomixObj ActiveObject { get; private set; }

		

		public AutomixName()
		{
			this.InitializeComponent();
		}

		

		public void BindObject(MELDARIA.DynamicsCtrl.Logic.AutomixObj objAutomix)
		{
			ActiveObject = objAutomix;
			// Resetting to null first makes bindings re-read ActiveObject, which raises no change
			// notification of its own.
			this.DataContext = null;
			this.DataContext = this;

		}
	}
}
