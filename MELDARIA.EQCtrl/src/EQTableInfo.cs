/*
 * Wraps each equalizer point as a row for a list, reading its text columns straight from the
 * point. Every PropertyChanged from the point is raised again on the row under the same property
 * name, so a column refreshes only when the point reports a name the row also exposes. The
 * collection builds one row per point in the channel's list order, and its Detach unsubscribes
 * every row from its point.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.EQCtrl {
	public class EQTableInfo : INotifyPropertyChanged {
		public EQTableInfo(EQPointObj eqPoint) {
			EQPoint = eqPoint;
			// This subscription holds the row alive as long as the point lives, until Detach
			// removes it.
			EQPoint.PropertyChanged += EQPoint_PropertyChanged;
		}
        public EQPointObj EQPoint { get; private set; }


		public string FilterTypeText { get { return EQPoint.FilterTypeText; } }
		public string FreqText { get { return EQPoint.FreqText; } }
		public string GainText { get { return EQPoint.GainText; } }
		public string QText { get { return EQPoint.QText; } }
		public string FilterOnOffText { get { return EQPoint.FilterOnOffText; } }

		private void EQPoint_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			try {
				// The name is forwarded unchanged, so the point's property names must match these
				// read-through properties for bindings to update.
				NotifyPropertyChange(e.PropertyName);
			}
			catch (Exception err) {
				LoggingHelper.ErrorLog(err);
			}
		}

		public void Detach() {
			if (this.EQPoint != null) {
				this.EQPoint.PropertyChanged -= EQPoint_PropertyChanged;
				// After Detach the text properties have no point to read from.
				this.EQPoint = null;
			}
		}

		protected void NotifyPropertyChange(string name) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

        #region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

        #endregion
	}


    public class EQTableInfoCollection : ObservableCollection<EQTableInfo> {
        public EQTableInfoCollection(EQChnlObj eqChnlData) {
			foreach (var eqPoint in eqChnlData.EQPointList) {
                var eqTblInfo = new EQTableInfo(eqPoint);
                this.Add(eqTblInfo);
            }
        }
		/// <summary>
		/// Rows stay in the collection; only their point subscriptions are removed.
		/// </summary>
		public void Detach() {
			foreach (var item in this) {
				item.Detach();
			}
		}
    }
}
