/*
 * Specialises the box for a TrimObj: the template's numeric up-down control edits the trim gain
 * and its toggle edits polarity inversion. The gain range comes from the application entity
 * supplied by the main control processor. Both controls are enabled only while editing is
 * permitted, and this is checked again whenever protection or user level changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MELDARIA.D2K.Command;
using MELDARIA.D2K.Data;
using MELDARIA.D2K.Converters;
using MELDARIA.WPFHelper;

using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.FaderCtrl.Logic;

namespace MELDARIA.FlowView
{
    public class TrimBox : BoxButton
    {
        public TrimBox()
        {
            try
            {
                this.ApplyBoxTemplate("ControlTemplate_TrimBox");
                this.DataContextChanged += new DependencyPropertyChangedEventHandler(Box_DataContextChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public void BindObject(TrimObj objTrim)
        {
            MELDARIA.D2KCtrl.NumericUpDownCtrl nudTrim =
                m_BoxButton.Template.FindName("m_nudTrim", m_BoxButton) as MELDARIA.D2KCtrl.NumericUpDownCtrl;
            if ((object)nudTrim != null)
            {
                // The min and max come from the application entity each time an object is bound,
                // with a step of 1.
                ApplicationEntity entity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

                nudTrim.BindParameter("TrimGain", "TrimGainString");
                nudTrim.SetValueMinMaxSmallChange(entity.TrimGainMin, entity.TrimGainMax, 1);
                nudTrim.SetToolTipText("Gain(dB)");
                nudTrim.IsEnabled = IsEnableEdit();
            }

            ToggleButton tgbPolarity =
                m_BoxButton.Template.FindName("m_btnPolarity", m_BoxButton) as ToggleButton;
            if ((object)tgbPolarity != null)
            {
                // The toggle's DataContext is set to objTrim so both bindings resolve against it.
                // IsChecked writes back to IsPolarityInverse, and the content shows
                // IsPolarityString.
                tgbPolarity.DataContext = objTrim;
                Binding binding = new Binding("IsPolarityInverse");
                binding.Mode = BindingMode.TwoWay;
                tgbPolarity.SetBinding(ToggleButton.IsCheckedProperty, binding);
                tgbPolarity.SetBinding(ToggleButton.ContentProperty, "IsPolarityString");

                tgbPolarity.IsEnabled = IsEnableEdit();
            }
        }

        /// <summary>
        /// Enables or disables both controls, then lets the base update the lock mark.
        /// </summary>
        protected override void OnProtectionLevelChanged()
        {
            MELDARIA.D2KCtrl.NumericUpDownCtrl nudTrim =
                m_BoxButton.Template.FindName("m_nudTrim", m_BoxButton) as MELDARIA.D2KCtrl.NumericUpDownCtrl;
            if ((object)nudTrim != null)
            {
                nudTrim.IsEnabled = IsEnableEdit();
            }

            ToggleButton tgbPolarity =
                m_BoxButton.Template.FindName("m_btnPolarity", m_BoxButton) as ToggleButton;
            if ((object)tgbPolarity != null)
            {
                tgbPolarity.IsEnabled = IsEnableEdit();
            }

            base.OnProtectionLevelChanged();
        }

        /// <summary>
        /// Contexts other than TrimObj are ignored; the base handler has already run.
        /// </summary>
        private void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var data = e.NewValue as TrimObj;
            if (data == null)
            {
                return;
            }
            this.BindObject(data);
        }
    }
}
