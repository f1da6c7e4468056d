/*
 * Hosts the equalizer editor for one channel and switches between the graph editor and a table of
 * points. Assigning EQChnlCtrl drives the wiring: it creates a graph window, attaches the
 * selection, table, min-max range and active-point bindings, and binds ProtectionLevel and
 * UserLevelType to the channel. Any change to either of those two values recomputes whether
 * editing is allowed and pushes that flag to the panel, selection and graph window. Dispose
 * detaches each part and clears its field.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.D2K.Data;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.EQCtrl {
	public partial class EQView : IActiveEQObject, IDisposable {
		/// <summary>
		/// The change callback performs all the channel wiring, so the view does nothing until this
		/// property receives a channel.
		/// </summary>
		private static readonly DependencyProperty EQChnlCtrlProperty =
			DependencyProperty.Register("EQChnlCtrl", typeof(EQChnlObj), typeof(EQView),
			new PropertyMetadata(null, OnBindObjectChanged));
			
		private static readonly DependencyProperty ProtectionLevelProperty =
			DependencyProperty.Register(
				"ProtectionLevel",
				typeof(ProtectionLevel),
				typeof(EQView),
				new FrameworkPropertyMetadata(OnProtectionLevelChanged));

		private static readonly DependencyProperty UserLevelTypeProperty =
			DependencyProperty.Register(
				"UserLevelType",
				typeof(UserLevelType),
				typeof(EQView),
				new FrameworkPropertyMetadata(OnUserLevelTypeChanged));

		private EQTableCtrl m_table = null;
		private EQWnd m_wnd = null;

		public EQView() {
			InitializeComponent();

			// The table is built in code and enters the visual tree only while the table view is
			// shown.
			m_table = new EQTableCtrl();
			m_table.Visibility = Visibility.Collapsed;

			//Bind Setting DispOctaveModeChanged
			EQSettings.GetInstance().BindDispOctaveModeChanged(this);

			// Reacts to octave display mode changes pushed from the settings singleton through a
			// binding.
			this.TargetUpdated += EQView_TargetUpdated;
			m_panel.DispTable += m_panel_DispTable;
		}

		public EQChnlObj EQChnlCtrl {
			get { return GetValue(EQChnlCtrlProperty) as EQChnlObj; }
			set { SetValue(EQChnlCtrlProperty, value); }
		}

		public ProtectionLevel ProtectionLevel {
			get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
			set { SetValue(ProtectionLevelProperty, value); }
		}
		public UserLevelType UserLevelType {
			get { return (UserLevelType)GetValue(UserLevelTypeProperty); }
			set { SetValue(UserLevelTypeProperty, value); }
		}

		private void m_panel_DispTable(object sender, RoutedEventArgs e) {
			try {
				ChangeDispTable();
			}
			catch (Exception err) {
				LoggingHelper.ErrorLog(err);
			}
		}
		private void EQView_TargetUpdated(object sender, DataTransferEventArgs e) {
			try {
				//DispOctaveModeChanged
				if (e.Property.Name == "DispOctaveModeChanged") {
					// Each point re-raises its Q text change so displayed Q values are refreshed
					// for the new mode; a null channel throws here and is caught and logged.
					foreach (var pt in this.EQChnlCtrl.EQPointList) {
						pt.RaiseQTextChanged();
					}
				}
			}
			catch (Exception err) {
				LoggingHelper.ErrorLog(err);
			}
		}

		/// <summary>
		/// Each field is nulled after detaching, so a second Dispose does nothing.
		/// </summary>
		public void Dispose() {
			if (m_layout != null) {
				m_layout.Detach();
				m_layout = null;
			}
			if (m_selection != null) {
				m_selection.Detach();
				m_selection = null;
			}
			if (m_table != null) {
				m_table.Detach();
				m_table = null;
			}
			if (m_wnd != null) {
				m_wnd.Detach();
				m_wnd = null;
			}
		}

		public void BindActiveEQObject(ActiveEQObject eqObject) {
			// Skipped after Dispose, when the table has been released.
			if (m_table != null) {
				eqObject.Bind(m_table);
			}
		}

		/// <summary>
		/// The editor dock panel's visibility decides the direction: while it is visible, it is
		/// hidden and the table is docked left into the main panel; otherwise the table is removed
		/// and the editor shown again.
		/// </summary>
		private void ChangeDispTable() {
			if (m_dpEQCtrl.Visibility == Visibility.Visible) {
				m_dpEQCtrl.Visibility = Visibility.Collapsed;
				m_table.Visibility = Visibility.Visible;

				DockPanel.SetDock(m_table, Dock.Left);
				m_dpMain.Children.Add(m_table);
			}
			else {
				m_table.Visibility = Visibility.Collapsed;
				m_dpMain.Children.Remove(m_table);

				m_dpEQCtrl.Visibility = Visibility.Visible;
			}
			this.InvalidateArrange();
		}

		private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var eqView = d as EQView;
			var eqChnlCtrl = e.NewValue as EQChnlObj;

			//E.G. When ChnlCtrl Free( UIElements are preserved by Main Control )
			if (eqView == null || eqChnlCtrl == null) return;

			#region New Logic
			eqView.m_wnd = new EQWnd(eqChnlCtrl);
			eqView.m_layout.SetGraphWnd(eqView.m_wnd);
			eqView.m_selection.Attach(eqChnlCtrl);

			if (eqView.m_table != null) {
				// Detaching first unhooks the old rows from the previous channel's points before
				// new rows are built.
				eqView.m_table.Detach();
				eqView.m_table.Attach(eqChnlCtrl);
			}

			// Created on first use, so a channel always carries a range object before binding.
			if (eqChnlCtrl.GraphMinMax == null) {
				eqChnlCtrl.GraphMinMax = new GraphMinMax();
			}
			// The cast guards against a range object of another type, which is then not bound.
			var minMax = (eqChnlCtrl.GraphMinMax as GraphMinMax);
			if (minMax != null) {
				minMax.SearchBindTarget(eqView);
			}
			eqChnlCtrl.ActiveEQObject.SearchBindTarget(eqView);
			#endregion Logic End

			//ProtectionLevel Change / UserLevelType Change : Binding
			var eqChnlObjBindingFormProtectionLevel = new Binding("ProtectionLevel");
			eqChnlObjBindingFormProtectionLevel.Source = eqChnlCtrl;
			eqChnlObjBindingFormProtectionLevel.NotifyOnTargetUpdated = true;
			eqView.SetBinding(ProtectionLevelProperty, eqChnlObjBindingFormProtectionLevel);
			var eqChnlObjBindingFormUserLevelType = new Binding("UserLevelType");
			eqChnlObjBindingFormUserLevelType.Source = eqChnlCtrl;
			eqChnlObjBindingFormUserLevelType.NotifyOnTargetUpdated = true;
			eqView.SetBinding(UserLevelTypeProperty, eqChnlObjBindingFormUserLevelType);
			// Called explicitly because the bindings raise the change callbacks only when a value
			// differs from the current one.
			eqView.OnSecurityChanged();
		}

		private static void OnProtectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var eqView = d as EQView;
			if (eqView != null)
				eqView.OnSecurityChanged();
		}

		private static void OnUserLevelTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var eqView = d as EQView;
			if (eqView != null)
				eqView.OnSecurityChanged();
		}


		private void OnSecurityChanged() {
			// Editing is allowed when the required level is at or below the logged-on level; for
			// example, equal levels permit editing.
			var isEnableEdit = (ProtectionLevel <= DataDynamic.UserLogonLevel);
			m_panel.IsEnableEdit = isEnableEdit;
			m_selection.IsEnableEdit = isEnableEdit;

			// The graph window exists only after a channel has been assigned.
			if (m_wnd != null) {
				m_wnd.IsEnableEdit = isEnableEdit;
			}
		}
	}
}
