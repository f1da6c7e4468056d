/*
 * Code-behind for a view holding one AutomixPanel per automix object: setting AutomixCtrls
 * rebuilds the panels, and ChangeActivePanel refreshes each panel's active look from its object's
 * IsActive.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.DynamicsCtrl.Logic;


namespace MELDARIA.DynamicsCtrl
{
	public partial class GateAllView : UserControl
	{

		//bind object property
		private static readonly DependencyProperty AutomixCtrlsProperty = DependencyProperty.Register(
			"AutomixCtrls", typeof(MELDARIA.DynamicsCtrl.Logic.AutomixObj[]), typeof(GateAllView),
			new PropertyMetadata(null, new PropertyChangedCallback(OnBindObjectChanged)));

		/// <summary>
		/// Setting a non-null array runs OnBindObjectChanged, which rebuilds the panels through
		/// BindObjects.
		/// </summary>
		public MELDARIA.DynamicsCtrl.Logic.AutomixObj[] AutomixCtrls
		{
			get { 
				return GetValue(AutomixCtrlsProperty) as MELDARIA.DynamicsCtrl.Logic.AutomixObj[]; 
			}
			set { 
				SetValue(AutomixCtrlsProperty, value); 
			}
		}

		public GateAllView()
		{
			try{
				InitializeComponent();
			}catch(Exception ex){
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}

		}

		public void BindObjects(MELDARIA.DynamicsCtrl.Logic.AutomixObj[] objects)
		{
			// Existing panels are discarded first, so each call replaces the whole set; objects
			// must not be null.
			m_panel.Children.Clear();

			foreach (AutomixObj obj in objects)
			{
				AutomixPanel ctrl = new AutomixPanel();
				ctrl.BindObject(obj);

				m_panel.Children.Add(ctrl);
				ctrl.Margin = new Thickness(1, 0, 1, 0);
				ctrl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
			}

			ChangeActivePanel();
		}

		/// <summary>
		/// Every child of m_panel is cast to AutomixPanel, so only such panels may be added, and
		/// IsActive is read at call time, so later changes show only after another call.
		/// </summary>
		public void ChangeActivePanel()
		{
			bool bActive;
			foreach (AutomixPanel panel in m_panel.Children)
			{
				bActive = panel.ActiveObject.IsActive;
				panel.SetActiveExpression(bActive);
			}
		}

		private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GateAllView me = d as GateAllView;
			
			MELDARIA.DynamicsCtrl.Logic.AutomixObj[] objs = e.NewValue as MELDARIA.DynamicsCtrl.Logic.AutomixObj[];

			// Assigning null keeps the current panels.
			if (me == null || objs == null)
			{
				return;
			}

			me.BindObjects(objs);
		}

	}
}
