/*
 * Lets the user edit an AutomixObj's ducker settings: priority, depth, attack, release and on/off.
 * The constructor sets up bindings by path on the buttons, and they resolve once BindObject sets
 * the buttons' DataContext. Each setting can be changed three ways: an IntValueDlg limited by
 * AppControlConfig, a SelectMenu over Logic.AutomixObj.tbGateDucker, or a spin button. Every
 * handler works through ActiveObject and does nothing unless that object exists and is enabled.
 * ProtectionLevel, compared with the logged-on user's level, enables or disables the edit
 * controls. SetActiveExpression shows or hides the frame.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;

using MELDARIA.WPFHelper;
using MELDARIA.LegacyControls;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;

using MELDARIA.D2K.Data;

namespace MELDARIA.DynamicsCtrl
{
    /// <summary>
    /// Interaction logic for DuckerPanel.xaml
    /// </summary>
    public partial class DuckerPanel : UserControl, ISetActiveExpression
    {
        #region Properties

        /// <summary>
        /// Registered without a default, so it starts at the enum's default value.
        /// OnProtectionLevelChanged runs only when the value actually changes.
        /// </summary>
        private static readonly DependencyProperty ProtectionLevelProperty =
        DependencyProperty.Register("ProtectionLevel",
                                     typeof(ProtectionLevel),
                                     typeof(DuckerPanel),
                                     new FrameworkPropertyMetadata(
                                             new PropertyChangedCallback(OnProtectionLevelChanged)));

        public Logic.AutomixObj ActiveObject { get; private set; }

        public ProtectionLevel ProtectionLevel
        {
            get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
            set { SetValue(ProtectionLevelProperty, value); }
        }

        /// <summary>
        /// Read again from the MainControlProcessor singleton each time it is used, so dialogs get
        /// the limits in effect at that moment.
        /// </summary>
        private AppControlConfig CtrlConfig
        {
            get
            {
                return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig;
            }
        }
        #endregion
        #region Constructor
        public DuckerPanel()
        {
            try
            {
                InitializeComponent();

                // These paths have no Source, so they resolve against the DataContext that
                // BindObject assigns. Until then the buttons show no bound content.
                m_btnPriority.SetBinding(ContentControl.ContentProperty, "DuckerPriorityText");
                m_btnDepth.SetBinding(ContentControl.ContentProperty, "DuckerDepthText");
                m_btnAttack.SetBinding(ContentControl.ContentProperty, "DuckerAttackText");
                m_btnRelease.SetBinding(ContentControl.ContentProperty, "DuckerReleaseText");

                Binding bindOn = new Binding("IsDuckerOn");
                // TwoWay, so checking the toggle writes IsDuckerOn back to the AutomixObj. The
                // Content bindings stay one-way, so their text only follows the object.
                bindOn.Mode = BindingMode.TwoWay;
                m_btnDuckerOn.SetBinding(ToggleButton.IsCheckedProperty, bindOn);
                m_btnDuckerOn.SetBinding(ContentControl.ContentProperty, "DuckerOnOffText");
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so a construction failure still
                // reaches whoever creates the panel.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
        #region Event Handler
        // ========================================================================================
        //  OnProtectionLevelChanged
        //      Handle the property changed event for protection level
        //
        protected static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                DuckerPanel panel = d as DuckerPanel;

                if (panel != null)
                {
                    panel.OnProtectionLevelChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  m_btnPriority_Click
        //      Click on priority level button
        //
        private void m_btnPriority_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ActiveObject is read once into a local variable. The IsEnabled test is on the
                // AutomixObj, not on this control.
                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null && objDuck.IsEnabled)
                {
                    // The dialog opens with the current priority and receives the configured
                    // minimum and maximum. The value is written back only when ShowDialog returns
                    // true; Cancel or closing the dialog changes nothing.
                    IntValueDlg dlg = new IntValueDlg("Priority Level Setting",
                                                        "Ducker Priority Level",
                                                        objDuck.DuckerPriority,
                                                        CtrlConfig.DuckerPriorityMin,
                                                        CtrlConfig.DuckerPriorityMax);
                    // Setting the owning window ties the modal dialog to the window that holds
                    // this panel.
                    dlg.Owner = Window.GetWindow(this);
                    if (dlg.ShowDialog() == true)
                        objDuck.DuckerPriority = dlg.Value;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  m_btnDepth_Click
        //      Click on depth level button
        //
        private void m_btnDepth_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null && objDuck.IsEnabled)
                {
                    IntValueDlg dlg = new IntValueDlg("Depth Setting",
                                                        "Ducker Depth (dB)",
                                                        objDuck.DuckerDepth,
                                                        CtrlConfig.DuckerDepthMin,
                                                        CtrlConfig.DuckerDepthMax);
                    dlg.Owner = Window.GetWindow(this);
                    if (dlg.ShowDialog() == true)
                        objDuck.DuckerDepth = dlg.Value;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  m_btnAttack_Click
        //      Click on attack level button
        //
        private void m_btnAttack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null  && objDuck.IsEnabled)
                {
                    // A new menu is built on every click from the shared tbGateDucker table, with
                    // the current attack index preselected. It is attached as the button's
                    // ContextMenu and opened straight away.
                    SelectMenu menu = new SelectMenu(Logic.AutomixObj.tbGateDucker, objDuck.DuckerAttack);
                    menu.Closed += new RoutedEventHandler(menuAttack_Closed);
                    
                    m_btnAttack.ContextMenu = menu;
                    m_btnAttack.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  menuAttack_Closed
        //      Close event of selection menu
        //
        private void menuAttack_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing the menu from the button means each click builds a fresh one with an
                // up-to-date selection.
                m_btnAttack.ContextMenu = null;

                Logic.AutomixObj objDuck = ActiveObject;
                // The object is checked again at close time. If it is no longer enabled, the
                // selection is dropped.
                if (objDuck != null && objDuck.IsEnabled)
                {
                    SelectMenu menu = e.OriginalSource as SelectMenu;
                    // MenuResult false, for example when the menu is dismissed without a choice,
                    // leaves DuckerAttack unchanged. The selected index is stored as the attack
                    // value.
                    if (menu != null && menu.MenuResult)
                    {
                        objDuck.DuckerAttack = menu.SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  m_btnRelease_Click
        //      Click on release level button
        //
        private void m_btnRelease_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null && objDuck.IsEnabled)
                {
                    // Release uses the same tbGateDucker table as attack, so both settings are
                    // indexes into one list.
                    SelectMenu menu = new SelectMenu(Logic.AutomixObj.tbGateDucker, objDuck.DuckerRelease);
                    menu.Closed += new RoutedEventHandler(menuRelease_Closed);

                    m_btnRelease.ContextMenu = menu;
                    m_btnRelease.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  menuRelease_Closed
        //      Close event of selection menu
        //
        private void menuRelease_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same teardown as menuAttack_Closed. The release value is written only when
                // MenuResult is true and the object is still enabled.
                m_btnRelease.ContextMenu = null;

                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null && objDuck.IsEnabled)
                {
                    SelectMenu menu = e.OriginalSource as SelectMenu;
                    if (menu != null && menu.MenuResult)
                    {
                        objDuck.DuckerRelease = menu.SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  m_spnPriority_Click
        //      Click on spin on priority level
        //
        private void m_spnPriority_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null && objDuck.IsEnabled)
                {
                    // The SpinButton reports which half was clicked through OriginalSource as a
                    // SpinButton.CLICK value. Any other source is ignored.
                    if (e.OriginalSource.Equals(SpinButton.CLICK.PLUS))
                    {
                        // The value changes by one. Nothing here applies the DuckerPriorityMin and
                        // DuckerPriorityMax limits that the dialog receives.
                        objDuck.DuckerPriority += 1;
                    }
                    else if (e.OriginalSource.Equals(SpinButton.CLICK.MINUS))
                    {
                        objDuck.DuckerPriority -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  m_spnDepth_Click
        //      Click on spin for depth level
        //
        private void m_spnDepth_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null && objDuck.IsEnabled)
                {
                    // The same PLUS/MINUS test as the priority spin, with depth moved by one unit
                    // in either direction.
                    if (e.OriginalSource.Equals(SpinButton.CLICK.PLUS))
                    {
                        objDuck.DuckerDepth += 1;
                    }
                    else if (e.OriginalSource.Equals(SpinButton.CLICK.MINUS))
                    {
                        objDuck.DuckerDepth -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  m_SpnAttack_Click
        //      Click on spin for attack level
        //
        private void m_spnAttack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null && objDuck.IsEnabled)
                {
                    // Attack is a table index, so a step of one moves to the next or previous
                    // tbGateDucker entry.
                    if (e.OriginalSource.Equals(SpinButton.CLICK.PLUS))
                    {
                        objDuck.DuckerAttack += 1;
                    }
                    else if (e.OriginalSource.Equals(SpinButton.CLICK.MINUS))
                    {
                        objDuck.DuckerAttack -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        // ========================================================================================
        //  m_spnRelease_Click
        //      Click on spin release level
        //
        private void m_spnRelease_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Logic.AutomixObj objDuck = ActiveObject;
                if (objDuck != null && objDuck.IsEnabled)
                {
                    // Steps the release index by one, like the attack spin.
                    if (e.OriginalSource.Equals(SpinButton.CLICK.PLUS))
                    {
                        objDuck.DuckerRelease += 1;
                    }
                    else if (e.OriginalSource.Equals(SpinButton.CLICK.MINUS))
                    {
                        objDuck.DuckerRelease -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region Implementation
        // ========================================================================================
        //  IsEnableEdit
        //      Returns true if hte panel is editable at current protection level
        protected bool IsEnableEdit()
        {
            // Editing is allowed when the panel's required level does not exceed the logged-on
            // user's level. Equal levels count as allowed.
            if (ProtectionLevel <= D2K.Data.DataDynamic.UserLogonLevel)
                return true;
            return false;
        }

        // ========================================================================================
        //  OnProtectionLevelChanged
        //    Enable or disable the panel based on user's protection level
        //
        protected void OnProtectionLevelChanged()
        {
            // Covers the four value buttons, their four spin buttons and the on/off toggle. The
            // name label and frame are not affected.
            bool bEnabled = IsEnableEdit();
            m_btnPriority.IsEnabled = bEnabled;
            m_spnPriority.IsEnabled = bEnabled;
            m_btnDepth.IsEnabled = bEnabled;
            m_spnDepth.IsEnabled = bEnabled;
            m_btnAttack.IsEnabled = bEnabled;
            m_spnAttack.IsEnabled = bEnabled;
            m_btnRelease.IsEnabled = bEnabled;
            m_spnRelease.IsEnabled = bEnabled;
            m_btnDuckerOn.IsEnabled = bEnabled;
        }

        #endregion
        #region Public Functions

        /// <summary>
        /// Makes BindObject take effect only once. Later calls are ignored, even when they pass a
        /// different object.
        /// </summary>
        bool m_bBinded = false;
        // ========================================================================================
        //  BindObject
        //      Bind to Input Object
        //
        public void BindObject(Logic.AutomixObj objAutomix)
        {
            if (!m_bBinded)
            {
                m_bBinded = true;

                ActiveObject = objAutomix;
                // The spin buttons get no DataContext; their handlers reach the object through
                // ActiveObject. Each value button shows its text through the binding set in the
                // constructor.
                m_btnPriority.DataContext = ActiveObject;
                m_btnDepth.DataContext = ActiveObject;
                m_btnAttack.DataContext = ActiveObject;
                m_btnRelease.DataContext = ActiveObject;

                m_btnDuckerOn.DataContext = ActiveObject;

                // Unlike the buttons, the name label's binding is set up here and not in the
                // constructor.
                m_lblName.SetBinding(TextBlock.TextProperty, "Name");
                m_lblName.DataContext = ActiveObject;
            }
        }
        // ========================================================================================
        //  SetActiveExpression
        //      Show the active state on the panel frame
        //
        public void SetActiveExpression(bool bActive)
        {
            // When inactive, a transparent stroke hides the frame without changing the rectangle's
            // geometry. When active, the stroke uses the border brush from ColorAttribute.
            Brush brushStroke = bActive ? ColorAttribute.GetAttribute(BoxButtonParts.Border)
                                        : Brushes.Transparent;
            m_rectFrame.Stroke = brushStroke;
        }
        #endregion
    }
}
