/*
 * Edits the frequency and Y-axis scale of a graph through a shared GraphMinMax object, and puts
 * the earlier values back unless the user closes with OK. The constructor keeps the Horz, Vert and
 * StepY values it reads when the dialog opens. Each click handler then changes m_grpMinMax at
 * once, either through a value typed into a SingleValueDlg or through one spin step. It then
 * rewrites its button from the value read back. On close, m_bApplied decides whether the kept
 * values are written back over those edits. Handlers log and swallow exceptions, so a failed edit
 * leaves the dialog open and usable.
 */
using System;
using System.Windows;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.LegacyControls;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// GraphScaleDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class GraphScaleDlg : Window
    {
        /// <summary>
        /// Scale object shared with the caller. The click handlers edit it in place, so the
        /// caller's object already holds every change before the dialog closes.
        /// </summary>
        protected GraphMinMax m_grpMinMax = null;
        /// <summary>
        /// m_horz, m_vert and m_dStepY hold what gmm returned at construction. Window_Closed
        /// assigns them back only when OK was not pressed, and Window_Loaded uses m_horz for the
        /// first frequency text.
        /// </summary>
        protected Range m_horz;
        protected Range m_vert;
        /// <summary>
        /// Holds -1 only until the constructor replaces it with gmm.StepY.
        /// </summary>
        protected double m_dStepY = -1;
        /// <summary>
        /// Set only by m_btnOK_Click. It stays false for any other way of closing, and that makes
        /// Window_Closed roll the edits back.
        /// </summary>
        protected bool m_bApplied = false;

        public GraphScaleDlg(GraphMinMax gmm)
        {
            // Any failure is logged and rethrown, so the code that creates the dialog gets the
            // exception instead of a half-built window.
            try
            {
                InitializeComponent();

                this.Title = D2K.Data.Properties.Resources.SCALE;
                this.m_grpFreq.Header = D2K.Data.Properties.Resources.EQ_FREQ_SCALE;
                // General header only. Window_Loaded replaces it with a title and unit for the
                // graph type, and this text remains only when GraphType matches none of the three
                // cases there.
                this.m_grpY.Header = D2K.Data.Properties.Resources.EQ_GAIN_SCALE;
                this.m_btnOK.Content = D2K.Data.Properties.Resources.OK;
                this.m_btnCancel.Content = D2K.Data.Properties.Resources.CANCEL;

                m_grpMinMax = gmm;
                // Kept for rollback in Window_Closed. These are read here, before any handler can
                // change gmm.
                m_horz = gmm.Horz;
                m_vert = gmm.Vert;
                m_dStepY = gmm.StepY;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Fills each value button after the window has loaded. Frequencies go through
        /// EQPointObj.GetFreqText. Y values use one decimal, so a top of -12.345 shows as "-12.3".
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (m_grpMinMax.GraphType)
                {
                    case GraphTypeMode.Amplitude:
                        m_grpY.Header = string.Format("{0} (dB)", Properties.Resources.IDS_AMPLITUDE);
                        break;
                    case GraphTypeMode.Phase:
                        m_grpY.Header = string.Format("{0} (deg.)", Properties.Resources.IDS_PHASE);
                        break;
                    case GraphTypeMode.GroupDelay:
                        m_grpY.Header = string.Format("{0} (ms)", Properties.Resources.IDS_GROUPDELAY);
                        break;
                }
                m_btnFreqMin.Content = EQPointObj.GetFreqText(m_horz.dMin);
                m_btnFreqMax.Content = EQPointObj.GetFreqText(m_horz.dMax);
                m_btnYTop.Content = string.Format("{0:F1}", m_grpMinMax.Vert.dMax);
                m_btnYBottom.Content = string.Format("{0:F1}", m_grpMinMax.Vert.dMin);
                m_btnYStep.Content = string.Format("{0:F1}", m_grpMinMax.StepY);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Runs however the window closes. Only after OK does m_bApplied skip the rollback, which
        /// lets the edits stay in GraphMinMax. Otherwise Horz, Vert and StepY get the values kept
        /// by the constructor.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                if (!m_bApplied)
                {
                    m_grpMinMax.Horz = m_horz;
                    m_grpMinMax.Vert = m_vert;
                    m_grpMinMax.StepY = m_dStepY;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Asks for a new minimum frequency in a SingleValueDlg owned by this window, filled in
        /// with the current minimum.
        /// </summary>
        private void m_btnFreqMin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double dbValue = m_grpMinMax.Horz.dMin;
                var dlg = new SingleValueDlg("Frequency Setting", "Frequency(Hz) ", dbValue);
                dlg.Owner = Window.GetWindow(this);
                bool? ret = dlg.ShowDialog();
                // Only a true result from ShowDialog applies the entry. A false or null result
                // leaves GraphMinMax untouched.
                if (ret == true && ret != null)
                {
                    m_grpMinMax.SetFreqMin(dlg.Value);
                    // Shows the value read back from GraphMinMax rather than dlg.Value, so the
                    // button matches whatever SetFreqMin stored.
                    m_btnFreqMin.Content = EQPointObj.GetFreqText(m_grpMinMax.Horz.dMin);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// The spin control reports its direction through e.OriginalSource, and any source other
        /// than UP or DOWN changes nothing. FuncXRange does the step, and the button is refreshed
        /// from the resulting Horz.dMin.
        /// </summary>
        private void m_spnFreqMin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (object.Equals(e.OriginalSource, SpinButton.CLICK.UP))
                {
                    m_grpMinMax.FuncXRange(XRangeCommand.INC_FREQ_MIN);
                    m_btnFreqMin.Content = EQPointObj.GetFreqText(m_grpMinMax.Horz.dMin);
                }
                else if (object.Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.FuncXRange(XRangeCommand.DEC_FREQ_MIN);
                    m_btnFreqMin.Content = EQPointObj.GetFreqText(m_grpMinMax.Horz.dMin);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Same flow as m_btnFreqMin_Click, but for the upper bound, with the prompt text taken
        /// from resources. The result goes through SetFreqMax.
        /// </summary>
        private void m_btnFreqMax_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double dbValue = m_grpMinMax.Horz.dMax;
                var dlg = new SingleValueDlg(Properties.Resources.IDS_FREQUENCY, 
                                             Properties.Resources.IDS_FREQUENCY_HZ, 
                                             dbValue);
                dlg.Owner = Window.GetWindow(this);
                bool? ret = dlg.ShowDialog();
                if (ret == true && ret != null)
                {
                    m_grpMinMax.SetFreqMax(dlg.Value);
                    m_btnFreqMax.Content = EQPointObj.GetFreqText(m_grpMinMax.Horz.dMax);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Mirrors m_spnFreqMin_Click for the upper frequency bound, using INC_FREQ_MAX and
        /// DEC_FREQ_MAX.
        /// </summary>
        private void m_spnFreqMax_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (object.Equals(e.OriginalSource, SpinButton.CLICK.UP))
                {
                    m_grpMinMax.FuncXRange(XRangeCommand.INC_FREQ_MAX);
                    m_btnFreqMax.Content = EQPointObj.GetFreqText(m_grpMinMax.Horz.dMax);
                }
                else if (object.Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.FuncXRange(XRangeCommand.DEC_FREQ_MAX);
                    m_btnFreqMax.Content = EQPointObj.GetFreqText(m_grpMinMax.Horz.dMax);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Builds the prompt from the graph type. The title names the quantity, and the unit text
        /// is m_lblYTop's content followed by " (dB)", " (deg.)" or " (ms)". For any other graph
        /// type, both strings keep their initial value.
        /// </summary>
        private void m_btnYTop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sTitle = string.Empty;
                string sUnit = string.Empty;
                switch(m_grpMinMax.GraphType)
                {
                    case GraphTypeMode.Amplitude:
                        sTitle = Properties.Resources.IDS_AMPLITUDE;
                        sUnit = string.Format("{0} (dB)", m_lblYTop.Content);
                        break;
                    case GraphTypeMode.Phase:
                        sTitle = Properties.Resources.IDS_PHASE;
                        sUnit = string.Format("{0} (deg.)", m_lblYTop.Content);
                        break;
                    case GraphTypeMode.GroupDelay:
                        sTitle = Properties.Resources.IDS_GROUPDELAY;
                        sUnit = string.Format("{0} (ms)", m_lblYTop.Content);
                        break;
                }

                double dbValue = m_grpMinMax.Vert.dMax;
                var dlg = new SingleValueDlg(sTitle, sUnit, dbValue);
                dlg.Owner = Window.GetWindow(this);
                bool? ret = dlg.ShowDialog();
                if (ret == true && ret != null)
                {
                    // SetYMax gets the entered value. The button then shows the stored top with
                    // one decimal.
                    m_grpMinMax.SetYMax(dlg.Value);
                    m_btnYTop.Content = string.Format("{0:F1}", m_grpMinMax.Vert.dMax);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// UP and DOWN map to INC_TOP and DEC_TOP through FuncYRange. The button is refreshed from
        /// Vert.dMax afterwards.
        /// </summary>
        private void m_spnYTop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (object.Equals(e.OriginalSource, SpinButton.CLICK.UP))
                {
                    m_grpMinMax.FuncYRange(YRangeCommand.INC_TOP);
                    m_btnYTop.Content = string.Format("{0:F1}", m_grpMinMax.Vert.dMax);
                }
                else if (object.Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.FuncYRange(YRangeCommand.DEC_TOP);
                    m_btnYTop.Content = string.Format("{0:F1}", m_grpMinMax.Vert.dMax);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Same as m_btnYTop_Click but for the bottom value. The unit text comes from m_lblYBottom,
        /// and the value is written through SetYMin.
        /// </summary>
        private void m_btnYBottom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sTitle = string.Empty;
                string sUnit = string.Empty;
                switch(m_grpMinMax.GraphType)
                {
                    case GraphTypeMode.Amplitude:
                        sTitle = Properties.Resources.IDS_AMPLITUDE;
                        sUnit = string.Format("{0} (dB)", m_lblYBottom.Content);
                        break;
                    case GraphTypeMode.Phase:
                        sTitle = Properties.Resources.IDS_PHASE;
                        sUnit = string.Format("{0} (deg.)", m_lblYBottom.Content);
                        break;
                    case GraphTypeMode.GroupDelay:
                        sTitle = Properties.Resources.IDS_GROUPDELAY;
                        sUnit = string.Format("{0} (ms)", m_lblYBottom.Content);
                        break;
                }

                double dbValue = m_grpMinMax.Vert.dMin;
                var dlg = new SingleValueDlg(sTitle, sUnit, dbValue);
                dlg.Owner = Window.GetWindow(this);
                bool? ret = dlg.ShowDialog();
                if (ret == true && ret != null)
                {
                    m_grpMinMax.SetYMin(dlg.Value);
                    m_btnYBottom.Content = string.Format("{0:F1}", m_grpMinMax.Vert.dMin);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Steps the bottom value with INC_BOTTOM or DEC_BOTTOM, then refreshes the button from
        /// Vert.dMin.
        /// </summary>
        private void m_spnYBottom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (object.Equals(e.OriginalSource, SpinButton.CLICK.UP))
                {
                    m_grpMinMax.FuncYRange(YRangeCommand.INC_BOTTOM);
                    m_btnYBottom.Content = string.Format("{0:F1}", m_grpMinMax.Vert.dMin);
                }
                else if (object.Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.FuncYRange(YRangeCommand.DEC_BOTTOM);
                    m_btnYBottom.Content = string.Format("{0:F1}", m_grpMinMax.Vert.dMin);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Edits the Y-axis step. The prompt uses the same title and unit per graph type as the
        /// range buttons, led by m_lblYStep's content, and the value is stored through SetYStep.
        /// </summary>
        private void m_btnYStep_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sTitle = string.Empty;
                string sUnit = string.Empty;
                switch(m_grpMinMax.GraphType)
                {
                    case GraphTypeMode.Amplitude:
                        sTitle = Properties.Resources.IDS_AMPLITUDE;
                        sUnit = string.Format("{0} (dB)", m_lblYStep.Content);
                        break;
                    case GraphTypeMode.Phase:
                        sTitle = Properties.Resources.IDS_PHASE;
                        sUnit = string.Format("{0} (deg.)", m_lblYStep.Content);
                        break;
                    case GraphTypeMode.GroupDelay:
                        sTitle = Properties.Resources.IDS_GROUPDELAY;
                        sUnit = string.Format("{0} (ms)", m_lblYStep.Content);
                        break;
                }

                double dbValue = m_grpMinMax.StepY;
                var dlg = new SingleValueDlg(sTitle, sUnit, dbValue);
                dlg.Owner = Window.GetWindow(this);
                bool? ret = dlg.ShowDialog();
                if (ret == true && ret != null)
                {
                    m_grpMinMax.SetYStep(dlg.Value);
                    m_btnYStep.Content = string.Format("{0:F1}", m_grpMinMax.StepY);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Unlike the range spinners, this one goes through FuncYStep, and the button is refreshed
        /// from StepY.
        /// </summary>
        private void m_spnYStep_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (object.Equals(e.OriginalSource, SpinButton.CLICK.UP))
                {
                    m_grpMinMax.FuncYStep(YRangeCommand.INC_YSTEP);
                    m_btnYStep.Content = string.Format("{0:F1}", m_grpMinMax.StepY);
                }
                else if (object.Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                {
                    m_grpMinMax.FuncYStep(YRangeCommand.DEC_YSTEP);
                    m_btnYStep.Content = string.Format("{0:F1}", m_grpMinMax.StepY);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Must be set before Close, because Window_Closed reads this flag when the window
                // closes to decide whether to roll back.
                m_bApplied = true;
                this.Close();
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
