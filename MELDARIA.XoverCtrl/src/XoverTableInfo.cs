/*
 * Wraps one filter point object as a table row. It exposes the object's type, frequency and Q text
 * and forwards each of the object's property change notifications under the same name. Through
 * filters show dashes in place of frequency and Q. Detach removes the handler and clears EQPoint1,
 * and the text getters need EQPoint1 set.
 */
using System;
using System.ComponentModel;
using Livet;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.XoverCtrl
{
	public class XoverTableInfo : INotifyPropertyChanged
	{
		#region cpRegion Constructor
		public XoverTableInfo(EQPointObj eqObject1)
		{
			try
			{
				EQPoint1 = eqObject1;
				// The subscription keeps this row reachable from the point object until Detach
				// removes it.
				EQPoint1.PropertyChanged += new PropertyChangedEventHandler(EQPoint1_PropertyChanged);
			}
			catch(Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
				// The exception is logged and then rethrown, so a null object makes construction
				// fail.
				throw ex;
			}
		}
		#endregion

		#region cpRegion Public Property
		public EQPointObj EQPoint1 { get; private set; }
		public string FilterTypeText
		{
			get { return EQPoint1.FilterTypeText; }
		}

		public string FreqText
		{
			get
			{
				if (EQPoint1.FilterKind == FILTERKIND.Thru)
				{
					return "-----";
				}
				
				return EQPoint1.FreqText;
			}
		}

		public string QText
		{
			get
			{
				if (EQPoint1.FilterKind == FILTERKIND.Thru)
				{
					return "-----";
				}

				return EQPoint1.QText;
			}
		}
		#endregion

		#region cpRegion Private Event Handler
		private void EQPoint1_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Property names pass through unchanged, so a row's columns refresh only for names
				// the point object itself raises.
				NotifyPropertyChange(e.PropertyName);
			}
			catch(Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		#region cpRegion Public Function
		/// <summary>
		/// Detach
		/// </summary>
		public void Detach()
		{
			if (EQPoint1 != null)
			{
				EQPoint1.PropertyChanged -= EQPoint1_PropertyChanged;
				EQPoint1 = null;
			}
		}
		#endregion

		#region cpRegion PropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChange(string name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion
	}
}
