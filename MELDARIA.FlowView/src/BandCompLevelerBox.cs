/*
 * Shows a two-band comp/leveler block whose box holds separate on/off toggles for a low-frequency
 * part and a high-frequency part. When the box's DataContext becomes a BandCompLevelerObj, the
 * handler passes it to the private BindObject. That overload binds the LF and then the HF
 * CompLevelerObj through the public overload, which picks a toggle by the part's TypeBandCompText.
 * Each toggle writes IsBoxOn back to its own part and shows it as on/off text.
 * OnProtectionLevelChanged re-applies IsEnableEdit to both toggles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.D2K.Converters;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.FlowView
{
    /// <summary>
    /// Comp Levelerブロック
    /// </summary>
    public sealed class BandCompLevelerBox : BoxButton
    {
        #region ■Constructor(1)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BandCompLevelerBox()
        {
            try
            {
                this.ApplyBoxTemplate("ControlTemplate_BandCompLevelerBox");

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

        public void BindObject(CompLevelerObj objCompLeveler)
        {
            // Only the exact, case-sensitive text "LFComp" selects the LF toggle; any other value,
            // null included, binds the HF toggle. With the literal on the left, a null text
            // compares false instead of throwing. If both parts reported "LFComp", the second call
            // would overwrite the LF toggle's DataContext and leave the HF toggle unbound.
            if ("LFComp" == objCompLeveler.TypeBandCompText)
            {
                ToggleButton btnIsLFBoxOn = this.m_BoxButton.Template.FindName("m_btnIsLFBoxOn", this.m_BoxButton) as ToggleButton;
                if (btnIsLFBoxOn != null)
                {
                    // The toggle's DataContext is the part object itself, so its bindings read
                    // that part's IsBoxOn and not a property of the whole band object.
                    btnIsLFBoxOn.DataContext = objCompLeveler;

                    Binding bindIsChecked = new Binding("IsBoxOn");
                    bindIsChecked.Mode = BindingMode.TwoWay;
                    btnIsLFBoxOn.SetBinding(ToggleButton.IsCheckedProperty, bindIsChecked);

                    Binding bindContent = new Binding("IsBoxOn");
                    bindContent.Converter = new BooleanToOnOffStringConverter();
                    btnIsLFBoxOn.SetBinding(ContentControl.ContentProperty, bindContent);
                    // The enabled state is taken once here, and OnProtectionLevelChanged refreshes
                    // it later.
                    btnIsLFBoxOn.IsEnabled = IsEnableEdit();
                }
            }
            else
            {
                ToggleButton btnIsHFBoxOn = this.m_BoxButton.Template.FindName("m_btnIsHFBoxOn", this.m_BoxButton) as ToggleButton;
                if (btnIsHFBoxOn != null)
                {
                    btnIsHFBoxOn.DataContext = objCompLeveler;

                    Binding bindIsChecked = new Binding("IsBoxOn");
                    bindIsChecked.Mode = BindingMode.TwoWay;
                    btnIsHFBoxOn.SetBinding(ToggleButton.IsCheckedProperty, bindIsChecked);

                    Binding bindContent = new Binding("IsBoxOn");
                    bindContent.Converter = new BooleanToOnOffStringConverter();
                    btnIsHFBoxOn.SetBinding(ContentControl.ContentProperty, bindContent);
                    btnIsHFBoxOn.IsEnabled = IsEnableEdit();
                }
            }
        }

        /// <summary>
        /// Parts are bound LF first, then HF. The band object and both of its parts must be
        /// non-null, because each one is dereferenced without a check.
        /// </summary>
        private void BindObject(BandCompLevelerObj objBandCompLeveler)
        {
            CompLevelerObj objCompLevelerLF = objBandCompLeveler.LF;
            CompLevelerObj objCompLevelerHF = objBandCompLeveler.HF;

            BindObject(objCompLevelerLF);
            BindObject(objCompLevelerHF);
        }
        #endregion 

        #endregion

        protected override void OnProtectionLevelChanged()
        {
            ToggleButton btnIsLFBoxOn = this.m_BoxButton.Template.FindName("m_btnIsLFBoxOn", this.m_BoxButton) as ToggleButton;
            if (btnIsLFBoxOn != null)
            {
                btnIsLFBoxOn.IsEnabled = IsEnableEdit();
            }

            // Both toggles are refreshed whether or not a part was bound to them, since each is
            // found only by its template name.
            ToggleButton btnIsHFBoxOn = this.m_BoxButton.Template.FindName("m_btnIsHFBoxOn", this.m_BoxButton) as ToggleButton;
            if (btnIsHFBoxOn != null)
            {
                btnIsHFBoxOn.IsEnabled = IsEnableEdit();
            }

            base.OnProtectionLevelChanged();
        }

        #region ■Private Method(1)

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Band Comp/Levelerオブジェクトのセット
            BandCompLevelerObj objBandCompLeveler = e.NewValue as BandCompLevelerObj;
            //Band Comp/Levelerオブジェクトチェック
            if (objBandCompLeveler == null)
            {
                // Any other DataContext, null included, is ignored, and the toggles keep their
                // previous bindings.
                return;
            }

            //Band Comp/Levelerブロックのバインド
            this.BindObject(objBandCompLeveler);
        }
        #endregion

        #endregion
    }
}
