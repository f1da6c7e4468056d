/*
 * Provides the editing panel for one CompLevelerObj. Its buttons show the object's text
 * properties, and their click, spin and wheel handlers write new values back into the object.
 * BindObject stores the object in ActiveObject and sets up the bindings. Each click, spin and
 * wheel handler re-reads ActiveObject and does nothing unless it is non-null and IsEnabled. Three
 * dependency properties link the panel to the object. A TypeNoText change re-runs
 * ShowOrHideControls, which picks the visible grid from DispMode. ProtectionLevel and
 * UserLevelType changes re-run IsEnableEdit, which enables or disables the editing buttons and
 * spinners. List-valued settings use a SelectMenu that stores the chosen table index; numeric ones
 * use a modal value dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.D2K.Data;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.LegacyControls;
using MELDARIA.WPFHelper;

namespace MELDARIA.DynamicsCtrl
{
    /// <summary>
    ///     Interaction logic for CompLevelerPanel.xaml
    /// </summary>
    public partial class CompLevelerPanel : UserControl, ISetActiveExpression
    {
        #region DependencyObject

        /// <summary>
        /// BindObject binds this property to the object's TypeNoText. Any change to it reaches
        /// OnTypeNoTextChanged, which recomputes which grid is visible.
        /// </summary>
        public static readonly DependencyProperty TypeNoTextProperty =
            DependencyProperty.Register("TypeNoText", typeof (string), typeof (CompLevelerPanel),
                new FrameworkPropertyMetadata(OnTypeNoTextChanged));


        /// <summary>
        /// Registered as private but reachable through the public ProtectionLevel wrapper.
        /// BindObject binds it to the object's ProtectionLevel, and each change re-evaluates
        /// whether editing is allowed.
        /// </summary>
        private static readonly DependencyProperty ProtectionLevelProperty =
            DependencyProperty.Register("ProtectionLevel", typeof (ProtectionLevel), typeof (CompLevelerPanel),
                new FrameworkPropertyMetadata(OnProtectionLevelChanged));

        /// <summary>
        /// There is no CLR wrapper for this property; only the binding in BindObject sets it. Its
        /// value is never read: a change only triggers the same enable/disable pass that
        /// ProtectionLevel triggers.
        /// </summary>
        public static readonly DependencyProperty UserLevelTypeProperty =
            DependencyProperty.Register("UserLevelType", typeof (UserLevelType), typeof (CompLevelerPanel),
                new FrameworkPropertyMetadata(OnUserLevelTypeChanged));

        #endregion

        #region member

        #region class enum

        /// <summary>
        /// ShowOrHideControls uses this value to choose the visible grid, and the second
        /// constructor uses it to decide which buttons get content bindings. SWITCH and ONLYCOMP
        /// both show the compressor grid; only ONLYLEVELER shows the leveler grid.
        /// </summary>
        public enum DISPMODE
        {
            /// <summary>
            /// 옵션버튼처럼 둘중 하나만 보여준다.
            /// </summary>
            SWITCH = 0,
            /// <summary>
            /// Comp만 보여준다.
            /// </summary>
            ONLYCOMP,
            /// <summary>
            /// Leveler만 보여준다.
            /// </summary>
            ONLYLEVELER,
        } ;

        #endregion

        #endregion


        /// <summary>
        /// Builds the panel with no bound object. ActiveObject stays null, so every handler does
        /// nothing until BindObject is given an object.
        /// </summary>
        public CompLevelerPanel()
        {
            try
            {
                InitializeComponent();

                // A path-only binding resolves against the button's DataContext. BindObject later
                // sets that DataContext to the CompLevelerObj, and this binding then picks the
                // text up.
                m_btnTypeNo.SetBinding(ContentControl.ContentProperty, @"TypeNoText");
                m_btnThresh.SetBinding(ContentControl.ContentProperty, @"CompThreshText");
                m_btnRatio.SetBinding(ContentControl.ContentProperty, @"CompRatioText");
                m_btnKneeType.SetBinding(ContentControl.ContentProperty, @"CompKneeTypeText");
                m_btnCAttack.SetBinding(ContentControl.ContentProperty, @"CompAttackText");
                m_btnCRelease.SetBinding(ContentControl.ContentProperty, @"CompReleaseText");
                m_btnCGain.SetBinding(ContentControl.ContentProperty, @"CompGainText");
                // The compressor and leveler on/off buttons both show BoxOnOffText, so both
                // sections present one shared on/off state.
                m_btnCompOn.SetBinding(ContentControl.ContentProperty, @"BoxOnOffText");
                m_btnTargetLevel.SetBinding(ContentControl.ContentProperty, @"LevelerTargetLevelText");
                m_btnMaxGain.SetBinding(ContentControl.ContentProperty, @"LevelerMaxGainText");
                m_btnLAttack.SetBinding(ContentControl.ContentProperty, @"LevelerAttackText");
                m_btnLRelease.SetBinding(ContentControl.ContentProperty, @"LevelerReleaseText");
                m_btnLevelerOn.SetBinding(ContentControl.ContentProperty, @"BoxOnOffText");
                m_btnFreq.SetBinding(ContentControl.ContentProperty, @"FreqText");


                // SWITCH is also the enum's default value. BindObject only binds in SWITCH mode,
                // so this keeps a later BindObject call effective.
                DispMode = DISPMODE.SWITCH;
            }
            catch (Exception ex)
            {
                // The error is logged before rethrowing, so a failed XAML load is both recorded
                // and reported to the code creating the panel.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nDispMode">Display Mode</param>
        public CompLevelerPanel(DISPMODE nDispMode, CompLevelerObj objCompLeveler)
        {
            try
            {
                InitializeComponent();

                // This call runs before DispMode is assigned, while DispMode still holds its
                // default SWITCH. The object is therefore bound whatever nDispMode is. Moving this
                // call below the DispMode assignment would leave ActiveObject null in ONLYCOMP and
                // ONLYLEVELER modes.
                BindObject(objCompLeveler);

                DispMode = nDispMode;

                // Unlike the parameterless constructor, this one binds content only for the
                // sections the mode displays. TypeNo is bound in every mode.
                m_btnTypeNo.SetBinding(ContentControl.ContentProperty, @"TypeNoText");
                if (DispMode != DISPMODE.ONLYLEVELER)
                {
                    m_btnThresh.SetBinding(ContentControl.ContentProperty, @"CompThreshText");
                    m_btnRatio.SetBinding(ContentControl.ContentProperty, @"CompRatioText");
                    m_btnKneeType.SetBinding(ContentControl.ContentProperty, @"CompKneeTypeText");
                    m_btnCAttack.SetBinding(ContentControl.ContentProperty, @"CompAttackText");
                    m_btnCRelease.SetBinding(ContentControl.ContentProperty, @"CompReleaseText");
                    m_btnCGain.SetBinding(ContentControl.ContentProperty, @"CompGainText");
                    m_btnCompOn.SetBinding(ContentControl.ContentProperty, @"BoxOnOffText");
                    // Freq is grouped with the compressor controls, so in ONLYLEVELER mode its
                    // button gets no content binding.
                    m_btnFreq.SetBinding(ContentControl.ContentProperty, @"FreqText");
				}
				if (DispMode != DISPMODE.ONLYCOMP)
				{
					// Leveler bindings are set in SWITCH and ONLYLEVELER modes. In SWITCH both
					// sections are bound, even though only the compressor grid is made visible.
					m_btnTargetLevel.SetBinding(ContentControl.ContentProperty, @"LevelerTargetLevelText");
					m_btnMaxGain.SetBinding(ContentControl.ContentProperty, @"LevelerMaxGainText");
					m_btnLAttack.SetBinding(ContentControl.ContentProperty, @"LevelerAttackText");
					m_btnLRelease.SetBinding(ContentControl.ContentProperty, @"LevelerReleaseText");
					m_btnLevelerOn.SetBinding(ContentControl.ContentProperty, @"BoxOnOffText");
                }

                // The ShowOrHideControls call inside BindObject ran while DispMode was still
                // SWITCH. This second pass applies the real mode to the grids.
                ShowOrHideControls();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region property

        /// <summary>
        /// Holds the object being edited. It is null until BindObject receives a non-null object in
        /// SWITCH mode, and it is set back to null when BindObject receives null. Handlers copy it
        /// into a local before checking it.
        /// </summary>
        public CompLevelerObj ActiveObject { get; private set; }

        /// <summary>
        /// Assigned only in the constructors. BindObject acts on a non-null object only while this
        /// is SWITCH.
        /// </summary>
        public DISPMODE DispMode { get; private set; }

        /// <summary>
        /// Wraps the private ProtectionLevelProperty. IsEnableEdit compares this value with
        /// DataDynamic.UserLogonLevel.
        /// </summary>
        public ProtectionLevel ProtectionLevel
        {
            get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }

            set { SetValue(ProtectionLevelProperty, value); }
        }

        #endregion

        #region protect methods

        /// <summary>
        /// TypeTexd가 변경이 되었다.
        /// </summary>
        private void OnTypeNoTextChanged()
        {
            // The new text itself is not examined; any change simply recomputes grid visibility
            // from DispMode.
            ShowOrHideControls();
        }

        #endregion

        #region private static methods

        /// <summary>
        /// TypeText가 변윤경이 되었을 때 불린다.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnTypeNoTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The callback is static and shared by every panel, so the instance is recovered
                // from d. Exceptions are logged and not passed back to the property system.
                CompLevelerPanel owner = d as CompLevelerPanel;
                if (owner != null)
                {
                    owner.OnTypeNoTextChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// TypeNo버튼이 클릭되었을 때 불린다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnTypeNo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var clObject = ActiveObject;
                if (clObject != null && clObject.IsEnabled)
                {
                    // This callback is handed to CompLevelerTypeMenu together with the current
                    // TypeNo. It maps an int onto one of the three listed types and returns true
                    // only when the object's TypeNo actually changed. Choosing the type already
                    // set returns false.
                    Func<int, bool> setValueFunc = delegate(int nTypeNo)
                    {
                        // A number matching none of the menu's types falls back to the enum's
                        // default value.
                        CompLevelerObj.CompLevelerTypeNo newTypeNo = default(CompLevelerObj.CompLevelerTypeNo);
                        // Each enum member is converted to its underlying int so it can be
                        // compared with the menu's number. For example, the value equal to
                        // (int)RMS selects RMS.
                        if (nTypeNo == Convert.ToInt32(CompLevelerObj.CompLevelerTypeNo.Peak))
                        {
                            newTypeNo = CompLevelerObj.CompLevelerTypeNo.Peak;
                        }
                        else if (nTypeNo == Convert.ToInt32(CompLevelerObj.CompLevelerTypeNo.RMS))
                        {
                            newTypeNo = CompLevelerObj.CompLevelerTypeNo.RMS;
                        }
                        else if (nTypeNo == Convert.ToInt32(CompLevelerObj.CompLevelerTypeNo.PeakRMS))
                        {
                            newTypeNo = CompLevelerObj.CompLevelerTypeNo.PeakRMS;
                        }

                        // TypeNo is written only when it differs, so choosing the current type
                        // causes no redundant update.
                        if (clObject.TypeNo != newTypeNo)
                        {
                            clObject.TypeNo = newTypeNo;
                            return true;
                        }
                        return false;
                    };
                    // A new menu is built on each click, opened at once, and then cleared from the
                    // button's ContextMenu property. The choice comes back through setValueFunc,
                    // not through a Closed handler as with the other menus.
                    m_btnTypeNo.ContextMenu = new CompLevelerTypeMenu(clObject.TypeNo, setValueFunc);
                    m_btnTypeNo.ContextMenu.IsOpen = true;
                    m_btnTypeNo.ContextMenu = null;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Threshold 버튼이 클릭딜때 호출된다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnThresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The limits are read from the application entity on every click, so a change
                    // there applies to the next dialog without rebinding.
                    int minThresh = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompThreshMin;
                    int maxThresh = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompThreshMax;
                    // The dialog receives the current threshold plus the allowed range. Only the
                    // value it returns is written back.
                    var valueDlg = new IntValueDlg("Threshold Setting", "Thresh (dB)", clObject.CompThresh, minThresh,
                                                   maxThresh);
                    // Owning the dialog with this panel's window keeps it modal over that window.
                    valueDlg.Owner = Window.GetWindow(this);
                    bool? ret = valueDlg.ShowDialog();
                    // ShowDialog returns bool?. Both false and null leave CompThresh unchanged;
                    // only an explicit true stores the value.
                    if (ret == true)
                    {
                        clObject.CompThresh = valueDlg.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Ratio버튼 선택되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnRatio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The menu gets the tbRatio table and the current index. CompRatio is stored
                    // as an index into that table, not as a ratio value.
                    var menuRatio = new SelectMenu(CompLevelerObj.tbRatio, clObject.CompRatio);
                    // The choice is applied in menuRatio_Closed. Each click builds a fresh menu,
                    // so every menu carries exactly one subscription.
                    menuRatio.Closed += menuRatio_Closed;
                    // The menu is attached to the button only while it is open; menuRatio_Closed
                    // detaches it again.
                    m_btnRatio.ContextMenu = menuRatio;
                    m_btnRatio.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Ratio 메뉴가 닫혀졌을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuRatio_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu is cleared first, so the button is left without a menu even when no
                // selection was made or the object is gone.
                m_btnRatio.ContextMenu = null;

                // ActiveObject is read again when the menu closes. If BindObject switched objects
                // while the menu was open, the index is written to the new object.
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The menu is recovered from OriginalSource rather than sender. A false
                    // MenuResult means no selection was confirmed, and nothing is written.
                    var selMenu = e.OriginalSource as SelectMenu;
                    if (selMenu != null && selMenu.MenuResult)
                    {
                        clObject.CompRatio = selMenu.SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Knee Type버튼 선택되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnKneeType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // Follows the same pattern as Ratio: the knee type is an index into tbKneeType
                    // and is stored in menuKneeType_Closed.
                    var menuType = new SelectMenu(CompLevelerObj.tbKneeType, clObject.CompKneeType);
                    menuType.Closed += menuKneeType_Closed;
                    m_btnKneeType.ContextMenu = menuType;
                    m_btnKneeType.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Knee Type 메뉴가 닫혀졌을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuKneeType_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu is cleared before the object checks, so it is detached whatever the
                // outcome.
                m_btnKneeType.ContextMenu = null;

                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    var selMenu = e.OriginalSource as SelectMenu;
                    if (selMenu != null && selMenu.MenuResult)
                    {
                        // SelectedIndex is stored as given; this handler applies no range check of
                        // its own.
                        clObject.CompKneeType = selMenu.SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Attack 버튼을 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCAttack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The compressor attack is an index into tbCompAttack and is applied when the
                    // menu closes.
                    var menuType = new SelectMenu(CompLevelerObj.tbCompAttack, clObject.CompAttack);
                    menuType.Closed += menuCompAttack_Closed;
                    m_btnCAttack.ContextMenu = menuType;
                    m_btnCAttack.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Attack 메뉴가 닫혀졌을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuCompAttack_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu is detached first, matching the other Closed handlers.
                m_btnCAttack.ContextMenu = null;

                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    var selMenu = e.OriginalSource as SelectMenu;
                    if (selMenu != null && selMenu.MenuResult)
                    {
                        // The confirmed index is written only when MenuResult is true.
                        clObject.CompAttack = selMenu.SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Comp Release 버튼을 클릭했을 때 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCRelease_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The compressor release is an index into tbCompRelease and is applied in
                    // menuCompRelease_Closed.
                    var menuType = new SelectMenu(CompLevelerObj.tbCompRelease, clObject.CompRelease);
                    menuType.Closed += menuCompRelease_Closed;
                    m_btnCRelease.ContextMenu = menuType;
                    m_btnCRelease.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Comp Release 메뉴가 닫혀졌을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuCompRelease_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                m_btnCRelease.ContextMenu = null;

                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    var selMenu = e.OriginalSource as SelectMenu;
                    if (selMenu != null && selMenu.MenuResult)
                    {
                        // The confirmed index replaces CompRelease; a cancelled menu leaves it
                        // unchanged.
                        clObject.CompRelease = selMenu.SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 게인버튼을 선택했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCGain_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The gain limits come from the application entity.
                    int minGain = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompGainMin;
                    // The maximum is fetched separately from the minimum, each through the
                    // processor singleton.
                    int maxGain = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompGainMax;
                    // The dialog is bounded by the application entity's gain range, unlike the
                    // spinner, which steps CompGain without a range check here.
                    var valueDlg = new IntValueDlg("Gain Setting", "Gain (dB)", clObject.CompGain, minGain, maxGain);
                    valueDlg.Owner = Window.GetWindow(this);
                    bool? ret = valueDlg.ShowDialog();
                    // Only a confirmed dialog (true) changes the gain.
                    if (ret == true)
                    {
                        clObject.CompGain = valueDlg.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 타깃레벨버튼을 눌렀을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnTargetLevel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The target level range comes from constants on CompLevelerObj rather than
                    // from the application entity.
                    var valueDlg = new IntValueDlg("Target Level Setting", "Level (dB)", clObject.LevelerTargetLevel, CompLevelerObj.MIN_TARGET_LEVEL,
                                                   CompLevelerObj.MAX_TARGET_LEVEL);
                    valueDlg.Owner = Window.GetWindow(this);
                    bool? ret = valueDlg.ShowDialog();
                    if (ret == true)
                    {
                        // The confirmed value is written straight into LevelerTargetLevel.
                        clObject.LevelerTargetLevel = valueDlg.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 맥스게인버튼을 눌렀을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnMaxGain_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The range is MIN_LEVELER_GAIN to MAX_LEVELER_GAIN, both constants on
                    // CompLevelerObj.
                    var valueDlg = new IntValueDlg("Max Gain Setting", "Gain (dB)", clObject.LevelerMaxGain, CompLevelerObj.MIN_LEVELER_GAIN, CompLevelerObj.MAX_LEVELER_GAIN);
                    valueDlg.Owner = Window.GetWindow(this);
                    bool? ret = valueDlg.ShowDialog();
                    if (ret == true)
                    {
                        // A cancelled or closed dialog leaves LevelerMaxGain as it was.
                        clObject.LevelerMaxGain = valueDlg.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 레벨러어태크 버튼을 누렸을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnLAttack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The leveler attack is an index into tbLevelerAttack and is applied in
                    // menuLevelerAttack_Closed.
                    var menuType = new SelectMenu(CompLevelerObj.tbLevelerAttack, clObject.LevelerAttack);
                    menuType.Closed += menuLevelerAttack_Closed;
                    m_btnLAttack.ContextMenu = menuType;
                    m_btnLAttack.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Leveler Attack 메뉴가 닫혔을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuLevelerAttack_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                m_btnLAttack.ContextMenu = null;

                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    var selMenu = e.OriginalSource as SelectMenu;
                    if (selMenu != null && selMenu.MenuResult)
                    {
                        // The index is stored only after a confirmed selection.
                        clObject.LevelerAttack = selMenu.SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 레벨러 릴리즈 버튼을 누렀을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnLRelease_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // The leveler release is an index into tbLevelerRelease and is applied in
                    // menuLevelerRelease_Closed.
                    var menuType = new SelectMenu(CompLevelerObj.tbLevelerRelease, clObject.LevelerRelease);
                    menuType.Closed += menuLevelerRelease_Closed;
                    m_btnLRelease.ContextMenu = menuType;
                    m_btnLRelease.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Leveler Release 메뉴가 닫혔을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuLevelerRelease_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                m_btnLRelease.ContextMenu = null;

                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    var selMenu = e.OriginalSource as SelectMenu;
                    if (selMenu != null && selMenu.MenuResult)
                    {
                        // The index is stored only after a confirmed selection.
                        clObject.LevelerRelease = selMenu.SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Threshold 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnThresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // SpinButton reports its direction as a CLICK value in e.OriginalSource.
                    // Equals compares the boxed values, so any other source does nothing.
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // Moves one step up. This handler applies no CompThreshMin/Max range,
                        // unlike the threshold dialog.
                        clObject.CompThresh += 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.CompThresh -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Ratio 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnRatio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // This spinner runs the opposite way to most: UP lowers the ratio index and
                    // DOWN raises it. For example, index 3 becomes 2 on UP and 4 on DOWN.
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        clObject.CompRatio -= 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.CompRatio += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Knee Type 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnKneeType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    // Also reversed, like the ratio spinner: UP decrements the knee type index and
                    // DOWN increments it.
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        clObject.CompKneeType -= 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.CompKneeType += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Comp Attack 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnCAttack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // The attack index moves with the arrow: UP selects the next entry of
                        // tbCompAttack.
                        clObject.CompAttack += 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.CompAttack -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Comp Release 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnCRelease_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // UP moves to the next release index and DOWN to the previous one.
                        clObject.CompRelease += 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.CompRelease -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Comp Gain 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnCGain_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // Steps the gain by one without clamping to CompGainMin/Max in this
                        // handler.
                        clObject.CompGain += 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.CompGain -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>
        /// Leveler Target Level 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnTargetLevel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // Steps the target level by one; the MIN/MAX_TARGET_LEVEL range is not
                        // applied here.
                        clObject.LevelerTargetLevel += 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.LevelerTargetLevel -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Leveler Max Gain 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnMaxGain_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // Steps the maximum gain by one without the MIN/MAX_LEVELER_GAIN range
                        // used by the dialog.
                        clObject.LevelerMaxGain += 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.LevelerMaxGain -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Leveler Attack 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnLAttack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // UP moves to the next leveler attack index.
                        clObject.LevelerAttack += 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.LevelerAttack -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Leveler Release 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnLRelease_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj clObject = ActiveObject;

                if (clObject != null && clObject.IsEnabled)
                {
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // UP moves to the next leveler release index and DOWN to the previous one.
                        clObject.LevelerRelease += 1;
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        clObject.LevelerRelease -= 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// This static callback is shared by every panel. It finds the owning panel and re-runs the
        /// enable/disable pass.
        /// </summary>
        private static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                CompLevelerPanel owner = d as CompLevelerPanel;
                if (owner != null)
                {
                    owner.OnProtectionLevelChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// The new UserLevelType value is ignored; the change alone triggers
        /// OnUserLevelTypeChanged.
        /// </summary>
        private static void OnUserLevelTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                CompLevelerPanel owner = d as CompLevelerPanel;
                if (owner != null)
                {
                    owner.OnUserLevelTypeChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Freq버튼이 클릭되었을 때 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnFreq_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj obj = ActiveObject;

                if (obj != null && obj.IsEnabled)
                {
                    // The frequency is rounded at FR_3CL resolution before it is shown, so the
                    // dialog starts from the rounded value rather than the raw stored one.
                    double fromFreq = EQFunc.RoundFreq(obj.Freq, EQFunc.FREQRESOLUTION.FR_3CL);

                    // SingleValueDlg is given no range, so the limits are applied after it
                    // returns.
                    var freqDlg = new SingleValueDlg("Frequency Setting", "Frequency(Hz) ", fromFreq);
                    freqDlg.Owner = Window.GetWindow(this);
                    bool? ret = freqDlg.ShowDialog();

                    if (ret == true)
                    {
                        fromFreq = freqDlg.Value;
                        // Clamps to the application entity's maximum. For example, if
                        // CompFrequencyMax were 20000, an entry of 25000 would be stored as 20000.
                        if (fromFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity()
                                                            .CompFrequencyMax)
                        {
                            fromFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity()
                                                           .CompFrequencyMax;
                        }

                        // Checked after the maximum, so an entry below CompFrequencyMin is raised
                        // to the minimum.
                        if (fromFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity()
                                                            .CompFrequencyMin)
                        {
                            fromFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity()
                                                           .CompFrequencyMin;
                        }

                        // The frequency is stored only after a confirmed dialog and clamping.
                        obj.Freq = fromFreq;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// MouseWheel이 이벤트가 발생했을 때 FrequencyText를 변경한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                CompLevelerObj obj = ActiveObject;

                if (obj != null && obj.IsEnabled)
                {
                    // Integer division truncates toward zero. A delta of 120 gives 1 step, 240
                    // gives 3, -120 gives -1, and a small delta such as 60 gives no step.
                    int nWheelCount = e.Delta/80;
                    if (nWheelCount >= 0)
                    {
                        // The post-decrement runs the loop exactly nWheelCount times. Each pass
                        // applies EQFunc.IncFreq to the value just stored.
                        while (nWheelCount-- > 0)
                        {
                            obj.Freq = EQFunc.IncFreq(obj.Freq);
                        }
                    }
                    else
                    {
                        // Mirrors the loop above for negative counts; for example, -3 runs DecFreq
                        // three times.
                        while (nWheelCount++ < 0)
                        {
                            obj.Freq = EQFunc.DecFreq(obj.Freq);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Freq 스핀버튼 클릭했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnFreq_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CompLevelerObj obj = ActiveObject;

                if (obj != null && obj.IsEnabled)
                {
                    if (Equals(e.OriginalSource, SpinButton.CLICK.UP))
                    {
                        // The step size comes from EQFunc.IncFreq and DecFreq, not from a fixed
                        // increment, matching the wheel handler.
                        obj.Freq = EQFunc.IncFreq(obj.Freq);
                    }
                    else if (Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
                    {
                        obj.Freq = EQFunc.DecFreq(obj.Freq);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// 편집이 가능한지?
        /// </summary>
        /// <returns></returns>
        protected bool IsEnableEdit()
        {
            // ProtectionLevel 보다 낮은 레벨이면 수정이 가능하다.
            if (ProtectionLevel <= DataDynamic.UserLogonLevel)
            {
                // The check uses <=, so a ProtectionLevel equal to the logged-on level still
                // allows editing.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 오브젝트와 바인딩 시킨다.
        /// </summary>
        /// <param name="objCompLeveler"></param>
        public void BindObject(CompLevelerObj objCompLeveler)
        {
            // A null object unbinds the panel. DataContexts are cleared, the toggles' two-way
            // IsChecked bindings are removed, and ActiveObject becomes null so the handlers stop
            // acting.
            if (objCompLeveler == null)
            {
                DataContext = null;
                // Replaces the TypeNoText binding with one that has no source object, which
                // detaches it from the previous object.
                SetBinding(TypeNoTextProperty, new Binding("TypeNoText") { Source = null });

                m_btnTypeNo.DataContext = null;
                m_btnFreq.DataContext = null;
                m_btnThresh.DataContext = null;
                m_btnRatio.DataContext = null;
                m_btnKneeType.DataContext = null;
                m_btnCAttack.DataContext = null;
                m_btnCRelease.DataContext = null;
                m_btnCGain.DataContext = null;
                m_btnCompOn.DataContext = null;
                // The toggles' IsChecked bindings use an explicit Source, so clearing DataContext
                // alone would not detach them from the old object.
                BindingOperations.ClearBinding(m_btnCompOn, ToggleButton.IsCheckedProperty);
                BindingOperations.ClearBinding(m_btnLevelerOn, ToggleButton.IsCheckedProperty);
                m_btnTargetLevel.DataContext = null;
                m_btnMaxGain.DataContext = null;
                m_btnLAttack.DataContext = null;
                m_btnLRelease.DataContext = null;
                m_btnLevelerOn.DataContext = null;
                m_lblName.DataContext = null;

                // ShowOrHideControls is not called on this path. It would skip a null ActiveObject
                // anyway, so the grids keep their last visibility.
                ActiveObject = null;
                return;
            }

            // Binding happens only in SWITCH mode. In the other modes a non-null object leaves
            // ActiveObject and every binding as they were.
            if (DispMode == DISPMODE.SWITCH)
            {
                ActiveObject = objCompLeveler;

                // The panel's own DataContext is the panel itself, while each button below gets
                // the object. The panel-level bindings use an explicit Source, so they depend on
                // neither.
                DataContext = this;
                // Each update from the object runs the property-changed callback, which re-applies
                // the enable/disable pass. NotifyOnTargetUpdated also raises TargetUpdated on each
                // transfer.
                SetBinding(ProtectionLevelProperty,
                        new Binding("ProtectionLevel") { Source = ActiveObject, NotifyOnTargetUpdated = true });
                SetBinding(UserLevelTypeProperty,
                        new Binding("UserLevelType") { Source = ActiveObject, NotifyOnTargetUpdated = true });
                SetBinding(TypeNoTextProperty, new Binding("TypeNoText") { Source = ActiveObject });
                // Both toggles are bound two-way to the same IsBoxOn, so toggling either one
                // writes to the object and updates the other.
                m_btnCompOn.SetBinding(ToggleButton.IsCheckedProperty,
                        new Binding("IsBoxOn") { Source = ActiveObject, Mode = BindingMode.TwoWay });
                m_btnLevelerOn.SetBinding(ToggleButton.IsCheckedProperty,
                        new Binding("IsBoxOn") { Source = ActiveObject, Mode = BindingMode.TwoWay });

                // Each button's content binding, created in a constructor, resolves its path
                // against this DataContext.
                m_btnTypeNo.DataContext = ActiveObject;
                m_btnFreq.DataContext = ActiveObject;
                m_btnThresh.DataContext = ActiveObject;
                m_btnRatio.DataContext = ActiveObject;
                m_btnKneeType.DataContext = ActiveObject;
                m_btnCAttack.DataContext = ActiveObject;
                m_btnCRelease.DataContext = ActiveObject;
                m_btnCGain.DataContext = ActiveObject;
                m_btnCompOn.DataContext = ActiveObject;
                m_btnTargetLevel.DataContext = ActiveObject;
                m_btnMaxGain.DataContext = ActiveObject;
                m_btnLAttack.DataContext = ActiveObject;
                m_btnLRelease.DataContext = ActiveObject;
                m_btnLevelerOn.DataContext = ActiveObject;
                // The Text binding resolves against the label's DataContext, assigned on the next
                // line; WPF re-resolves the path when that DataContext changes.
                m_lblName.SetBinding(TextBlock.TextProperty, "Name");
                m_lblName.DataContext = ActiveObject;

                // Recomputes grid visibility for the newly bound object.
                ShowOrHideControls();
            }
        }

        /// <summary>
        /// 오브젝트 타입에 따라서 컨트롤들의 모드를 변경한다.
        /// COMP이나 LEVELER 한가지만 보이게 한다.
        /// </summary>
        private void ShowOrHideControls()
        {
            // Does nothing without a bound object, so the grids keep their current visibility.
            var obj = ActiveObject;

            if (obj != null)
            {
                // The compressor grid is shown in SWITCH and ONLYCOMP modes.
                if (DispMode != DISPMODE.ONLYLEVELER)
                {
                    m_grdComp.Visibility = Visibility.Visible;
                }
                else
                {
                    m_grdComp.Visibility = Visibility.Collapsed;
                }
                    // CompLevelerTypeNo holds only compressor types, so SWITCH shows the compressor
                    // grid; the leveler grid is shown only in ONLYLEVELER mode.
                    m_grdLeveler.Visibility = (DispMode == DISPMODE.ONLYLEVELER)
                                                  ? Visibility.Visible
                                                  : Visibility.Collapsed;
                
            }
        }

        #endregion

        #region implements ISetActiveExpression

        /// <summary>
        /// Highlights the panel when it is the active one. Red marks it active, and Transparent
        /// removes the highlight without changing layout. The outer frame is filled, while the
        /// compressor and leveler frames only get their outline coloured.
        /// </summary>
        public void SetActiveExpression(bool bActive)
        {
            Brush brush = bActive ? Brushes.Red : Brushes.Transparent;
            m_rectFrame.Fill = brush;
            m_rectFrameComp.Stroke = brush;
            m_rectFrameLeveler.Stroke = brush;
        }

        #endregion

        #region user level

        /// <summary>
        /// Computes edit permission once and applies it to each editing button and spinner, so a
        /// setting's button and spinner switch together. The name label and the grids are not
        /// touched.
        /// </summary>
        protected void OnProtectionLevelChanged()
        {
            bool bEnabled = IsEnableEdit();

            m_btnTypeNo.IsEnabled = bEnabled;
            m_btnFreq.IsEnabled = bEnabled;
            m_spnFreq.IsEnabled = bEnabled;
            m_btnThresh.IsEnabled = bEnabled;
            m_spnThresh.IsEnabled = bEnabled;
            m_btnRatio.IsEnabled = bEnabled;
            m_spnRatio.IsEnabled = bEnabled;
            m_btnKneeType.IsEnabled = bEnabled;
            m_spnKneeType.IsEnabled = bEnabled;
            m_btnCAttack.IsEnabled = bEnabled;
            m_spnCAttack.IsEnabled = bEnabled;
            m_btnCRelease.IsEnabled = bEnabled;
            m_spnCRelease.IsEnabled = bEnabled;
            m_btnCGain.IsEnabled = bEnabled;
            m_spnCGain.IsEnabled = bEnabled;
            m_btnCompOn.IsEnabled = bEnabled;
            m_btnTargetLevel.IsEnabled = bEnabled;
            m_spnTargetLevel.IsEnabled = bEnabled;
            m_btnMaxGain.IsEnabled = bEnabled;
            m_spnMaxGain.IsEnabled = bEnabled;
            m_btnLAttack.IsEnabled = bEnabled;
            m_spnLAttack.IsEnabled = bEnabled;
            m_btnLRelease.IsEnabled = bEnabled;
            m_spnLRelease.IsEnabled = bEnabled;
            // The on/off toggles are included, so IsBoxOn cannot be changed from this panel while
            // editing is not allowed.
            m_btnLevelerOn.IsEnabled = bEnabled;
        }

        /// <summary>
        /// Virtual, so a derived panel can react differently to a user-level change.
        /// </summary>
        protected virtual void OnUserLevelTypeChanged()
        {
            // Reuses the protection pass. IsEnableEdit compares ProtectionLevel with
            // DataDynamic.UserLogonLevel, so a user-level change re-applies that comparison.
            OnProtectionLevelChanged();
        }

        #endregion

    }
}
