/*
 * WPF user control that wraps channel data in an EQWnd graph on Attach and hands it to its layout;
 * Detach releases it.
 */
using System;
using System.Windows.Controls;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl
{
	public partial class EQCtrl : UserControl
	{
		public EQCtrl()
		{
			try
			{
				InitializeComponent();
			}
			catch (Exception ex)
			{
				// Logs a failed XAML load, then rethrows it to the caller.
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public void Attach(EQChnlObj eqChnlData)
		{
			this.m_layout.SetGraphWnd(new EQWnd(eqChnlData));
		}

		public void Detach()
		{
			m_layout.Detach();
			// After this, the layout field is null, so Attach or Detach cannot run again.
			this.m_layout = null;
		}
	}
}
