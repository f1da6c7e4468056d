/*
 * Lists one EQSelPoint per point of a channel in m_panel and keeps exactly one of them in the
 * focused look, matching the ActivePoint dependency property. Attach rebuilds the selectors and
 * subscribes to each one's GotFocus. Focusing a selector sets ActivePoint, and a binding update of
 * ActivePoint raises TargetUpdated. Either path ends in OnActivePointChanged, which refreshes the
 * focus states. BindActiveEQObject lets an ActiveEQObject bind itself to this control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl {
    /// <summary>
    /// EQSelection.xaml 的交互逻辑
    /// </summary>
    public partial class EQSelection :
        UserControl,
        IActiveEQObject
    {
        /// <summary>
        /// Mirrors the selectors placed in m_panel, in the same order.
        /// </summary>
        private readonly List<EQSelPoint> m_aryEQPoint = new List<EQSelPoint>();
        private EQChnlObj m_eqChnlData;

        public EQSelection()
        {
            try
            {
                InitializeComponent();
                TargetUpdated += EQSelection_TargetUpdated;
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }

        #region IActiveEQObject Members

        public EQPointObj ActivePoint
        {
            get
            {
                return GetValue(ActiveEQObject.ActivePointProperty) as EQPointObj;
            }
            set
            {
                SetValue(ActiveEQObject.ActivePointProperty, value);
            }
        }

        public bool IsEnableEdit
        {
            set
            {
                // Applies only to the selectors that exist at the time; selectors created by a
                // later Attach start with editing enabled.
                m_aryEQPoint.ForEach(eqSelPoint => eqSelPoint.IsEnableEdit = value);
            }
        }
        #endregion

        private void EQSelection_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                EQSelPoint point = sender as EQSelPoint;
                if (point != null)
                {
                    ActivePoint = point.EQObject;
                    OnActivePointChanged();
                }
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
            }
        }

        private void EQSelection_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                // Compares the name as a plain string, so it must match the property's registered
                // name exactly.
                if (e.Property.Name == "ActivePoint")
                {
                    OnActivePointChanged();
                }
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
            }
        }

        public void Attach(EQChnlObj eqChnlData)
        {
            // The panel is cleared when replacing earlier data and also when called with null.
            if (m_eqChnlData != null)
            {
                m_panel.Children.Clear();
                m_eqChnlData = null;
            }
            if (eqChnlData != null)
            {
                m_eqChnlData = eqChnlData;
                m_aryEQPoint.Clear();

                foreach (EQPointObj obj in m_eqChnlData.EQPointList)
                {
                    EQSelPoint item = new EQSelPoint(obj);
                    m_panel.Children.Add(item);
                    item.GotFocus += EQSelection_GotFocus;

                    m_aryEQPoint.Add(item);
                }
            }
        }

        public void Detach()
        {
            if (m_eqChnlData != null)
            {
                m_panel.Children.Clear();
                m_eqChnlData = null;
            }
            m_aryEQPoint.Clear();
        }

        public void BindActiveEQObject(ActiveEQObject eqObject)
        {
            eqObject.Bind(this);
        }

        /// <summary>
        /// Compares each selector's object with ActivePoint using == and !=. For example, with
        /// points A, B and C and B active, A and C lose focus and B gains it.
        /// </summary>
        private void OnActivePointChanged()
        {
            foreach (var point in m_aryEQPoint.Where(point => point.EQObject != ActivePoint))
            {
                point.SetFocus(false);
            }

            {
                var bActiveSetted = false;
                foreach (var activePoint in m_aryEQPoint.Where(point => point.EQObject == ActivePoint))
                {
                    activePoint.SetFocus(true);
                    bActiveSetted = true;
                }

                // If ActivePoint is null or matches no selector, the first selector becomes active
                // and ActivePoint is set to its object. With no selectors, nothing changes.
                if (!bActiveSetted && m_aryEQPoint.Count > 0)
                {
                    EQSelPoint eqSelPoint = m_aryEQPoint[0];
                    ActivePoint = eqSelPoint.EQObject;
                    eqSelPoint.SetFocus(true);
                }
            }
        }
    }
}
