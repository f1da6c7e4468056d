/*
 * Trim strip for one TrimObj: a slider, a numeric box, a polarity toggle and a name label. The
 * constructor takes the slider range from the application entity's TrimGainMin and TrimGainMax and
 * gives the numeric box the same range. BindObject then points all parts at the object and binds
 * ProtectionLevel and UserLevelType, so that a change of either enables or disables them against
 * DataDynamic.UserLogonLevel. Ctrl plus double click on the slider sets it to 0, and a click on
 * the box text opens a dialog that edits TrimGain in dB.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using MELDARIA.D2K.Data;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;
using System.Windows.Controls.Primitives;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.D2KCtrl;
using System.Windows.Input;
using System.Windows.Data;

namespace MELDARIA.FaderCtrl
{
    public partial class SingleTrimCtrl : UserControl, ISetActiveExpression
    {
        #region Constructor
        public SingleTrimCtrl()
        {
            try
            {
                InitializeComponent();

                // The range is read once, when the strip is created.
                m_Fader.Maximum = ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetApplicationEntity().TrimGainMax;
                m_Fader.Minimum = ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetApplicationEntity().TrimGainMin;

                m_Fader.LargeChange = 1;

                m_nudFaderValue.BindParameter("TrimGain", "TrimGainString");
                // The box uses the slider's range with a step of 1.
                m_nudFaderValue.SetValueMinMaxSmallChange(m_Fader.Minimum, m_Fader.Maximum, 1);
                m_nudFaderValue.SetToolTipText("Gain(dB)");

                m_Fader.MouseDoubleClick += new MouseButtonEventHandler(Fader_MouseDoubleClick);
                m_nudFaderValue.MouseLeftButtonDown += new MouseButtonEventHandler(m_nudFaderValue_MouseLeftButtonDown);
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
        /// Null until BindObject gets an object, and set back to null when it gets null.
        /// </summary>
        public TrimObj ActiveObject { get; private set; }
        #endregion

        #region Dependency Property Selection

        private static readonly DependencyProperty ProtectionLevelProperty = DependencyProperty.Register("ProtectionLevel", typeof(ProtectionLevel), typeof(SingleTrimCtrl),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnProtectionLevelChanged)));

        public static readonly DependencyProperty UserLevelTypeProperty = DependencyProperty.Register("UserLevelType", typeof(UserLevelType), typeof(SingleTrimCtrl),
    new FrameworkPropertyMetadata(new PropertyChangedCallback(OnUserLevelTypeChanged)));

        public ProtectionLevel ProtectionLevel
        {
            get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
            set { SetValue(ProtectionLevelProperty, value); }
        }
        #endregion

        #region Event

        void Fader_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Without Ctrl held the double click is ignored.
                if ((Keyboard.Modifiers & ModifierKeys.Control) <= 0)
                    return;

                m_Fader.Value = 0;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        void m_nudFaderValue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a click that lands on a TextBlock inside the box opens the dialog; clicks
                // elsewhere in it are left alone.
                if (e.OriginalSource is TextBlock)
                {
                    var atrimGainObj = ActiveObject;
                    if (atrimGainObj != null)
                    {
                        // TrimGain is divided by 10 for display in dB; for example a TrimGain of
                        // 35 shows as 3.5.
                        SingleValueDlg dlg = new SingleValueDlg("Gain Setting",
                            "Gain (dB)", atrimGainObj.TrimGain / 10.0);
                        dlg.Owner = Window.GetWindow(this);
                        // On OK the value is scaled back by 10 and truncated toward zero, so 1.27
                        // gives 12.7 and then 12.
                        if (dlg.ShowDialog() == true)
                        {
                            //dlg.Value is improved to VT_INT from vt_r8, there may be diffrence between them
                            atrimGainObj.TrimGain = (int)(dlg.Value * 10);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Forwards to the instance handler; errors are logged, not thrown.
        /// </summary>
        static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SingleTrimCtrl ctrl = d as SingleTrimCtrl;
                if (ctrl != null)
                {
                    ctrl.OnProtectionLevelChanged();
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
                SingleTrimCtrl ctrl = d as SingleTrimCtrl;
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
        /// Editing is allowed while the object's protection level is at or below the logged-on
        /// user's level.
        /// </summary>
        protected bool IsEnableEdit()
        {
            if (ProtectionLevel <= DataDynamic.UserLogonLevel)
                return true;
            return false;
        }

        public void BindObject(TrimObj objTrim)
        {
            // A null object clears every DataContext and ActiveObject and returns before any
            // binding is made.
            if (objTrim == null)
            {
                m_Fader.DataContext = null;
                m_nudFaderValue.DataContext = null;
                m_tbtnPolarity.DataContext = null;
                m_lblName.DataContext = null;
                ActiveObject = null;
                return;
            }

            ActiveObject = objTrim;

            // Changes delivered by this binding run OnProtectionLevelChanged through the property
            // callback.
            Binding bdPro = new Binding("ProtectionLevel");
            bdPro.Source = ActiveObject;
            bdPro.NotifyOnTargetUpdated = true;
            this.SetBinding(SingleTrimCtrl.ProtectionLevelProperty, bdPro);

            Binding bdUTL = new Binding("UserLevelType");
            bdUTL.Source = ActiveObject;
            bdUTL.NotifyOnTargetUpdated = true;
            this.SetBinding(SingleTrimCtrl.UserLevelTypeProperty, bdUTL);

            m_Fader.DataContext = ActiveObject;
            m_nudFaderValue.DataContext = ActiveObject;
            m_tbtnPolarity.DataContext = ActiveObject;
            // The label is bound by path, so it reads Name from the DataContext set on the next
            // line.
            m_lblName.SetBinding(TextBlock.TextProperty, "Name");
            m_lblName.DataContext = ActiveObject;
        }

        /// <summary>
        /// Red frames the strip when its object is active; otherwise the frame is transparent.
        /// </summary>
        public void SetActiveExpression(bool bActive)
        {
            var br = bActive ? Brushes.Red : Brushes.Transparent;
            m_rectFrame.Stroke = br;
        }

        protected void OnProtectionLevelChanged()
        {
            // Slider, box and polarity toggle are enabled or disabled together.
            m_Fader.IsEnabled = IsEnableEdit();
            m_nudFaderValue.IsEnabled = IsEnableEdit();
            m_tbtnPolarity.IsEnabled = IsEnableEdit();
        }

        protected virtual void OnUserLevelTypeChanged()
        {
            OnProtectionLevelChanged();
        }
        #endregion


        static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SingleTrimCtrl ctrl = d as SingleTrimCtrl;
            TrimObj controlObj = e.NewValue as TrimObj;
            if (ctrl == null)
                return;

            ctrl.BindObject(controlObj);
        }
    }
}
