/*
 * Displays and edits one fader object through a slider two-way bound to its FaderPos (range
 * 0–4095), a numeric box bound to FaderGain (range -700 to 100), an on toggle, a name label and
 * one level meter. BindObject sets ActiveObject and points each child's DataContext at the fader
 * object. It also creates the meter, whose DataContext is the object's LevelStatusObj, so no meter
 * exists until BindObject runs. Whenever the ProtectionLevel dependency property changes, it is
 * compared with DataDynamic.UserLogonLevel to enable or disable the three editing children.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using MELDARIA.WPFHelper;
using System.Windows.Media;
using System.Windows.Data;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.D2K.Data;
using MELDARIA.MeterPanel;
using System;


namespace MELDARIA.FaderCtrl
{
    /// <summary>
    /// SingleFaderCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class SingleFaderCtrl : UserControl, ISetActiveExpression
    {
        /// <summary>
        /// Registered without a default value, so it holds default(ProtectionLevel) until set, and
        /// WPF calls the callback only when the value actually changes.
        /// </summary>
        private static readonly DependencyProperty ProtectionLevelProperty = DependencyProperty.Register(
            "ProtectionLevel", typeof(ProtectionLevel), typeof(SingleFaderCtrl), new FrameworkPropertyMetadata(
                 new PropertyChangedCallback(OnProtectionLevelChanged)));


        /// <summary>
        /// SetupMeter assigns only one of these two fields, chosen by whether the bound fader is an
        /// output fader, and the other stays null.
        /// </summary>
        MeterCtrl m_meterPre = null;
        MeterCtrl m_meterPost = null;
        public SingleFaderCtrl()
        {
            try
            {
                InitializeComponent();
                // The binding has no Source, so it resolves against the slider's DataContext,
                // which BindObject assigns.
                Binding bindFaderLevel = new Binding("FaderPos");
                bindFaderLevel.Mode = BindingMode.TwoWay;
                this.m_Fader.SetBinding(D2KSlider.ValueProperty, bindFaderLevel);
                this.m_Fader.Maximum = 4095;
                this.m_Fader.Minimum = 0;

                // The range -700..100 with step 1 matches the tenths-of-dB scale used by the
                // dialog handler, so it covers -70.0 to +10.0 dB in 0.1 dB steps.
                m_nudFaderValue.BindParameter("FaderGain", "FaderValueString");
                this.m_nudFaderValue.SetValueMinMaxSmallChange(-700, 100, 1);
                m_nudFaderValue.SetToolTipText("FaderValue(dB)");

                this.m_Fader.MouseDoubleClick += Fader_MouseDoubleClick;
                this.m_nudFaderValue.MouseLeftButtonDown += m_nudFaderValue_MouseLeftButtonDown;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }


        void Fader_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // A double-click without Ctrl held is ignored.
                if ((Keyboard.Modifiers & ModifierKeys.Control) <= 0)
                {
                    return;
                }
                // The value is written to the slider, and the TwoWay binding pushes it back into
                // the object's FaderPos.
                this.m_Fader.Value = FaderObj.GetFaderPos(0);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        void m_nudFaderValue_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The dialog opens only for clicks whose original source is a TextBlock inside the
                // box, and other clicks pass through untouched.
                if (e.OriginalSource is TextBlock)
                {
                    FaderObj obj = this.ActiveObject;
                    if (obj != null && obj.IsEnabled)
                    {
                        // Gain is stored in tenths and shown in dB, so a FaderGain of -125 appears
                        // as -12.5.
                        SingleValueDlg dlg = new SingleValueDlg("Fader Setting", "Fader (dB)"
                            , obj.FaderGain / 10.0);
                        dlg.Owner = Window.GetWindow(this);
                        bool? bres = dlg.ShowDialog();
                        // ShowDialog returns false or null when the dialog is cancelled, so only
                        // an accepted dialog writes a value.
                        if (bres == true && bres.HasValue)
                        {
                            // The int cast truncates toward zero, so entering -12.57 gives -125.7,
                            // which becomes -125.
                            obj.FaderGain = (int)(dlg.Value * 10);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged and swallowed, whereas the constructor and the
                // double-click handler log and rethrow.
                LoggingHelper.ErrorLog(ex);
            }
        }

        public ProtectionLevel ProtectionLevel
        {
            get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
            set { SetValue(ProtectionLevelProperty, value); }
        }

        public FaderObj ActiveObject { get; private set; }

        private static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SingleFaderCtrl fader = d as SingleFaderCtrl;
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


        protected bool IsEnableEdit()
        {
            // Editing is allowed when the required level is at or below the logged-on user's
            // level.
            if (this.ProtectionLevel <= DataDynamic.UserLogonLevel)
                return true;
            return false;
        }

        /// <summary>
        /// ActiveObject must already be set, because the new meter's DataContext comes from its
        /// LevelStatusObj.
        /// </summary>
        void SubBindObject(bool bPost)
        {
            SetupMeter(bPost);
            MeterCtrl meter = bPost ? m_meterPost : m_meterPre;
            meter.BindParameter("Level", 96, 0);
            meter.DataContext = this.ActiveObject.LevelStatusObj;
        }
        public void BindObject(FaderObj objFader)
        {
            ActiveObject = objFader;
            this.m_Fader.DataContext = objFader;
            this.m_nudFaderValue.DataContext = objFader;
            this.m_tbtnFaderOn.DataContext = objFader;
            this.m_lblName.SetBinding(TextBlock.TextProperty, "Name");
            this.m_lblName.DataContext = this.ActiveObject;


            bool bPost = false;
            // Output faders (FaderOut) get their meter in the right-hand column as the post meter;
            // all other types get a pre meter on the left.
            if (objFader.ControlType ==
                ALControlLib.Entities.ControlEntityBase.ControlType.FaderOut)
            {
                bPost = true;
            }
            SubBindObject(bPost);
        }

        void SetupMeter(bool bPost)
        {
            // Every call adds a new 6x90 meter to row 1 of m_gridFader, in column 0 for a pre
            // meter or column 2 for a post meter.
            MeterCtrl meter = new MeterCtrl();
            meter.Width = 6;
            meter.Height = 90;
            Border bd = meter.FindName("m_bdMeter") as Border;
            if (bd != null)
            {
                bd.BorderBrush = Brushes.WhiteSmoke;
                bd.CornerRadius = new System.Windows.CornerRadius(2);
            }
            meter.Margin = new Thickness(3, 0, 3, 0);
            if (bPost == false)
                Grid.SetColumn(meter, 0);
            else
                Grid.SetColumn(meter, 2);
            Grid.SetRow(meter, 1);

            this.m_gridFader.Children.Add(meter);
            if (bPost == false)
            {
                m_meterPre = meter;
            }
            else
            {
                m_meterPost = meter;
            }
        }

        #region ISetActiveExpression 成员

        /// <summary>
        /// An active control shows a red frame, and an inactive one clears it with a transparent
        /// stroke.
        /// </summary>
        public void SetActiveExpression(bool bActive)
        {
            Brush brush = bActive ? Brushes.Red : Brushes.Transparent;
            this.m_rectFrame.Stroke = brush;


        }

        #endregion
        /// <summary>
        /// The current ProtectionLevel is applied to the slider, numeric box and toggle together,
        /// while the name label and the meter are left unchanged.
        /// </summary>
        protected void OnProtectionLevelChanged()
        {
            bool bEnable = this.IsEnableEdit();
            this.m_Fader.IsEnabled = bEnable;
            this.m_nudFaderValue.IsEnabled = bEnable;
            this.m_tbtnFaderOn.IsEnabled = bEnable;
        }
    }

}
