/*
 * User control that lets the user step the lower and upper frequency bounds of a shared
 * GraphMinMax with two spin buttons. BindMinMax must run first: it stores the shared object and
 * binds this control to it in BOTH mode. Each click then reads the current Horz range, computes a
 * new bound with EQFunc, and writes it back through SetFreqMin or SetFreqMax.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl
{
	/// <summary>
	/// FreqScale.xaml の相互作用ロジック
	/// </summary>
	public partial class FreqScale : UserControl ,IGraphMinMax
    {
        /// <summary>
        /// Null until BindMinMax is called, so a click before binding fails inside the handler's
        /// try and is only logged.
        /// </summary>
        protected GraphMinMax m_grpMinMax;
	    public FreqScale()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                // Construction errors are logged and then rethrown, so creating the control still
                // fails.
                throw e;
            }
		}
	    private void m_spnMin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Range rgFreq = m_grpMinMax.Horz;
                // The spin button reports its direction as the event's OriginalSource; any other
                // source leaves the minimum untouched.
                if (Object.Equals(e.OriginalSource, MELDARIA.LegacyControls.SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.SetFreqMin(EQFunc.DecFreq(rgFreq.dMin, true, 100));
                }
                else if (Object.Equals(e.OriginalSource, MELDARIA.LegacyControls.SpinButton.CLICK.UP))
                {
                    m_grpMinMax.SetFreqMin(EQFunc.IncFreq(rgFreq.dMin, true, 100));
                }
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
            }
		}
	    private void m_spnMax_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Range rgFreq = m_grpMinMax.Horz;
                // Same pattern as the minimum handler, but the result goes to SetFreqMax; any
                // exception is logged and not rethrown.
                if (Object.Equals(e.OriginalSource, MELDARIA.LegacyControls.SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.SetFreqMax(EQFunc.DecFreq(rgFreq.dMax, true, 100));
                }
                else if (Object.Equals(e.OriginalSource, MELDARIA.LegacyControls.SpinButton.CLICK.UP))
                {
                    m_grpMinMax.SetFreqMax(EQFunc.IncFreq(rgFreq.dMax, true, 100));
                }
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
            }
		}
	    public void BindMinMax(GraphMinMax gmm)
        {
            m_grpMinMax = gmm;

            // The field is set before binding so that the click handlers read and write the same
            // shared ranges.
            gmm.Bind(this, GraphMinMaxMode.BOTH);
		}
	}
}
