/*
 * Shows and edits the gate settings of one AutomixObj. BindObject hands the object to the buttons
 * as their DataContext, so the bindings set up in the constructor show its text properties and its
 * gate and voice on/off flags; it also ties the gate status lamp and the name label to it. The
 * click handlers change values on that object through an integer dialog, a pick-list menu or
 * single spin-button steps, and each does nothing unless an object is bound and its IsEnabled is
 * true. Setting ProtectionLevel compares it with the logged-on user level and enables or disables
 * the edit controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

using MELDARIA.D2K.Data;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.LegacyControls;
using MELDARIA.WPFHelper;
using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.DynamicsCtrl
{
    /// <summary>
    /// AutomixPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class AutomixPanel : UserControl, ISetActiveExpression
    {
        /// <summary>
        /// Registered with a change callback only, and the callback runs only when the value
        /// actually changes, so the edit controls keep their markup state until ProtectionLevel is
        /// first set to a different value.
        /// </summary>
        private static readonly DependencyProperty ProtectionLevelProperty =
            DependencyProperty.Register("ProtectionLevel", typeof(ProtectionLevel), typeof(AutomixPanel),
                new FrameworkPropertyMetadata(OnProtectionLevelChanged));
       
        public AutomixPanel()
        {
            try
            {
                InitializeComponent();

                // These bindings have a path but no source, so each one resolves against the
                // button's DataContext. BindObject sets that DataContext, and until then the
                // bindings have nothing to read.
                m_btnGThresh.SetBinding(ContentProperty, "GateThreshText");
                m_btnGHysteresis.SetBinding(ContentProperty, "GateHysteresisText");
                m_btnGDepth.SetBinding(ContentProperty, "GateDepthText");
                m_btnGHold.SetBinding(ContentProperty, "GateHoldText");
                m_btnGAttack.SetBinding(ContentProperty, "GateAttackText");
                m_btnGRelease.SetBinding(ContentProperty, "GateReleaseText");

                // TwoWay, so pressing the toggle writes IsGateOn back to the bound object, while
                // the object's own value still drives the checked state.
                Binding bindingGateOn = new Binding("IsGateOn"); bindingGateOn.Mode = BindingMode.TwoWay;
                m_btnGateOn.SetBinding(ToggleButton.IsCheckedProperty, bindingGateOn);
                m_btnGateOn.SetBinding(ContentProperty, "GateOnOffText");

                // Same two-way pattern for the voice toggle, writing IsVoiceOn.
                Binding bindingVoiceOn = new Binding("IsVoiceOn"); bindingVoiceOn.Mode = BindingMode.TwoWay;
                m_btnVoiceOn.SetBinding(ToggleButton.IsCheckedProperty, bindingVoiceOn);
                m_btnVoiceOn.SetBinding(ContentProperty, "VoiceOnOffText");
            }
            catch (Exception e)
            {
                // Failures during construction are logged and then thrown again, so the code
                // creating the panel still sees them.
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Set only by BindObject and may be null; every edit handler checks it before touching
        /// anything.
        /// </summary>
        public AutomixObj ActiveObject { get; private set; }        
        public ProtectionLevel ProtectionLevel
        {
            get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
            set { SetValue(ProtectionLevelProperty, value); }
        }
        /// <summary>
        /// Read from the MainControlProcessor singleton on each access and not cached here, so the
        /// dialog limits come from the parameter set current at the time of the click.
        /// </summary>
        AppControlConfig CtrlConfig
        {
            get
            {
                return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig;
            }
        }

        #region ユーザーイベント処理

        /// <summary>
        /// Opens a modal integer dialog seeded with the current threshold and limited by the
        /// configured minimum and maximum. The value is written back only when the dialog returns
        /// true.
        /// </summary>
        private void m_btnGThresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    IntValueDlg dlg = new IntValueDlg("Threshold Setting", "Gate Threshold (dB)", objCtrl.GateThresh, CtrlConfig.GateThreshMin, CtrlConfig.GateThreshMax);
                    // Making the hosting window the owner ties the modal dialog to the window that
                    // contains this panel.
                    dlg.Owner = Window.GetWindow(this);
                    // ShowDialog returns a nullable bool, and null is treated the same as a
                    // cancel.
                    if (dlg.ShowDialog() ?? false)
                    {
                        objCtrl.GateThresh = dlg.Value;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Same dialog pattern as the threshold handler, using the hysteresis limits from
        /// CtrlConfig.
        /// </summary>
        private void m_btnGHysteresis_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    IntValueDlg dlg = new IntValueDlg("Hysteresis Setting", "Gate Hysteresis (dB)", objCtrl.GateHysteresis, CtrlConfig.GateHysteresisMin, CtrlConfig.GateHysteresisMax);
                    dlg.Owner = Window.GetWindow(this);
                    if (dlg.ShowDialog() ?? false)
                    {
                        objCtrl.GateHysteresis = dlg.Value;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Same dialog pattern, using the depth limits from CtrlConfig.
        /// </summary>
        private void m_btnGDepth_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    IntValueDlg dlg = new IntValueDlg("Depth Setting", "Gate Depth (dB)", objCtrl.GateDepth, CtrlConfig.GateDepthMin, CtrlConfig.GateDepthMax);
                    dlg.Owner = Window.GetWindow(this);
                    if (dlg.ShowDialog() ?? false)
                    {
                        objCtrl.GateDepth = dlg.Value;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Hold is picked from a list. A new SelectMenu over the tbGateDucker table, with the
        /// current hold index preselected, is attached as the button's context menu and opened at
        /// once; the choice is applied in menuGateHold_Closed.
        /// </summary>
        private void m_btnGHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    SelectMenu cm = new SelectMenu(AutomixObj.tbGateDucker, objCtrl.GateHold);
                    // Each click builds a fresh menu with its own Closed subscription, and the
                    // closed handler detaches that menu, so each menu handles exactly one close.
                    cm.Closed += menuGateHold_Closed;
                    m_btnGHold.ContextMenu = cm;
                    m_btnGHold.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Runs on every close of the hold menu, whether or not an item was picked.
        /// </summary>
        private void menuGateHold_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu is detached first so the button stops offering it as a context menu,
                // and the next click starts with a new one.
                m_btnGHold.ContextMenu = null;

                // ActiveObject is read again here, so the choice goes to whatever object is bound
                // when the menu closes, and it is dropped if that object is null or disabled.
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    SelectMenu menu = e.OriginalSource as SelectMenu;
                    // MenuResult false means the menu closed without a selection. Otherwise the
                    // menu's SelectedIndex becomes the new hold index.
                    if ((menu != null) && menu.MenuResult)
                    {
                        objCtrl.GateHold = menu.SelectedIndex;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Attack uses the same menu pattern as hold and the same tbGateDucker table; the result is
        /// applied in menuGateAttack_Closed.
        /// </summary>
        private void m_btnGAttack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    SelectMenu cm = new SelectMenu(AutomixObj.tbGateDucker, objCtrl.GateAttack);
                    cm.Closed += menuGateAttack_Closed;
                    m_btnGAttack.ContextMenu = cm;
                    m_btnGAttack.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Same steps as menuGateHold_Closed, writing GateAttack instead.
        /// </summary>
        private void menuGateAttack_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                m_btnGAttack.ContextMenu = null;

                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    SelectMenu menu = e.OriginalSource as SelectMenu;
                    if ((menu != null) && menu.MenuResult)
                    {
                        objCtrl.GateAttack = menu.SelectedIndex;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Release follows the hold and attack menu pattern, with the result applied in
        /// menuGateRelease_Closed.
        /// </summary>
        private void m_btnGRelease_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    SelectMenu cm = new SelectMenu(AutomixObj.tbGateDucker, objCtrl.GateRelease);
                    cm.Closed += menuGateRelease_Closed;
                    m_btnGRelease.ContextMenu = cm;
                    m_btnGRelease.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Same steps as menuGateHold_Closed, writing GateRelease instead.
        /// </summary>
        private void menuGateRelease_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                m_btnGRelease.ContextMenu = null;

                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    SelectMenu menu = e.OriginalSource as SelectMenu;
                    if ((menu != null) && menu.MenuResult)
                    {
                        objCtrl.GateRelease = menu.SelectedIndex;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }

        /// <summary>
        /// The spin button reports which half was pressed through OriginalSource as a
        /// SpinButton.CLICK value. INCREMENT adds 1 (for example -30 becomes -29), DECREMENT
        /// subtracts 1, and any other source changes nothing; this handler compares against no
        /// minimum or maximum.
        /// </summary>
        private void m_spnGThresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    if (Object.Equals(e.OriginalSource, SpinButton.CLICK.INCREMENT))
                    {
                        objCtrl.GateThresh += 1;
                    }
                    else if (Object.Equals(e.OriginalSource, SpinButton.CLICK.DECREMENT))
                    {
                        objCtrl.GateThresh -= 1;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Same one-step increment and decrement pattern, applied to hysteresis.
        /// </summary>
        private void m_spnGHysteresis_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    if (Object.Equals(e.OriginalSource, SpinButton.CLICK.INCREMENT))
                    {
                        objCtrl.GateHysteresis += 1;
                    }
                    else if (Object.Equals(e.OriginalSource, SpinButton.CLICK.DECREMENT))
                    {
                        objCtrl.GateHysteresis -= 1;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Same one-step pattern, applied to depth.
        /// </summary>
        private void m_spnGDepth_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    if (Object.Equals(e.OriginalSource, SpinButton.CLICK.INCREMENT))
                    {
                        objCtrl.GateDepth += 1;
                    }
                    else if (Object.Equals(e.OriginalSource, SpinButton.CLICK.DECREMENT))
                    {
                        objCtrl.GateDepth -= 1;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// For hold, the step moves the index into the tbGateDucker list by one position, for
        /// example from 3 to 4.
        /// </summary>
        private void m_spnGHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    if (Object.Equals(e.OriginalSource, SpinButton.CLICK.INCREMENT))
                    {
                        objCtrl.GateHold += 1;
                    }
                    else if (Object.Equals(e.OriginalSource, SpinButton.CLICK.DECREMENT))
                    {
                        objCtrl.GateHold -= 1;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Same index step as hold, applied to the attack index.
        /// </summary>
        private void m_spnGAttack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    if (Object.Equals(e.OriginalSource, SpinButton.CLICK.INCREMENT))
                    {
                        objCtrl.GateAttack += 1;
                    }
                    else if (Object.Equals(e.OriginalSource, SpinButton.CLICK.DECREMENT))
                    {
                        objCtrl.GateAttack -= 1;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// Same index step as hold, applied to the release index.
        /// </summary>
        private void m_spnGRelease_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutomixObj objCtrl = ActiveObject;
                if ((objCtrl != null) && objCtrl.IsEnabled)
                {
                    if (Object.Equals(e.OriginalSource, SpinButton.CLICK.INCREMENT))
                    {
                        objCtrl.GateRelease += 1;
                    }
                    else if (Object.Equals(e.OriginalSource, SpinButton.CLICK.DECREMENT))
                    {
                        objCtrl.GateRelease -= 1;
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }

        #endregion

        #region プロパティ変更通知ハンドラ

        /// <summary>
        /// Static callback for the dependency property. It forwards to the instance method of the
        /// panel whose ProtectionLevel changed, and any exception is logged rather than rethrown.
        /// </summary>
        private static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var obj = d as AutomixPanel;
                if (obj != null)
                {
                    obj.OnProtectionLevelChanged();
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// Editing is allowed when the panel's required level is at or below the logged-on user
        /// level; for example, a ProtectionLevel equal to UserLogonLevel gives true. UserLogonLevel
        /// is read only when this method is called, so a logon change by itself re-enables nothing.
        /// </summary>
        protected bool IsEnableEdit()
        {
            if(ProtectionLevel <= DataDynamic.UserLogonLevel)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// Points the panel at a new object, or unbinds it when given null, in which case the
        /// handlers then do nothing.
        /// </summary>
        public void BindObject(AutomixObj objAutomix)
        {
            ActiveObject = objAutomix;
            // The constructor's path-only bindings resolve against these DataContexts, so after
            // these assignments they show and edit the values of objAutomix.
            m_btnGThresh.DataContext = ActiveObject;
            m_btnGHysteresis.DataContext = ActiveObject;
            m_btnGDepth.DataContext = ActiveObject;
            m_btnGHold.DataContext = ActiveObject;
            m_btnGAttack.DataContext = ActiveObject;
            m_btnGRelease.DataContext = ActiveObject;
            m_btnGateOn.DataContext = ActiveObject;
            m_btnVoiceOn.DataContext = ActiveObject;
            // The panel becomes the DataContext of its other elements, while the buttons above
            // keep the explicit contexts just set on them.
            this.DataContext = this;

            // The gate status lamp binds GateClose on the object's GateStatus, and
            // GateOnOffColorBrushConverter turns that value into the ellipse's fill brush.
            Binding bindingGateOn = new Binding("GateClose");
            GateStatusObj gso = (ActiveObject == null) ? null : ActiveObject.GateStatus;
            // The lamp and the name label are bound only when a gate status object exists;
            // otherwise they keep any binding an earlier call set.
            if (gso != null)
            {
                bindingGateOn.Source = gso;
                bindingGateOn.Converter = new GateOnOffColorBrushConverter();
                m_ellGateClose.SetBinding(Ellipse.FillProperty, bindingGateOn);

                m_lblName.SetBinding(TextBlock.TextProperty, "Name");
                m_lblName.DataContext = ActiveObject;
            }
            // A newly bound panel starts unhighlighted, and callers mark it afterwards with
            // SetActiveExpression(true).
            SetActiveExpression(false);
        }
        /// <summary>
        /// An active panel gets a red frame, and an inactive one gets a transparent stroke that
        /// hides the frame.
        /// </summary>
        public void SetActiveExpression(bool bActive)
        {
            Brush br = (bActive) ? Brushes.Red : Brushes.Transparent;
            m_rectFrame.Stroke = br;
        }

        /// <summary>
        /// Applies IsEnableEdit to the value buttons, their spin buttons and the gate toggle.
        /// m_btnVoiceOn is not in this list, so its enabled state does not follow the protection
        /// level.
        /// </summary>
        protected void OnProtectionLevelChanged()
        {
            bool bIsEnable = IsEnableEdit();
            m_btnGThresh.IsEnabled = bIsEnable;
            m_spnGThresh.IsEnabled = bIsEnable;
            m_btnGHysteresis.IsEnabled = bIsEnable;
            m_spnGHysteresis.IsEnabled = bIsEnable;
            m_btnGDepth.IsEnabled = bIsEnable;
            m_spnGDepth.IsEnabled = bIsEnable;
            m_btnGHold.IsEnabled = bIsEnable;
            m_spnGHold.IsEnabled = bIsEnable;
            m_btnGAttack.IsEnabled = bIsEnable;
            m_spnGAttack.IsEnabled = bIsEnable;
            m_btnGRelease.IsEnabled = bIsEnable;
            m_spnGRelease.IsEnabled = bIsEnable;
            m_btnGateOn.IsEnabled = bIsEnable;
        }
        #endregion
    }
}
