/*
 * Builds a context menu of crossover filter types for one filter point and reports the user's
 * choice through a callback. A static table holds one RoutedCommand per XOVERKIND, each named with
 * the enum member's name. The constructor adds an item for each offered type, binds it to its
 * command, checks the item that matches the current type, and registers a CommandBinding on the
 * menu itself. When an item runs, the command name is parsed back into XOVERKIND and its integer
 * value goes to the callback, so command names and enum member names must stay identical.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.XoverCtrl
{
	public class FilterTypeMenu : ContextMenu
	{
		#region lbDefine Command
		/// <summary>
		/// Shared by every menu instance. SearchCommand and cmdBind_Executed both map between a
		/// command and a filter type through the command's Name, which is the XOVERKIND member
		/// name.
		/// </summary>
		static readonly RoutedCommand[] aryCommand = new RoutedCommand[]
		{
			new RoutedCommand(XOVERKIND.XkThru.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk6.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk12BS.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk12BW.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk12LR.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk12SQ.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk18BS.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk18BW.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk18SQ.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk24BS.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk24BW.ToString(), typeof(FilterTypeMenu)),
			new RoutedCommand(XOVERKIND.Xk24LR.ToString(), typeof(FilterTypeMenu)),
		};
		#endregion

		#region lbRegion Field
		/// <summary>
		/// Used only to set IsChecked on the item whose kind matches.
		/// </summary>
		XOVERKIND m_fkCurrent;				//!< 現在のXoverType
		/// <summary>
		/// Receives the chosen type as the XOVERKIND integer value. It is called without a null
		/// check, so it must be set.
		/// </summary>
		Action<int> m_dlgSetFilterType;
		#endregion

		#region lbRegion Constructor
		/// <summary>
		/// nXoverType is cast to XOVERKIND without a range check, so a value matching no item
		/// leaves every item unchecked. An exception during building is logged, and the menu keeps
		/// the items added so far.
		/// </summary>
		public FilterTypeMenu(int nXoverType, Action<int> dlgSetFilterType, bool bValidDualFilter)
		{
			try
			{
				m_fkCurrent = (XOVERKIND)nXoverType;
				m_dlgSetFilterType = dlgSetFilterType;

				// The third argument adds a separator after the item, which groups the entries by
				// slope. The underscore marks the access key.
				AddItem("T_hrough", XOVERKIND.XkThru, true);
				AddItem("_6 dB", XOVERKIND.Xk6, true);
				AddItem("1_2 dB Bessel", XOVERKIND.Xk12BS, false);
				AddItem("12 dB _Butterworth", XOVERKIND.Xk12BW, false);
				AddItem("12 dB _LinkwitzRiley", XOVERKIND.Xk12LR, false);

                // The short list ends with 12 dB Variable-Q, so there it gets no separator. In the
                // full list it closes the 12 dB group with one.
                if (!bValidDualFilter)
				{
					AddItem("12 dB _Variable-Q", XOVERKIND.Xk12SQ, false);
				}
				else
				{
					AddItem("12 dB _Variable-Q", XOVERKIND.Xk12SQ, true);
					AddItem("1_8 dB Bessel", XOVERKIND.Xk18BS, false);
					AddItem("18 dB B_utterworth", XOVERKIND.Xk18BW, false);
					AddItem("18 dB V_ariable-Q", XOVERKIND.Xk18SQ, true);
					AddItem("2_4 dB Bessel", XOVERKIND.Xk24BS, false);
					AddItem("24 dB Bu_tterworth", XOVERKIND.Xk24BW, false);
					AddItem("24 dB L_inkwitzRiley", XOVERKIND.Xk24LR, false);
				}
			}
			catch (Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		#region cpRegion Event Handler
		private void cmdBind_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				RoutedCommand rc = e.Command as RoutedCommand;
				if (rc != null)
				{
					// Enum.Parse turns a command name such as Xk12BW back into the enum, and
					// Convert.ToInt32 gives its numeric value. A name that is not a member throws,
					// the exception is logged, and the callback is not called.
					int nFilterType = Convert.ToInt32(Enum.Parse(typeof(XOVERKIND), rc.Name));

					m_dlgSetFilterType(nFilterType);
				}
			}
			catch (Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}

		private void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Every listed type stays enabled, the checked one included, so choosing the current
			// type again still calls the callback.
			e.CanExecute = true;
		}
		#endregion

		#region cpRegion Private Function
		/// <summary>
		/// Linear search by name. It returns null when no command exists for the kind, and AddItem
		/// then adds nothing.
		/// </summary>
		static RoutedCommand SearchCommand(XOVERKIND nFilterKind)
		{
			RoutedCommand rc = null;

			foreach(RoutedCommand r in aryCommand)
			{
				if (r.Name == nFilterKind.ToString())
				{
					rc = r;
					break;
				}
			}

			return rc;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		void AddItem(string sHeader, XOVERKIND nFilterKind, bool bSeparator)
		{
			RoutedCommand rc = SearchCommand(nFilterKind);
			if (rc != null)
			{
				// The binding is added to this menu's CommandBindings, so the command is handled
				// as it routes up from the menu items inside the menu.
				CommandBinding cb = new CommandBinding(rc);

				cb.Executed += new ExecutedRoutedEventHandler(cmdBind_Executed);
				cb.CanExecute += new CanExecuteRoutedEventHandler(cmdBind_CanExecute);

				MenuItem menuItem = new MenuItem();
				menuItem.Header = sHeader;
				menuItem.Command = rc;

				if (m_fkCurrent == nFilterKind)
				{
					menuItem.IsChecked = true;
				}

				Items.Add(menuItem);

				if (bSeparator)
				{
					menuItem = new MenuItem();
					Items.Add(new Separator());
				}

				CommandBindings.Add(cb);
			}
		}


		#endregion
	}
}
