/*
 * Hosts the crossover editor for one channel and switches between a graph layout and a table view.
 * Setting XoverChnlCtrl creates the XoverWnd graph and hands it to the layout. It also reattaches
 * the table, connects the graph range and the active channel and point helpers, and binds
 * ProtectionLevel and UserLevelType from the channel object. Each change of these security values
 * recomputes whether editing is allowed and pushes the result to the panel and the graph.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.D2K.Data;
using MELDARIA.ALControlLib.Entities;


namespace MELDARIA.XoverCtrl
{
	/// <summary>
	/// XoverView.xaml の相互作用ロジック
	/// </summary>
	public partial class XoverView : UserControl, IActiveEQObject, IDisposable
	{
		#region lbRegion Field
		/// <summary>
		/// Created once in the constructor and kept in m_dpMain only while the table is shown.
		/// </summary>
		XoverTableCtrl m_table;
		/// <summary>
		/// A new window is created each time a channel object is bound. It is null until then,
		/// which OnSecurityChanged checks for.
		/// </summary>
		XoverWnd m_wnd;
		#endregion

		#region cpRegion DependencyProperty
		/// <summary>
		/// Only a non-null XoverChnlObj triggers the wiring in OnBindObjectChanged. Setting null
		/// leaves the previous graph and bindings in place.
		/// </summary>
		private static readonly DependencyProperty XoverChnlCtrlProperty = DependencyProperty.Register("XoverChnlCtrl"
			, typeof(XoverChnlObj), typeof(XoverView), new PropertyMetadata(null, new PropertyChangedCallback(OnBindObjectChanged)));
		private static readonly DependencyProperty ProtectionLevelProperty = DependencyProperty.Register("ProtectionLevel"
			, typeof(ProtectionLevel), typeof(XoverView), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnProtectionLevelChanged)));
		private static readonly DependencyProperty UserLevelTypeProperty = DependencyProperty.Register("UserLevelType"
			, typeof(UserLevelType), typeof(XoverView), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnUserLevelTypeChanged)));
		#endregion

		#region lbRegion Constructor
		public XoverView()
		{
			InitializeComponent();

			m_table = new XoverTableCtrl();
			// The table starts collapsed and outside the visual tree, and ChangeDispTable inserts
			// it when needed.
			m_table.Visibility = Visibility.Collapsed;
			m_panel.DispTable += m_panel_DispTable;

		}
		#endregion

		#region cpRegion PublicPropetyList
		#region pbRegion XoverChnlCtrl
		/// <summary>
		/// XoverChanel用EQCtrlLogic
		/// </summary>
		public XoverChnlObj XoverChnlCtrl
		{
			get { return GetValue(XoverChnlCtrlProperty) as XoverChnlObj; }
			set { SetValue(XoverChnlCtrlProperty, value); }
		}
		#endregion

		#region pbRegion ProtectionLevel
		/// <summary>
		/// プロテクション設定
		/// </summary>
		public ProtectionLevel ProtectionLevel
		{
			get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
			set { SetValue(ProtectionLevelProperty, value); }
		}
		#endregion

		#region pbRegion UserLevelType
		public UserLevelType UserLevelType
		{
			get { return (UserLevelType)GetValue(UserLevelTypeProperty); }
			set { SetValue(UserLevelTypeProperty, value); }
		}
		#endregion

		#region cpRegion protected
		#endregion

		#region cpRegion Private
		#endregion
		#endregion

		#region cpRegion RoutedEvent Handler
		#region pbRegion m_panel_DispTable

		private void m_panel_DispTable(object sender, RoutedEventArgs e)
		{
			try
			{
				ChangeDispTable();
			}
			catch (Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion
		#endregion

		#region cpRegion Public Property Accessor
		#endregion

		#region cpRegion Function
		/// <summary>
		/// Each part is detached once and its field is cleared, so a second Dispose does nothing.
		/// </summary>
		public void Dispose()
		{
			if (m_layout != null)
			{
				m_layout.Detach();
				m_layout = null;
			}

			if (m_table != null)
			{
				m_table.Detach();
				m_table = null;
			}

			if (m_wnd != null)
			{
				m_wnd.Detach();
				m_wnd = null;
			}
		}

		public void BindActiveEQObject(ActiveEQObject eqObject)
		{
			if (m_table != null)
			{
				// Skipped after Dispose has cleared m_table.
				eqObject.Bind(m_table);
			}
		}

		private void ChangeDispTable()
		{
			// If the layout is visible, it is collapsed and the table is docked left. Otherwise
			// the table is removed and the layout is shown again. Adding and removing the table on
			// each switch keeps it in m_dpMain at most once.
			if (m_layout.Visibility == System.Windows.Visibility.Visible)
			{
				m_layout.Visibility = System.Windows.Visibility.Collapsed;

				m_table.Visibility = System.Windows.Visibility.Visible;
				DockPanel.SetDock(m_table, Dock.Left);
				m_dpMain.Children.Add(m_table);
			}
			else
			{
				m_table.Visibility = System.Windows.Visibility.Collapsed;
				m_dpMain.Children.Remove(m_table);

				m_layout.Visibility = System.Windows.Visibility.Visible;
			}

			this.InvalidateArrange();
		}
		#endregion

		#region cpRegion Private Event OnChanged
		#region lbRegion OnBindObjectChanged
		/// <summary>
		/// バインド対象のＦＩＬＴＥＲオブジェクトが変更された時のイベント
		/// </summary>
		/// <param name="d">発行オブジェクト = XoverView内でDependencyPropertyを定義してるので、XoverView</param>
		/// <param name="e">DependencyPropertyが保持しているイベントトリガー時の情報（旧値・新値）</param>
		private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XoverView xv = d as XoverView;
			XoverChnlObj xc = e.NewValue as XoverChnlObj;

			if (xv == null || xc == null)
			{
				return;
			}

			// XoverView
			xv.m_wnd = new XoverWnd(xc);
			xv.m_layout.SetGraphWnd(xv.m_wnd);

			if (xv.m_table != null)
			{
				xv.m_table.Detach();
				xv.m_table.Attach(xc);
			}

			// A channel object without a range gets a default GraphMinMax. If its range is some
			// other type, the cast below gives null and SearchBindTarget is skipped.
			if (xc.GraphMinMax == null)
			{
				// グラフ描画範囲
				xc.GraphMinMax = new GraphMinMax();
			}

			GraphMinMax minmax = xc.GraphMinMax as GraphMinMax;
			if (minmax != null)
			{
				minmax.SearchBindTarget(xv);
			}

			// EQチャンネルため
			ActiveEQChnlObject ase = new ActiveEQChnlObject()
			{
				ActiveEQChnl = xv.XoverChnlCtrl,
			};
			ase.SearchBindTarget(xv);

			// EQチャンネル用EQCtrlLogicとXoverView紐付け
			xc.ActiveEQObject.SearchBindTarget(xv);
			BindXoverChnlObject.Bind(xc, xv);

			// These bindings are set after m_wnd exists, so the callbacks they trigger reach the
			// new graph. OnSecurityChanged is still called afterward because a dependency property
			// raises no change callback when its value stays the same.
			Binding BindProtectionLevel = new Binding("ProtectionLevel")
			{
				Source = xc,
				NotifyOnTargetUpdated = true,
			};
			xv.SetBinding(ProtectionLevelProperty, BindProtectionLevel);

			Binding bindUserLevelType = new Binding("UserLevelType")
			{
				Source = xc,
				NotifyOnTargetUpdated = true,
			};
			xv.SetBinding(UserLevelTypeProperty, bindUserLevelType);

			xv.OnSecurityChanged();
		}
		#endregion

		#region lbRegion OnProtectionLevelChanged
		/// <summary>
		/// ProtectionLevelが変更された時のイベント
		/// </summary>
		/// <param name="d">発行オブジェクト</param>
		/// <param name="e">DependencyPropertyが保持しているイベントトリガー時の情報（旧値・新値）</param>
		private static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XoverView xv = d as XoverView;

			if (xv != null)
			{
				xv.OnSecurityChanged();
			}
		}
		#endregion

		#region lbRegion OnUserLevelTypeChanged
		private static void OnUserLevelTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XoverView xv = d as XoverView;

			if (xv != null)
			{
				xv.OnSecurityChanged();
			}
		}
		#endregion
		#endregion

		#region cpRegion protected virtual Event OnChanged
		#endregion

		#region cpRegion Private Function
		#region lbRegion OnProtectionLevelChanged
		/// <summary>
		/// Security系プロパティ変更時に走らせるイベント
		/// </summary>
		private void OnSecurityChanged()
		{
            // Editing is allowed when the required protection level is at or below the logged-on
            // level; for example, level 2 with a logon at level 3 allows it. UserLevelType only
            // triggers this recomputation and is not part of the comparison.
            bool bEnableEdit = (ProtectionLevel <= DataDynamic.UserLogonLevel);

            m_panel.IsEnableEdit = bEnableEdit;
            if (m_wnd != null)
            {
                m_wnd.IsEnableEdit = bEnableEdit;
            }
		}
		#endregion
		#endregion

		#region cpRegion private static Function
		#endregion
	}
}
