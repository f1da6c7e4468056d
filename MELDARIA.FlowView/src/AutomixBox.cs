/*
 * Shows an automix block in the flow view. When the box's DataContext becomes an AutomixObj, the
 * handler calls BindObject. BindObject asks the object to report its online status, makes it the
 * display DataContext and queues SubBindObject on the dispatcher. SubBindObject ties the gate
 * toggle to IsGateOn in both directions and colours the gate-close ellipse from the active
 * object's gate status. OnProtectionLevelChanged re-reads IsEnableEdit, so the toggle's enabled
 * state follows protection changes made after binding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Shapes;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.D2K.Converters;
using MELDARIA.D2K.Data;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.FlowView
{
    public class AutomixBox : BoxButton
    {
        #region ■Constructor(1)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AutomixBox()
        {
            try
            {
                //Box部分のTemplate適用
                ApplyBoxTemplate("ControlTemplate_AutomixBox");

                // The handler is added after the template is applied, and it fires on every later
                // DataContext change as well, rebinding each time.
                this.DataContextChanged +=
                    new DependencyPropertyChangedEventHandler(Box_DataContextChanged);
            }
            catch (Exception ex)
            {
                // A failure is logged and rethrown, so a box whose template cannot be applied is
                // never handed back to the caller.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region ■Public Method(2)

        #region -BindObject(1)
        public void BindObject(AutomixObj objAutomix)
        {
            try
            {
                objAutomix.NotifyOnlineStatus();

                //表示用DataContext
                m_BoxButton.DataContext = objAutomix;

                // SubBindObject does not run inline here; it is queued on the current thread's
                // dispatcher at Normal priority, so its template bindings are made after
                // BindObject and the DataContextChanged handler have returned.
                Dispatcher.CurrentDispatcher.BeginInvoke(
                    new System.Action(SubBindObject), DispatcherPriority.Normal, null);
                
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public void SubBindObject()
        {
            //Gateブロックに対してバインド
            ToggleButton btnIsGateOn = this.m_BoxButton.Template.FindName("m_btnIsGateOn", this.m_BoxButton) as ToggleButton;
            if (btnIsGateOn != null)
            {
                // The toggle takes the box's own DataContext rather than m_BoxButton's; when
                // reached through DataContextChanged, that is the AutomixObj that raised the
                // change.
                btnIsGateOn.DataContext = this.DataContext;

                // TwoWay, so clicking the toggle writes IsGateOn back to the object; the content
                // binding below reads the same property one way and shows it as on/off text.
                Binding bindIsChecked = new Binding("IsGateOn");
                bindIsChecked.Mode = BindingMode.TwoWay;
                btnIsGateOn.SetBinding(ToggleButton.IsCheckedProperty, bindIsChecked);

                Binding bindContent = new Binding("IsGateOn");
                bindContent.Converter = new BooleanToOnOffStringConverter();
                btnIsGateOn.SetBinding(ContentControl.ContentProperty, bindContent);
                // The enabled state is taken once here, and OnProtectionLevelChanged refreshes it
                // later.
                btnIsGateOn.IsEnabled = IsEnableEdit();
            }

            //ゲートクローズ表示Ellipseに対してバインド
            Ellipse ellGateClose = this.m_BoxButton.Template.FindName("m_ellGateClose", this.m_BoxButton) as Ellipse;
            if (ellGateClose != null)
            {
                Binding bind = new Binding("GateClose");

                // The gate state comes from ActiveObject cast to AutomixObj, not from DataContext.
                // When ActiveObject or its GateStatus is null, the binding built above is never
                // applied and the ellipse stays unbound.
                GateStatusObj objGateClose = ActiveObject == null ? null : ((AutomixObj)ActiveObject).GateStatus;
                if (objGateClose != null)
                {

                    bind.Source = objGateClose;
                    bind.Converter = new GateOnOffColorBrushConverter();
                    ellGateClose.SetBinding(Ellipse.FillProperty, bind);
                }
            }
        }
        
        #endregion

        #endregion

        protected override void OnProtectionLevelChanged()
        {
            ToggleButton btnIsGateOn = this.m_BoxButton.Template.FindName("m_btnIsGateOn", this.m_BoxButton) as ToggleButton;
            if (btnIsGateOn != null)
            {
                btnIsGateOn.IsEnabled = IsEnableEdit();
            }

            // The gate toggle is updated before the base handling runs.
            base.OnProtectionLevelChanged();
        }

        #region ■Private Method(1)

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Automixオブジェクトのセット
            AutomixObj objAutomix = e.NewValue as AutomixObj;
            //Automixオブジェクトチェック
            if (objAutomix == null)
            {
                // A null or non-Automix value is ignored, and the earlier bindings stay in place.
                return;
            }

            //Automixブロックのバインド
            BindObject(objAutomix);
        }
        #endregion

        #endregion
    }
}
