/*
 * User control with two spin buttons that move the upper and lower bounds of the vertical range of
 * a shared GraphMinMax. BindMinMax must run first: it stores the shared object and binds this
 * control to it in BOTH mode. Each click then reads Vert and adds or subtracts the object's StepY.
 * It writes the result back through SetYMax or SetYMin and only logs any exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl
{
	/// <summary>
	/// YScale.xaml の相互作用ロジック
	/// </summary>
	public partial class YScale : UserControl ,IGraphMinMax
	{
		/// <summary>
		/// Null until BindMinMax is called, so a click before binding fails inside the handler's
		/// try and is only logged.
		/// </summary>
		protected GraphMinMax m_grpMinMax;
	    public YScale()
		{
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
		}
	    public void BindMinMax(GraphMinMax gmm)
        {
            m_grpMinMax = gmm;
            gmm.Bind(this, GraphMinMaxMode.BOTH);
		}
	    private void m_spnMax_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Range rgY = m_grpMinMax.Vert;
                if (Object.Equals(e.OriginalSource, MELDARIA.LegacyControls.SpinButton.CLICK.UP))
                {
                    // The step is linear: with dMax 20 and StepY 5, UP requests 25 and DOWN
                    // requests 15.
                    m_grpMinMax.SetYMax(rgY.dMax + m_grpMinMax.StepY);
                }
                else if (Object.Equals(e.OriginalSource, MELDARIA.LegacyControls.SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.SetYMax(rgY.dMax - m_grpMinMax.StepY);
                }
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
            }
		}
	    private void m_spnMin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Range rgY = m_grpMinMax.Vert;
                if (Object.Equals(e.OriginalSource, MELDARIA.LegacyControls.SpinButton.CLICK.UP))
                {
                    // Here the new minimum is not compared with the maximum before SetYMin is
                    // called.
                    m_grpMinMax.SetYMin(rgY.dMin + m_grpMinMax.StepY);
                }
                else if (Object.Equals(e.OriginalSource, MELDARIA.LegacyControls.SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.SetYMin(rgY.dMin - m_grpMinMax.StepY);
                }
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
            }
		}
	}
}
