/*
 * Lays out one CompLevelerPanel per CompLevelerObj, each in ONLYCOMP mode, in a row with a single
 * name column beside them. Assigning the CompCtrls property rebuilds the panels through
 * BindObjects, and ChangeActivePanel refreshes each panel's highlight from its object's IsActive
 * flag.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.DynamicsCtrl
{
    public partial class CompAllView : UserControl
    {
        /// <summary>
        /// Setting a non-null array rebuilds the view; a null value is ignored by the callback and
        /// leaves the previous panels in place.
        /// </summary>
        private static readonly DependencyProperty CompCtrlsProperty =
            DependencyProperty.Register("CompCtrls", typeof(CompLevelerObj[]), typeof(CompAllView),
             new PropertyMetadata(OnBindObjectChanged));
        public CompAllView()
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

        public CompLevelerObj[] CompCtrls
        {
            get { return GetValue(CompCtrlsProperty) as CompLevelerObj[]; }
            set { SetValue(CompCtrlsProperty, value); }
        }

        /// <summary>
        /// objects must not be null. The existing panels and name column are cleared before
        /// rebuilding, so calling this twice does not duplicate them.
        /// </summary>
        public void BindObjects(CompLevelerObj[] objects)
        {
            m_panel.Children.Clear();
            m_panelName.Children.Clear();
            foreach(var obj in objects)
            {
                var panel = new CompLevelerPanel(CompLevelerPanel.DISPMODE.ONLYCOMP, obj);
                panel.Margin = new Thickness(1.0, 0.0, 1.0, 1.0);
                m_panel.Children.Add(panel);
            }

            // A single name column serves the whole view and is bound to the first object only;
            // with an empty array it is added unbound.
            CompLevelerName name = new CompLevelerName();
            if (objects.Length > 0)
            {
                name.BindObject(objects[0]);
            }
            m_panelName.Children.Add(name);

            ChangeActivePanel();
        }

        /// <summary>
        /// Call this again whenever IsActive changes on any object. Every child of m_panel must be
        /// a CompLevelerPanel, or the cast in the loop throws.
        /// </summary>
        public void ChangeActivePanel()
        {
            foreach (CompLevelerPanel panel in m_panel.Children)
            {
                bool bActive = panel.ActiveObject.IsActive;
                panel.SetActiveExpression(bActive);
            }
        }

        #region プロパティ変更ハンドラ

        private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as CompAllView;
            var objs = e.NewValue as CompLevelerObj[];
            if ((obj == null) || (objs == null))
            {
                return;
            }
            obj.BindObjects(objs);
        }
        #endregion
    }
}
