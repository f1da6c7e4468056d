/*
 * Mute strip for one MuteObj: a name label and a templated button whose m_mute canvas is shown
 * while IsMutingOn is true. BindObject stores the object and binds the control's ProtectionLevel
 * and UserLevelType to it; a change of either re-runs the check against DataDynamic.UserLogonLevel
 * that enables or disables the button. The canvas lives in the button template, so its binding is
 * made at Loaded, and its DataContext is set by whichever of Loaded or BindObject runs last. A
 * double click on the button toggles the mute state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using MELDARIA.D2K.Data;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.ALControlLib.Entities;
using System.Windows.Data;

namespace MELDARIA.FaderCtrl
{
    public partial class SingleMuteCtrl : UserControl, ISetActiveExpression
    {
        #region Constructor
        public SingleMuteCtrl()
        {
            try
            {
                InitializeComponent();

                // FindResource throws if the key is missing, which reaches the catch below; a
                // resource of another type leaves the template null.
                ControlTemplate ct = this.FindResource("ControlTemplate_MuteButton") as ControlTemplate;
                m_btnMute.Template = ct;

                this.Loaded += new RoutedEventHandler(SingleMuteCtrl_Loaded);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        #endregion

        #region Properities
        /// <summary>
        /// Null until BindObject runs; the panels read it to decide the frame colour.
        /// </summary>
        public MuteObj ActiveObject { get; private set; }
        #endregion

        #region Dependency Property Selection

        private static readonly DependencyProperty ProtectionLevelProperty = DependencyProperty.Register("ProtectionLevel", typeof(ProtectionLevel), typeof(SingleMuteCtrl),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnProtectionLevelChanged)));

        /// <summary>
        /// Within this class it is set only by the BindObject binding; its change just re-runs the
        /// protection check.
        /// </summary>
        public static readonly DependencyProperty UserLevelTypeProperty = DependencyProperty.Register("UserLevelType", typeof(UserLevelType), typeof(SingleMuteCtrl),
    new FrameworkPropertyMetadata(new PropertyChangedCallback(OnUserLevelTypeChanged)));

        public ProtectionLevel ProtectionLevel
        {
            get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
            set { SetValue(ProtectionLevelProperty, value); }
        }
        #endregion

        #region Event

        /// <summary>
        /// The template parts only exist once the template is applied, so the mute indicator
        /// binding is made at Loaded rather than in the constructor. If BindObject has not run by
        /// then, the canvas binds to a null DataContext until BindObject supplies the object.
        /// </summary>
        void SingleMuteCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Canvas cmm = m_btnMute.Template.FindName("m_mute", m_btnMute) as Canvas;
                if (cmm != null)
                {
                    Binding binding = new Binding("IsMutingOn");
                    // With TwoWay and BooleanToVisibilityConverter, IsMutingOn true shows the
                    // canvas and false collapses it.
                    binding.Mode = BindingMode.TwoWay;
                    binding.Converter = new BooleanToVisibilityConverter();
                    cmm.DataContext = this.ActiveObject;
                    cmm.SetBinding(UIElement.VisibilityProperty, binding);
                }
            }
            catch (Exception ex)
            {
                // Only logged, so a failing canvas lookup does not stop the control from loading.
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void m_btnMute_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                SetMute();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Does nothing; in this class the mute state changes only on a double click.
        /// </summary>
        private void m_btnMute_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Callbacks from the property system log their errors instead of throwing.
        /// </summary>
        static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SingleMuteCtrl fader = d as SingleMuteCtrl;
                if (fader != null)
                {
                    fader.OnProtectionLevelChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        static void OnUserLevelTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SingleMuteCtrl ctrl = d as SingleMuteCtrl;
                if (ctrl != null)
                {
                    ctrl.OnUserLevelTypeChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// The object's protection level must be at or below the logged-on user's level for
        /// editing; above it the button is disabled.
        /// </summary>
        protected bool IsEnableEdit()
        {
            if (ProtectionLevel <= DataDynamic.UserLogonLevel)
                return true;
            return false;
        }

        public void BindObject(MuteObj objMute)
        {
            // Set first, because the bindings below use it as their source.
            ActiveObject = objMute;

            Binding bdPro = new Binding("ProtectionLevel");
            bdPro.Source = ActiveObject;
            bdPro.NotifyOnTargetUpdated = true;
            this.SetBinding(SingleMuteCtrl.ProtectionLevelProperty, bdPro);

            Binding bdUTL = new Binding("UserLevelType");
            bdUTL.Source = ActiveObject;
            bdUTL.NotifyOnTargetUpdated = true;
            this.SetBinding(SingleMuteCtrl.UserLevelTypeProperty, bdUTL);

            m_lblName.SetBinding(TextBlock.TextProperty, "Name");
            m_lblName.DataContext = ActiveObject;

            // Before the template is applied the canvas is not found here, and the Loaded handler
            // sets its context instead.
            Canvas cmm = m_btnMute.Template == null ? null : m_btnMute.Template.FindName("m_mute", m_btnMute) as Canvas;
            if (cmm != null)
                cmm.DataContext = ActiveObject;
        }

        void SetMute()
        {
            // Without a bound object a double click does nothing.
            if (ActiveObject != null)
            {
                ActiveObject.IsMutingOn = !ActiveObject.IsMutingOn;
            }
        }

        public void SetActiveExpression(bool bActive)
        {
            // Red marks the active strip; transparent hides the frame.
            var br = bActive ? Brushes.Red : Brushes.Transparent;
            m_rectFrame.Stroke = br;
        }

        protected void OnProtectionLevelChanged()
        {
            bool flag = IsEnableEdit();

            m_btnMute.IsEnabled = flag;
        }

        /// <summary>
        /// A user level change applies the same rule as a protection level change.
        /// </summary>
        protected virtual void OnUserLevelTypeChanged()
        {
            OnProtectionLevelChanged();
        }
        #endregion
    }
}
