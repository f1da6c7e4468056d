/*
 * Shows a delay block. When the box's DataContext becomes a DelayObj, the handler calls
 * BindObject, which points the delay text and the on/off toggle in the box template at that
 * object. The toggle writes IsDelayOn back to the object, and its label comes from the object's
 * own DelayOnOffText rather than from a converter. OnProtectionLevelChanged re-applies
 * IsEnableEdit to the toggle, so its enabled state follows later protection changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.D2K.Converters;
using MELDARIA.DelayCtrl.Logic;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.FlowView
{
    public class DelayBox : BoxButton
    {
        #region ■Constructor(1)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DelayBox()
        {
            try
            {
                //Box部分のTemplate適用
                ApplyBoxTemplate("ControlTemplate_DelayBox");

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
        public void BindObject(DelayObj objDelay)
        {
            TextBlock txtDelay = this.m_BoxButton.Template.FindName("m_txtDelay", this.m_BoxButton) as TextBlock;
            if (txtDelay != null)
            {
                txtDelay.DataContext = objDelay;
                // This string overload builds a Binding on DelayText. TextBlock.Text binds one way
                // by default, so the text only follows the object.
                txtDelay.SetBinding(TextBlock.TextProperty, "DelayText");
            }

            ToggleButton btnIsDelayOn = this.m_BoxButton.Template.FindName("m_btnIsDelayOn", this.m_BoxButton) as ToggleButton;
            if (btnIsDelayOn != null)
            {
                btnIsDelayOn.DataContext = objDelay;

                Binding bindIsChecked = new Binding("IsDelayOn");
                bindIsChecked.Mode = BindingMode.TwoWay;
                btnIsDelayOn.SetBinding(ToggleButton.IsCheckedProperty, bindIsChecked);

                // There is no converter here: the object supplies the label for both states
                // through DelayOnOffText.
                Binding bindContent = new Binding("DelayOnOffText");
                btnIsDelayOn.SetBinding(ContentControl.ContentProperty, bindContent);
                // The enabled state is taken once here, and OnProtectionLevelChanged refreshes it
                // later.
                btnIsDelayOn.IsEnabled = IsEnableEdit();
            }
        }
        #endregion

        #endregion

        protected override void OnProtectionLevelChanged()
        {
            ToggleButton btnIsDelayOn = this.m_BoxButton.Template.FindName("m_btnIsDelayOn", this.m_BoxButton) as ToggleButton;
            if (btnIsDelayOn != null)
            {
                btnIsDelayOn.IsEnabled = IsEnableEdit();
            }

            base.OnProtectionLevelChanged();
        }

        #region ■Private Method(2)

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Delayオブジェクトのセット
            DelayObj objDelay = e.NewValue as DelayObj;
            //Delayオブジェクトチェック
            if (objDelay == null)
            {
                // Any non-Delay value, null included, is ignored, and the previous bindings stay.
                return;
            }

            //Delayブロックのバインド
            BindObject(objDelay);
        }
        #endregion

        #endregion
    }
}
