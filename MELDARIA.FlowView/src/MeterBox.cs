/*
 * Shows a level meter box that accepts either of two level types as its DataContext. The handler
 * tries LevelStatusObj first and LevelStatus second. Each BindObject overload points the
 * template's m_meterL meter control at the level object, with the same BindParameter arguments.
 * IsMeterBox is overridden to return true.
 */
using System;
using System.Windows;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.D2K.Data;
using MELDARIA.MeterPanel;
using MELDARIA.WPFHelper;

namespace MELDARIA.FlowView
{
    public class MeterBox : BoxButton
    {
        #region ■Constructor(1)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MeterBox()
        {
            try
            {
                ApplyBoxTemplate("ControlTemplate_MeterBox");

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

        #region ■Public Property(1)

        #region -IsMeterBox(1)

        /// <summary>
        /// メーターボックスか
        /// </summary>
        public override bool IsMeterBox
        {
            get
            {
                return true;
            }
        }
        #endregion

        #endregion

        #region ■Public Method(2)

        #region -BindObject(2)
        /// <summary>
        /// Meterブロックへのバインド
        /// </summary>
        /// <param name="objLevel"></param>
        public void BindObject(LevelStatus objLevel)
        {
            object objMeterCtrl = m_BoxButton.Template.FindName("m_meterL", m_BoxButton);
            MeterCtrl meterCtrl = objMeterCtrl as MeterCtrl;
            if (meterCtrl != null)
            {
                meterCtrl.DataContext = objLevel;

                // Here the meter's DataContext is set before BindParameter; the LevelStatusObj
                // overload does it the other way round.
                meterCtrl.BindParameter("Level", 96, 0);
            }
        }

        /// <summary>
        /// Meterブロックへのバインド
        /// </summary>
        /// <param name="objLevel"></param>
        public void BindObject(LevelStatusObj objLevel)
        {
            // Clearing the box's own DataContext raises DataContextChanged again with null, which
            // the handler ignores. Traced from the handler: DataContext is set to a
            // LevelStatusObj, the handler calls this overload, DataContext becomes null, and the
            // nested handler returns at once. The level object then lives only on the meter
            // control's DataContext.
            DataContext = null;

            object objMeterCtrl = m_BoxButton.Template.FindName("m_meterL", m_BoxButton);
            MeterCtrl meterCtrl = objMeterCtrl as MeterCtrl;
            if (meterCtrl != null)
            {
                meterCtrl.BindParameter("Level", 96, 0);

                meterCtrl.DataContext = objLevel;
            }
        }
        #endregion

        #endregion

        #region ■Private Method(1)

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LevelStatusObj objLevelStatus = e.NewValue as LevelStatusObj;
            // A value of both types goes to the LevelStatusObj overload because it is tested
            // first. Null matches neither type and changes nothing.
            if (objLevelStatus != null)
            {
                BindObject(objLevelStatus);
                return;
            }

            LevelStatus objLevel = e.NewValue as LevelStatus;
            if (objLevel != null)
            {
                BindObject(objLevel);
                return;
            }
        }
        #endregion

        #endregion
    }
}
