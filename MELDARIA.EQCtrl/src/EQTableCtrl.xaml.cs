/*
 * A table of equalizer points that keeps its selected row and a shared active point in step, in
 * both directions. Attach builds one row per point of a channel and hooks selection; picking a row
 * writes ActivePoint. When a binding pushes a new ActivePoint, TargetUpdated finds the row holding
 * that point and selects it. Detach unhooks the selection handler and releases the rows, and must
 * run before the control attaches to another channel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl {
	[ContentProperty("Items")]
	public partial class EQTableCtrl : IActiveEQObject {
		/// <summary>
		/// Null until Attach and again after Detach; the TargetUpdated handler checks it because
		/// ActivePoint can arrive while no channel is attached.
		/// </summary>
		private EQTableInfoCollection m_collection;

		public EQTableCtrl() {
			try {
				InitializeComponent();
				// TargetUpdated fires only for bindings created with NotifyOnTargetUpdated, which
				// is how a bound change to ActivePoint reaches this control.
				this.TargetUpdated += EQTableCtrl_TargetUpdated;
			}
			catch ( Exception err ) {
				LoggingHelper.ErrorLog( err );
				throw err;
			}
		}

		public EQPointObj ActivePoint {
			get { return GetValue( ActiveEQObject.ActivePointProperty ) as EQPointObj; }
			set { SetValue( ActiveEQObject.ActivePointProperty, value ); }
		}

		private void EQTableCtrl_TargetUpdated(object sender, DataTransferEventArgs e) {
			try {
				//ActivePoint
				if (e.Property.Name == "ActivePoint" && m_collection != null) {
					foreach (var item in m_collection) {
						// Only the first matching row is selected; if no row holds the point, the
						// current selection is left as it is.
						if (item.EQPoint == ActivePoint) {
							// Setting SelectedItem raises SelectionChanged, which writes the same
							// point back to ActivePoint.
							m_lvEQTable.SelectedItem = item;
							break;
						}
					}
				}
			}
			catch (Exception err) {
				LoggingHelper.ErrorLog(err);
			}
		}

		private void m_lvEQTable_SelectionChanged( object sender, SelectionChangedEventArgs e ) {
			// A deselection brings no added items, so ActivePoint keeps its last value.
			if ( e.AddedItems.Count == 0 ) return;
			var eqPointInfo = e.AddedItems[ 0 ] as EQTableInfo;
			if ( eqPointInfo != null ) {
				ActivePoint = eqPointInfo.EQPoint;
			}
		}
		public void Attach(EQChnlObj eqChnlData) {
			m_collection = new EQTableInfoCollection(eqChnlData);
			m_lvEQTable.ItemsSource = m_collection;

			// Removing before adding keeps repeated Attach calls from subscribing the handler more
			// than once.
			m_lvEQTable.SelectionChanged -= m_lvEQTable_SelectionChanged;
			m_lvEQTable.SelectionChanged += m_lvEQTable_SelectionChanged;
		}
		public void Detach() {
			if (m_collection != null) {
				m_lvEQTable.SelectionChanged -= m_lvEQTable_SelectionChanged;

				m_lvEQTable.ItemsSource = null;
				m_collection.Detach();
				m_collection = null;
			}
		}

		public void BindActiveEQObject(ActiveEQObject eqObject) {
			eqObject.Bind(this);
		}

	}
}
