/*
 * Shows one DuckerPanel per AutomixObj in a row. Assigning AutomixCtrls rebuilds the panels
 * through BindObjects, and ChangeActivePanel updates each panel's highlight from its object's
 * IsActive flag.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.D2K.Data;

namespace MELDARIA.DynamicsCtrl
{
    public partial class DuckerAllView : UserControl
    {
        /// <summary>
        /// Defaults to null. A null new value is ignored by the callback, so the old panels stay on
        /// screen.
        /// </summary>
        private static readonly DependencyProperty AutomixCtrlsProperty =
            DependencyProperty.Register("AutomixCtrls", typeof(AutomixObj[]), typeof(DuckerAllView),
             new PropertyMetadata(null, OnBindObjectChanged));
        public DuckerAllView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        public AutomixObj[] AutomixCtrls
        {
            get { return GetValue(AutomixCtrlsProperty) as AutomixObj[]; }
            set { SetValue(AutomixCtrlsProperty, value); }
        }

        /// <summary>
        /// objects must not be null. Clearing first means a rebind replaces the panels instead of
        /// appending to them; each panel is top-aligned with a margin of 1 on the left and right.
        /// </summary>
        public void BindObjects(AutomixObj[] objects)
        {
            m_panel.Children.Clear();
            foreach(var item in objects)
            {
                DuckerPanel panel = new DuckerPanel();
                panel.BindObject(item);
                m_panel.Children.Add(panel);
                panel.Margin = new Thickness(1.0, 0.0, 1.0, 0.0);
                panel.VerticalAlignment = VerticalAlignment.Top;
            }
            ChangeActivePanel();
        }

        /// <summary>
        /// Refreshes the highlights after IsActive changes, and expects every child of m_panel to
        /// be a DuckerPanel.
        /// </summary>
        public void ChangeActivePanel()
        {
            foreach (DuckerPanel panel in m_panel.Children)
            {
                bool bActive = panel.ActiveObject.IsActive;
                panel.SetActiveExpression(bActive);
            }
        }

        #region プロパティ変更ハンドラ

        private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as DuckerAllView;
            var objs = e.NewValue as AutomixObj[];
            if ((obj == null) || (objs == null))
            {
                return;
            }
            obj.BindObjects(objs);
        }
        #endregion
    }
}
