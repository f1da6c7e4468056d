/*
 * Builds the crossover table rows for one channel: a row for the first high-pass object, then a
 * row for the first low-pass object, each skipped when null. Detach releases the event
 * subscription of every row.
 */
using System.Collections.ObjectModel;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.XoverCtrl
{
	public class XoverTableInfoCollection : ObservableCollection<XoverTableInfo>
	{
		#region cpRegion Constructor
		/// <summary>
		/// A null channel object yields an empty collection.
		/// </summary>
		public XoverTableInfoCollection(XoverChnlObj eqChnlData)
		{
			XoverChnlObj ecd = eqChnlData;

			if (ecd != null)
			{
				EQPointObj hpf1 = ecd.HPFObject[(int)eXofDef.eXofNdx1];
				EQPointObj hpf2 = ecd.HPFObject[(int)eXofDef.eXofNdx2];

				if (hpf1 != null)
				{
					Add(new XoverTableInfo(hpf1));
				}

				EQPointObj lpf1 = ecd.LPFObject[(int)eXofDef.eXofNdx1];
				EQPointObj lpf2 = ecd.LPFObject[(int)eXofDef.eXofNdx2];

				if (lpf1 != null)
				{
					Add(new XoverTableInfo(lpf1));
				}
			}
		}
		#endregion

		#region cpRegion Public Function
		public void Detach()
		{
			// Rows stay in the collection after Detach; only their event handlers are removed.
			foreach (var v in this)
			{
				v.Detach();
			}
		}
		#endregion
	}
}
