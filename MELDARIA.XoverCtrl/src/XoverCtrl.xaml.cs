/*
 * User control that hosts a crossover graph. Attach places a new XoverWnd built from the channel
 * data into m_layout, and Detach releases it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Livet;
using Livet.Messaging;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.XoverCtrl
{
	/// <summary>
	/// Interaction logic for XoverCtrl.xaml
	/// </summary>
	public partial class XoverCtrl : UserControl
	{
		public XoverCtrl()
		{
			try
			{
				InitializeComponent();
			}
			catch ( Exception ex )
			{
				LoggingHelper.ErrorLog( ex );
			}
		}

		public void UserControl_Loaded( object sender, EventArgs e )
		{
			try
			{
				// The object is not kept; this control is passed to its constructor.
				new ActiveXoverObject( this );
			}
			catch ( Exception ex )
			{
				LoggingHelper.ErrorLog( ex );
			}
		}

		public void Attach( XoverChnlObj eqChnlData )
		{
			m_layout.SetGraphWnd( new XoverWnd( eqChnlData ) );
		}

		public void Detach()
		{
			m_layout.Detach();
			// m_layout is null from here on, so Attach and Detach can only be called before Detach
			// has run.
			m_layout = null;
		}
	}
}
