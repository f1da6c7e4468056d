/*
 * Code-behind for an automix control: binding attaches the graph to the automix object and, only
 * when that object has gate status, shows the mono panel and attaches its input and output meters
 * to that status.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.D2K.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.DynamicsCtrl
{
	/// <summary>
	/// AutomixCtrl.xaml 的互動邏輯
	/// </summary>
	public partial class AutomixCtrl : UserControl
	{
		public AutomixCtrl()
		{
			try{
				this.InitializeComponent();
			}catch(Exception ex){
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}


		public void BindObject(MELDARIA.DynamicsCtrl.Logic.AutomixObj objAutomix)
		{
			m_graph.Attach(objAutomix);


			GateStatusObj objGateSts = objAutomix.GateStatus; 
			if(objGateSts != null){
				m_spMono.Visibility = Visibility.Visible;

				m_meterIn.Attach(objAutomix, objGateSts);
				m_meterOut.Attach(objAutomix, objGateSts);

			}
		}
	}
}
