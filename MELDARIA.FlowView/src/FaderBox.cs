/*
 * Shows a fader block with a numeric gain control and an on/off toggle. When the box's DataContext
 * becomes a FaderObj, BindObject makes it the display DataContext. It then ties the numeric
 * control to the fader gain, with a range read from the application entity, and binds the toggle
 * to IsFaderOn in both directions. OnProtectionLevelChanged refreshes the enabled state of both
 * controls from IsEnableEdit, which BindObject reads only once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.D2KCtrl;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.D2K.Converters;

namespace MELDARIA.FlowView
{
    public class FaderBox : BoxButton
    {
        #region ■Constructor(1)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FaderBox()
        {
            try
            {
                //Box部分のTemplate適用
                ApplyBoxTemplate("ControlTemplate_FaderBox");

                this.DataContextChanged +=
                    new DependencyPropertyChangedEventHandler(Box_DataContextChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region ■Public Method(1)

        #region -BindObject(1)
        public void BindObject(FaderObj objFader)
        {
            // m_BoxButton's DataContext is set too, so template elements without a DataContext of
            // their own inherit the same FaderObj.
            m_BoxButton.DataContext = objFader;

            NumericUpDownCtrl nudFader = this.m_BoxButton.Template.FindName("m_nudFader", this.m_BoxButton) as NumericUpDownCtrl;
            if (nudFader != null)
            {
                // The application entity is fetched only when the numeric control exists, and it
                // supplies the gain limits.
                ApplicationEntity appEntity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

                nudFader.DataContext = objFader;
                nudFader.BindParameter("FaderGain", "FaderValueString");
                // The range runs from one below FaderGainMin up to FaderGainMax in steps of 1.0.
                // For example, FaderGainMin -80 and FaderGainMax 10 give a range of -81 to 10.
                nudFader.SetValueMinMaxSmallChange(appEntity.FaderGainMin - 1, appEntity.FaderGainMax, 1.0);
                nudFader.SetToolTipText("FaderValue(dB)");
                // The enabled state is taken once here, and OnProtectionLevelChanged refreshes it
                // later.
                nudFader.IsEnabled = IsEnableEdit();
            }

            ToggleButton btnIsFaderOn = this.m_BoxButton.Template.FindName("m_btnIsFaderOn", this.m_BoxButton) as ToggleButton;
            if (btnIsFaderOn != null)
            {
                btnIsFaderOn.DataContext = objFader;
                Binding bindIsChecked = new Binding("IsFaderOn");
                bindIsChecked.Mode = BindingMode.TwoWay;
                btnIsFaderOn.SetBinding(ToggleButton.IsCheckedProperty, bindIsChecked);

                // The label follows IsFaderOn one way, and the converter shows it as on/off text.
                Binding bindContent = new Binding("IsFaderOn");
                bindContent.Converter = new BooleanToOnOffStringConverter();
                btnIsFaderOn.SetBinding(ContentControl.ContentProperty, bindContent);
                btnIsFaderOn.IsEnabled = IsEnableEdit();
            }
        }
        #endregion

        #endregion

        protected override void OnProtectionLevelChanged()
        {
            NumericUpDownCtrl nudFader = this.m_BoxButton.Template.FindName("m_nudFader", this.m_BoxButton) as NumericUpDownCtrl;
            if (nudFader != null)
            {
                nudFader.IsEnabled = IsEnableEdit();
            }

            ToggleButton btnIsFaderOn = this.m_BoxButton.Template.FindName("m_btnIsFaderOn", this.m_BoxButton) as ToggleButton;
            if (btnIsFaderOn != null)
            {
                btnIsFaderOn.IsEnabled = IsEnableEdit();
            }

            base.OnProtectionLevelChanged();
        }

        #region ■Private Method(2)

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Faderオブジェクトのセット
            FaderObj objFader = e.NewValue as FaderObj;
            //Faderオブジェクトチェック
            if (objFader == null)
            {
                // Any non-Fader value, null included, is ignored, and the earlier bindings stay.
                return;
            }

            //Faderブロックのバインド
            BindObject(objFader);
        }
        #endregion

        #endregion
    }
}
