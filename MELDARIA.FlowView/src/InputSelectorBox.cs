/*
 * Shows a fixed-size input selector block that only displays data. When the box's DataContext
 * becomes an InputSelectorObj, BindObject binds one text to the selected channel and another to
 * the input gain, which InputGainToStringConverter turns into text. The box holds no toggle or
 * numeric control, and it overrides IsEnableCopyPasteBox to return false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControl.Infrastructure.Converters;
using MELDARIA.D2K.Converters;
using MELDARIA.D2KCtrl;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.FlowView
{
    /// <summary>
    /// InputSelectorブロック
    /// </summary>
    public sealed class InputSelectorBox : BoxButton
    {
        #region ■Constructor(1)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InputSelectorBox()
        {
            try
            {
                //Box部分のTemplate適用
                this.ApplyBoxTemplate("ControlTemplate_InputSelectorBox");

                // The fixed size is set after the template is applied, in WPF device-independent
                // units.
                this.m_BoxButton.Width = 80;
                this.m_BoxButton.Height = 55;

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
        public void BindObject(InputSelectorObj objInputSelector)
        {
            TextBlock txtInputSelector = this.m_BoxButton.Template.FindName("m_txtInputSelector", this.m_BoxButton) as TextBlock;
            if (txtInputSelector != null)
            {
                txtInputSelector.DataContext = objInputSelector;
                // This string overload binds Text one way to SelectedChannel on the object.
                txtInputSelector.SetBinding(TextBlock.TextProperty, "SelectedChannel");
            }

            TextBlock txtInputGain = this.m_BoxButton.Template.FindName("m_txtInputGain", this.m_BoxButton) as TextBlock;
            if (txtInputGain != null)
            {
                Binding bindInputGain = new Binding("InputGain");
                // OneWay is stated explicitly, and the converter turns the InputGain value into
                // display text.
                bindInputGain.Mode = BindingMode.OneWay;
                bindInputGain.Converter = new InputGainToStringConverter();
                txtInputGain.DataContext = objInputSelector;
                txtInputGain.SetBinding(TextBlock.TextProperty, bindInputGain);
            }
        }
        #endregion

        #endregion

        protected override bool IsEnableCopyPasteBox()
        {
            // Copy and paste are turned off for this block, whatever the base class would allow.
            return false;
        }

        #region ■Private Method(1)

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //InputSelector(Sub)オブジェクトのセット
            InputSelectorObj objInputSelector = e.NewValue as InputSelectorObj;
            //InputSelector(Sub)オブジェクトチェック
            if (objInputSelector == null)
            {
                // Any non-InputSelector value, null included, is ignored, and the earlier bindings
                // stay.
                return;
            }

            //InputSelectorブロックのバインド
            this.BindObject(objInputSelector);
        }
        #endregion

        #endregion
    }
}
