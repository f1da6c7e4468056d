/*
 * One tile per delay object, showing its name, time, distance and an on/off toggle, plus a spin
 * control and buttons that open a numeric entry dialog. BindObject must follow construction. It
 * sets ActiveObject and the button data contexts, and binds ProtectionLevel and UserLevelType to
 * the object, so a change in either re-checks edit rights against the logged-on user level. The
 * spin step comes from a delegate supplied by the owning view and is read on each click. The
 * constructor subscribes to the application entity's PropertyChanged, so unit or temperature
 * changes refresh the object's distance text.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using MELDARIA.D2K.Data;
using MELDARIA.LegacyControls;
using MELDARIA.DelayCtrl.Logic;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WPFHelper;

namespace MELDARIA.DelayCtrl
{
    /// <summary>
    /// Interaction logic for DelayPanel.xaml
    /// </summary>
    public partial class DelayPanel : UserControl, ISetActiveExpression
    {
        /// <summary>
        /// Bound in BindObject to the object's ProtectionLevel. Each change runs
        /// OnProtectionLevelChanged to enable or disable editing.
        /// </summary>
        private static readonly DependencyProperty ProtectionLevelProperty =
                            DependencyProperty.Register("ProtectionLevel", typeof(ProtectionLevel), typeof(DelayPanel),
                                                        new FrameworkPropertyMetadata(new PropertyChangedCallback(OnProtectionLevelChanged)));

        /// <summary>
        /// Bound in BindObject to the object's UserLevelType. Its value is never read here; a
        /// change only re-runs the edit-rights check.
        /// </summary>
        public static readonly DependencyProperty UserLevelTypeProperty =
                            DependencyProperty.Register("UserLevelType", typeof(UserLevelType), typeof(DelayPanel),
                                                        new FrameworkPropertyMetadata(new PropertyChangedCallback(OnUserLevelTypeChanged)));

        /// <summary>
        /// Set only by BindObject, so it is null until then. The property handler and spin handler
        /// check for null.
        /// </summary>
        public            DelayObj            ActiveObject                { get; private set; }
        public            ProtectionLevel     ProtectionLevel
        {
            get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
            set { SetValue(ProtectionLevelProperty, value); }
        }

        /// <summary>
        /// Supplied by the owner and called on every spin click, so the step is never cached here.
        /// </summary>
        private Func<int> m_dlgGetIncrementDelta;

        public DelayPanel(Func<int> dlgGetIncrementDelta)
        {
            try { 
                InitializeComponent();

                m_dlgGetIncrementDelta                                          = dlgGetIncrementDelta;

                // These path-only bindings resolve against each button's DataContext, which
                // BindObject assigns. Until then the buttons show no content.
                m_btnTime.SetBinding(ContentProperty, "DelayText");
                m_btnDistance.SetBinding(ContentProperty, "DistanceText");
                m_btnOnOff.SetBinding(ContentProperty, "DelayOnOffText");
                Binding objBind                                                 = new Binding("IsDelayOn");
                objBind.Mode                                                    = BindingMode.TwoWay;
                // TwoWay, so pressing the toggle writes IsDelayOn back to the bound DelayObj.
                m_btnOnOff.SetBinding(ToggleButton.IsCheckedProperty, objBind);


                // Each constructed panel adds its own handler to the shared application entity.
                MainControlProcessor.GetInstance().Interface.GetApplicationEntity().PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DelayPanel_PropertyChanged);
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public void DelayPanel_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                ApplicationEntity                   objParam                    = sender as ApplicationEntity;

                // Property names come from member expressions, not string literals. Both a unit
                // change and a temperature change alter the displayed distance, so both refresh
                // it.
                if (e.PropertyName == LinqUtility.GetMemberName<DELAYUNIT>(() => objParam.DelayUnit))
                {
                    if (ActiveObject != null) ActiveObject.OnDistanceTextPropertyChanged();
                }
                else if (e.PropertyName == LinqUtility.GetMemberName<double>(() => objParam.DelayCentigradeTemperature))
                {
                    if (ActiveObject != null) ActiveObject.OnDistanceTextPropertyChanged();
                }

            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }

        }

        /// <summary>
        /// Ignores clicks when no object is bound or the object is disabled. The step is read at
        /// click time; for example, with 480 selected in the owning view, an up click calls
        /// IncDelay(480).
        /// </summary>
        private void m_spnDelay_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                DelayObj                            objDelay                    = ActiveObject;
                if (objDelay == null || objDelay.IsEnabled == false) return;

                if (object.Equals(e.OriginalSource, SpinButton.CLICK.UP  ) == true) objDelay.IncDelay(m_dlgGetIncrementDelta());
                if (object.Equals(e.OriginalSource, SpinButton.CLICK.DOWN) == true) objDelay.DecDelay(m_dlgGetIncrementDelta());
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }
        private void m_btnTime_Click(object sender, RoutedEventArgs e)
        {
            try { 
                // Time is always edited in milliseconds, whatever unit the application uses for
                // distance.
                ModifyDelay(DELAYUNIT.ms, "Time (ms)");
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }
        private void m_btnDistance_Click(object sender, RoutedEventArgs e)
        {
            try { 
                // Uses the application's distance unit at click time, for both the conversion and
                // the dialog title.
                DELAYUNIT                       nDelayUnit                      = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().DelayUnit;

                ModifyDelay(nDelayUnit, string.Format("Distance ({0})", nDelayUnit.ToString()));
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        /// <summary>
        /// Static dependency-property callback that forwards to the instance method when d is a
        /// DelayPanel.
        /// </summary>
        private static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try{
                DelayPanel                  objDelayPanel               = d as DelayPanel;

                if (objDelayPanel != null) objDelayPanel.OnProtectionLevelChanged();
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }
        /// <summary>
        /// Forwards to the instance method, which re-runs the same edit check.
        /// </summary>
        private static void OnUserLevelTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try{ 
                DelayPanel                  objDelayPanel               = d as DelayPanel;

                if (objDelayPanel != null) objDelayPanel.OnUserLevelTypeChanged();
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        /// <summary>
        /// Editing is allowed when the object's protection level is at or below the logged-on
        /// user's level. Equal levels allow editing.
        /// </summary>
        protected bool IsEnableEdit()
        {
            if (ProtectionLevel <= DataDynamic.UserLogonLevel) return true;
            return false;
        }

        /// <summary>
        /// ActiveObject is assigned first because both bindings use it as their Source. Calling
        /// this again replaces the earlier bindings on the same properties.
        /// </summary>
        public void BindObject(DelayObj objDelay)
        {
            ActiveObject                = objDelay;

            Binding                     objBind                         = new Binding("ProtectionLevel");
            objBind.Source              = this.ActiveObject;
            objBind.NotifyOnTargetUpdated = true;
            SetBinding(ProtectionLevelProperty, objBind);

            Binding objActLevelBind     = new Binding("UserLevelType");
            objActLevelBind.Source      = this.ActiveObject;
            objActLevelBind.NotifyOnTargetUpdated = true;
            SetBinding(UserLevelTypeProperty, objActLevelBind);



            // Data contexts are set per control, not on the panel itself.
            m_btnTime.DataContext       = objDelay;
            m_btnDistance.DataContext   = objDelay;
            m_btnOnOff.DataContext      = objDelay;

            m_lblName.SetBinding(TextBlock.TextProperty, "Name");
            m_lblName.DataContext       = objDelay;

        }

        /// <summary>
        /// Converts the object's Delay into nDelayUnit via DelayHelper and opens SingleValueDlg
        /// with that value. On OK, it converts the entered value back, capped by GetMaxDelayTap. It
        /// needs a bound ActiveObject; without one, the Delay read throws and the calling click
        /// handler logs it.
        /// </summary>
        void ModifyDelay(DELAYUNIT nDelayUnit, string sTitle)
        {
            DelayObj                    objDelay                        = ActiveObject;
            double                      fDelay                          = DelayHelper.GetDelayValue(objDelay.Delay, nDelayUnit); 

            SingleValueDlg              objSingleDlg                    = new SingleValueDlg("Delay", sTitle, fDelay);
            objSingleDlg.Owner                                          = Window.GetWindow(this);

            bool?                       bResult                         = objSingleDlg.ShowDialog();
            // Only an OK result writes Delay. Cancel or closing leaves the object unchanged.
            if (bResult == true && bResult.HasValue == true) objDelay.Delay = DelayHelper.GetDelayPos(objSingleDlg.Value, nDelayUnit, objDelay.GetMaxDelayTap());
        }

        #region INTERFACE MEMPSET_EXPRESSION RELATED METHODS

        /// <summary>
        /// Inactive panels get a transparent stroke, not a removed frame, so the layout stays the
        /// same.
        /// </summary>
        public void SetActiveExpression(bool bActive)
        {
            Brush                       objStrokeBrush                  = bActive == true ? Brushes.Red : Brushes.Transparent;

            m_rectFrame.Stroke                                          = objStrokeBrush;
        }

        #endregion

        #region - PROTECTION LEVEL RELATED METHODS

        /// <summary>
        /// All four editing controls follow one flag computed by IsEnableEdit.
        /// </summary>
        protected void OnProtectionLevelChanged()
        {
            bool                        bEnableEdit                     = IsEnableEdit();

            m_btnTime.IsEnabled                                         = bEnableEdit;
            m_btnDistance.IsEnabled                                     = bEnableEdit;
            m_btnOnOff.IsEnabled                                        = bEnableEdit;
            m_spnDelay.IsEnabled                                        = bEnableEdit;

        }

        /// <summary>
        /// A user-level change re-runs the same check, because IsEnableEdit compares with
        /// DataDynamic.UserLogonLevel.
        /// </summary>
        protected virtual void OnUserLevelTypeChanged()
        {
            OnProtectionLevelChanged();
        }

        #endregion
    }
}
