/*
 * Hosts a single GraphWnd in m_panel: SetGraphWnd replaces whatever was shown, and Detach disposes
 * every child that implements IDisposable before clearing the panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl {
    /// <summary>
    /// GraphLayout.xaml の相互作用ロジック
    /// </summary>
    public partial class GraphLayout :
        UserControl
    {
        public GraphLayout()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
                throw exp;
            }
		}

        public void SetGraphWnd(GraphWnd gwnd)
        {
            m_panel.Children.Clear();
            m_panel.Children.Add(gwnd);
		}

		public void Detach()
		{
            // Disposal happens before Clear, while the children can still be enumerated.
            foreach (var child in m_panel.Children)
            {
                var d = child as IDisposable;
                if (d != null)
                {
                    d.Dispose();
                }
            }
			m_panel.Children.Clear();
		}
    }
}
