/*
 * Specialises the box for a CompLevelerObj. When the DataContext becomes such an object, it binds
 * the template's on/off toggle to IsBoxOn and places a newly created graph, attached to the
 * object, in the template's border. The toggle is enabled by the edit-permission rule when it is
 * bound and again on each protection or user level change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.D2K.Command;
using MELDARIA.D2K.Data;
using MELDARIA.D2K.Converters;
using MELDARIA.WPFHelper;
using MELDARIA.DynamicsCtrl;
using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.FlowView
{
    public class CompLevelerBox : BoxButton
    {
        public CompLevelerBox()
        {
            try
            {
                // Applying the template before any DataContext arrives lets BindObject find the
                // named parts.
                this.ApplyBoxTemplate("ControlTemplate_CompLevelerBox");
                this.DataContextChanged += new DependencyPropertyChangedEventHandler(Box_DataContextChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Each call creates a new 100 by 100 graph and replaces the border's child, so rebinding
        /// doesn't stack graphs.
        /// </summary>
        public void BindObject(CompLevelerObj objCompLeveler)
        {
            ToggleButton tgbOn =
                m_BoxButton.Template.FindName("m_btnIsBoxOn", m_BoxButton) as ToggleButton;
            if ((object)tgbOn != null)
            {
                tgbOn.DataContext = objCompLeveler;
                var bindingIsOnOff = new Binding("IsBoxOn");
                bindingIsOnOff.Mode = BindingMode.TwoWay;
                tgbOn.SetBinding(ToggleButton.IsCheckedProperty, bindingIsOnOff);

                // The label comes from the same IsBoxOn value through a converter, so it follows
                // the checked state.
                var bindingIsOnString = new Binding("IsBoxOn");
                bindingIsOnString.Converter = new BooleanToOnOffStringConverter();
                tgbOn.SetBinding(ContentControl.ContentProperty, bindingIsOnString);
                tgbOn.IsEnabled = IsEnableEdit();
            }

            Border border = m_BoxButton.Template.FindName("m_bdComp", m_BoxButton) as Border;
            if ((object)border != null)
            {
                var grapher = new CompLevelerGraph();
                grapher.Width = 100;
                grapher.Height = 100;
                border.Child = grapher;

                grapher.Attach(objCompLeveler);
            }
        }

        /// <summary>
        /// Refreshes the toggle's enabled state, then lets the base update the lock mark.
        /// </summary>
        protected override void OnProtectionLevelChanged()
        {
            ToggleButton tgbOn =
                m_BoxButton.Template.FindName("m_btnIsBoxOn", m_BoxButton) as ToggleButton;
            if ((object)tgbOn != null)
            {
                tgbOn.IsEnabled = IsEnableEdit();
            }

            base.OnProtectionLevelChanged();
        }

        /// <summary>
        /// The base handler runs first. Contexts of other types are ignored here.
        /// </summary>
        private void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var data = e.NewValue as CompLevelerObj;
            if (data == null)
            {
                return;
            }
            this.BindObject(data);
        }
    }
}
