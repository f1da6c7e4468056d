/*
 * Specialises the box for an EQChnlObj. When the DataContext changes to one, it puts a new
 * FilterBox attached to the channel object into the template's filter border and binds the
 * template's text block to the object's EQPointNum.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using MELDARIA.D2K.Command;
using MELDARIA.D2K.Data;
using MELDARIA.D2K.Converters;
using MELDARIA.WPFHelper;


using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.FlowView
{
    public class EQBox : BoxButton
    {
        public EQBox()
        {
            try
            {
                this.ApplyBoxTemplate("ControlTemplate_EQBox");
                this.DataContextChanged += new DependencyPropertyChangedEventHandler(Box_DataContextChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Each call replaces the border's child with a new FilterBox rather than reusing the
        /// previous one.
        /// </summary>
        public void BindObject(EQChnlObj eqChnlData)
        {
            var border = m_BoxButton.Template.FindName("m_bdFilter", m_BoxButton) as Border;
            if ((object)border != null)
            {
                var filterBox = new FilterBox();
                border.Child = filterBox;

                filterBox.Attach(eqChnlData);
            }

            TextBlock txtEQ = m_BoxButton.Template.FindName("m_txtEQ", m_BoxButton) as TextBlock;
            if ((object)txtEQ != null)
            {
                txtEQ.DataContext = eqChnlData;
                // The text block's DataContext is set just before this, so the path resolves
                // against the channel object.
                txtEQ.SetBinding(TextBlock.TextProperty, "EQPointNum");
            }
        }

        /// <summary>
        /// Contexts other than EQChnlObj are ignored; the base handler has already run.
        /// </summary>
        private void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var data = e.NewValue as EQChnlObj;
            if (data == null)
            {
                return;
            }
            this.BindObject(data);
        }
    }
}
