/*
 * Builds a graph context menu whose items run routed commands, handled by bindings on the menu
 * itself. A Scale item opens GraphScaleDlg on the shared GraphMinMax. A Q display submenu, built
 * only by the longer constructor, and a fine-resolution submenu report the user's choices through
 * callbacks supplied by the caller. Each command's Name carries the choice, and the Executed
 * handlers decode it. The names given when items are created must therefore match what the
 * handlers parse or compare.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl
{
    public class OptionMenu : ContextMenu
    {
        protected DependencyObject m_owner = null;
        protected GraphMinMax m_grpMinMax = null;

        /// <summary>
        /// Receives the chosen Q display mode. Only AddQDispMenu assigns it, so it stays null under
        /// the shorter constructor, which creates no Q commands.
        /// </summary>
        private Action<QDispMode> m_dlgSetQDispMode = null;
        /// <summary>
        /// Decides which Q item starts checked when the submenu is built.
        /// </summary>
        private QDispMode m_nDispMode = QDispMode.QValueDecimal;

        private Action<bool, bool> m_dlgSetResolution = null;
        /// <summary>
        /// Current fine-resolution flags. cmdRes_Executed toggles one of them and passes both to
        /// m_dlgSetResolution.
        /// </summary>
        private bool m_bIsFineFreq = true;
        private bool m_bIsFineGain = true;

        /// <summary>
        /// Items appear in call order: Scale, then Q display, then resolution.
        /// </summary>
        public OptionMenu(DependencyObject owner, GraphMinMax grpMinMax, Action<QDispMode> dlgSetQDispMode, QDispMode nDispMode, Action<bool, bool> dlgSetResolution, bool bIsFineFreq, bool bIsFineGain)
        {
            try
            {
                m_owner = owner;
                m_grpMinMax = grpMinMax;
                this.FontSize = (double)11;
                AddScaleMenu();
                AddQDispMenu(dlgSetQDispMode, nDispMode);
                AddResolutionMenu(dlgSetResolution, bIsFineFreq, bIsFineGain);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Builds only the Scale and resolution items, so the Q display callback and mode keep
        /// their defaults.
        /// </summary>
        public OptionMenu(DependencyObject owner, GraphMinMax grpMinMax, Action<bool, bool> dlgSetResolution, bool bIsFineFreq, bool bIsFineGain)
        {
            try
            {
                m_owner = owner;
                m_grpMinMax = grpMinMax;
                AddScaleMenu();
                AddResolutionMenu(dlgSetResolution, bIsFineFreq, bIsFineGain);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        private void cmdScale_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The dialog edits m_grpMinMax in place. Its result is not checked here, because
                // GraphScaleDlg rolls back by itself unless OK was pressed.
                var dlg = new GraphScaleDlg(m_grpMinMax);
                dlg.Owner = Window.GetWindow(m_owner);
                dlg.ShowDialog();
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void cmdQDisp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                RoutedCommand cmd = e.Command as RoutedCommand;
                if (cmd != null)
                {
                    // Works because AddQItem names each command with nDispMode.ToString(). For
                    // example, the OctBandFraction item's command is named "OctBandFraction" and
                    // parses back to that mode.
                    QDispMode nDispMode = (QDispMode)Enum.Parse(typeof(QDispMode), cmd.Name);
                    m_dlgSetQDispMode(nDispMode);
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void cmdRes_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                RoutedCommand cmd = e.Command as RoutedCommand;
                if (cmd != null)
                {
                    // These names come from AddResolutionMenu. With both flags true, the Freq item
                    // leads to m_dlgSetResolution(false, true). Any other name changes neither
                    // flag but still reports both.
                    switch (cmd.Name)
                    {
                        case "Freq":
                            m_bIsFineFreq = !m_bIsFineFreq;
                            break;
                        case "Gain":
                            m_bIsFineGain = !m_bIsFineGain;
                            break;
                        default:
                            break;
                    }
                    m_dlgSetResolution(m_bIsFineFreq, m_bIsFineGain);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void AddScaleMenu()
        {
            RoutedCommand cmd = new RoutedCommand("Scale", typeof(OptionMenu));
            CommandBinding bind = new CommandBinding(cmd);
            bind.Executed += new ExecutedRoutedEventHandler(cmdScale_Executed);
            MenuItem item = new MenuItem();
            item.Header = D2K.Data.Properties.Resources.EQ_SCALE;
            item.Command = cmd;
            this.Items.Add(item);
            // The binding goes on this menu's CommandBindings so the item's command finds
            // cmdScale_Executed when invoked from the menu.
            this.CommandBindings.Add(bind);
        }

        private void AddQDispMenu(Action<QDispMode> dlgSetQDispMode, QDispMode nDispMode)
        {
            MenuItem itemQ = new MenuItem();
            itemQ.Header = D2K.Data.Properties.Resources.EQ_Q;
            this.Items.Add(itemQ);

            // Stored here, so the callback and mode exist only when this submenu is built.
            m_dlgSetQDispMode = dlgSetQDispMode;
            m_nDispMode = nDispMode;

            AddQItem(itemQ, Properties.Resources.IDS_QDISP_QVALUEDECIMAL, QDispMode.QValueDecimal);
            AddQItem(itemQ, Properties.Resources.IDS_QDISP_OCTBANDFRACTION, QDispMode.OctBandFraction);
            AddQItem(itemQ, Properties.Resources.IDS_QDISP_OCTBANDDECIMAL, QDispMode.OctBandDecimal);
        }

        private void AddQItem(MenuItem item, string sHeader, QDispMode nDispMode)
        {
            RoutedCommand cmd = new RoutedCommand(nDispMode.ToString(), typeof(QDispModeMenu));
            CommandBinding bind = new CommandBinding(cmd);

            bind.Executed += new ExecutedRoutedEventHandler(cmdQDisp_Executed);
            MenuItem itemQ = new MenuItem();
            itemQ.Header = sHeader;
            itemQ.Command = cmd;

            // Only the item matching the current mode starts checked. When m_nDispMode is one of
            // the three modes, exactly one item is checked.
            if (m_nDispMode == nDispMode)
            {
                itemQ.IsChecked = true;
            }
            item.Items.Add(itemQ);

            this.CommandBindings.Add(bind);
        }

        private void AddResolutionMenu(Action<bool, bool> dlgSetResolution, bool bIsFineFreq, bool bIsFineGain)
        {
            MenuItem itemRes = new MenuItem();
            itemRes.Header = D2K.Data.Properties.Resources.EQ_FINERESOLUTION;
            this.Items.Add(itemRes);

            m_dlgSetResolution = dlgSetResolution;
            m_bIsFineFreq = bIsFineFreq;
            m_bIsFineGain = bIsFineGain;

            AddResolutionItem(itemRes, Properties.Resources.IDS_RESOLUTION_FREQ, "Freq", m_bIsFineFreq);
            AddResolutionItem(itemRes, Properties.Resources.IDS_RESOLUTION_GAIN, "Gain", m_bIsFineGain);
        }

        private void AddResolutionItem(MenuItem item, string sHeader, string sCommandName, bool IsFineResolution)
        {
            RoutedCommand cmd = new RoutedCommand(sCommandName, typeof(ResolutionMenu));
            CommandBinding bind = new CommandBinding(cmd);

            bind.Executed += new ExecutedRoutedEventHandler(cmdRes_Executed);
            MenuItem itemRes = new MenuItem();
            itemRes.Header = sHeader;
            itemRes.Command = cmd;

            // The check mark starts from the flag passed at construction.
            itemRes.IsChecked = IsFineResolution;

            item.Items.Add(itemRes);

            this.CommandBindings.Add(bind);
        }
    }
}
