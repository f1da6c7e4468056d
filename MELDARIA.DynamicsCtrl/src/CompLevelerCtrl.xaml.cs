/*
 * Code-behind for a compressor/leveler control: binding attaches the graph, shows the stereo panel
 * and attaches two input and two output meters to the object and its status, each pair split into
 * Peak and Rms.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.DynamicsCtrl
{
	/// <summary>
	/// CompLevelerCtrl.xaml 的互動邏輯
	/// </summary>
	public partial class CompLevelerCtrl : UserControl
	{
		public CompLevelerCtrl()
		{
			try{
				this.InitializeComponent();
			}catch(Exception ex){
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public void BindObject(MELDARIA.DynamicsCtrl.Logic.CompLevelerObj objCompLeveler)
		{
			this.m_graph.Attach(objCompLeveler);
			this.m_spStereo.Visibility = Visibility.Visible;


			// A null object leaves the status null, and the graph and meters are still attached,
			// so clearing relies on their own null handling.
			MELDARIA.DynamicsCtrl.Logic.CompRDStatusNewObj objStatus = null;
			if(objCompLeveler != null){
				objStatus = objCompLeveler.CompRDStatusNewObj;
			}

			m_meterLIn.Attach(objCompLeveler, objStatus, CompMeter.MeterType.Peak);
			m_meterRIn.Attach(objCompLeveler, objStatus, CompMeter.MeterType.Rms);

			
			m_meterLOut.Attach(objCompLeveler, objStatus, CompMeter.MeterType.Peak);
			m_meterROut.Attach(objCompLeveler, objStatus, CompMeter.MeterType.Rms);


		}

	}
}
