/*
 * A context menu that lists the equalizer filter kinds and reports the one chosen to a
 * caller-supplied callback. Each item uses a shared static RoutedCommand named after a FILTERKIND
 * value, and the menu adds its own command binding for that command. On execution the command name
 * is parsed back into the enum and passed as an int. The item for the current kind is shown
 * checked, and separators split the kinds into groups.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl {
	public class FilterTypeMenu : ContextMenu {
        /// <summary>
        /// Shared by every menu instance; each name equals the enum's ToString, which
        /// cmdBind_Executed relies on to parse the kind back.
        /// </summary>
        static RoutedCommand[] aryCommand = {
				                                new RoutedCommand(FILTERKIND.Thru.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.PEQ.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.HPF6.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.HPF12.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.LPF6.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.LPF12.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.HiAttBst.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.LoAttBst.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.APF.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.Notch.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.HornEQ.ToString(), typeof(FilterTypeMenu)),
			                                };
		FILTERKIND m_fkCurrent;
		/// <summary>
		/// Receives the chosen kind's integer value; its bool result is not used here.
		/// </summary>
		Func<int, bool> m_dlgSetFilterType;

		public FilterTypeMenu(FILTERKIND fkCurrent, Func<int, bool> dlgSetFilterType) {
			try {
				m_fkCurrent = fkCurrent;
				m_dlgSetFilterType = dlgSetFilterType;

				FontSize = 11;

				// The underscore marks the access key, and the third argument adds a separator
				// after the item, giving the groups Through, PEQ, high-pass, low-pass, shelving,
				// all-pass with notch, then Horn EQ.
				AddItem("_Through", FILTERKIND.Thru, true);

				AddItem("_PEQ", FILTERKIND.PEQ, true);

				AddItem("_HPF (6 dB)", FILTERKIND.HPF6, false);
				AddItem("HP_F (12 dB)", FILTERKIND.HPF12, true);
				AddItem("LPF (_6 dB)", FILTERKIND.LPF6, false);
				AddItem("LPF (_12 dB)", FILTERKIND.LPF12, true);

				AddItem("H_igh Shelving", FILTERKIND.HiAttBst, false);
				AddItem("L_ow Shelving", FILTERKIND.LoAttBst, true);

				AddItem("_All Pass", FILTERKIND.APF, false);
				AddItem("_Notch", FILTERKIND.Notch, true);

				AddItem("Horn _EQ", FILTERKIND.HornEQ, false);
			}
			catch ( Exception err ) {
				LoggingHelper.ErrorLog( err );
				throw err;
			}
		}
		private void cmdBind_Executed(object sender, ExecutedRoutedEventArgs e) {
			try {
				var cmd = e.Command as RoutedCommand;
				if (cmd != null) {
					// For example, a command named "PEQ" parses to FILTERKIND.PEQ and is passed as
					// that member's underlying integer.
					var nFilterKind = Convert.ToInt32(Enum.Parse(typeof(FILTERKIND), cmd.Name));
					m_dlgSetFilterType(nFilterKind);
				}
			}
			catch (Exception err) {
				LoggingHelper.ErrorLog(err);
			}
		}
		private void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Every item is always enabled, whatever kind is current.
			e.CanExecute = true;
		}

		/// <summary>
		/// Looks up by name with a linear scan and returns null when no command matches, in which
		/// case AddItem adds nothing.
		/// </summary>
		private static RoutedCommand SearchCommand(FILTERKIND nFilterKind) {
			RoutedCommand rc=null;
			foreach (var cmd in aryCommand) {
				if (cmd.Name == nFilterKind.ToString() ) {
					rc = cmd;
					break;
				}
			}
			return rc;
		}
		private void AddItem(string sHeader, FILTERKIND nFilterKind, bool bSeparator) {
			var cmd = SearchCommand(nFilterKind);
			if (cmd != null) {
                var cmbinding = new CommandBinding(cmd);
				cmbinding.Executed += cmdBind_Executed;
				cmbinding.CanExecute += cmdBind_CanExecute;

				var mi = new MenuItem();
				mi.Header = sHeader;
				mi.Command = cmd;
				// Only the item whose kind equals the kind given to the constructor is checked.
				if ( m_fkCurrent == nFilterKind ) {
					mi.IsChecked = true;
				}
				this.Items.Add( mi );
				if ( bSeparator ) {
					this.Items.Add( new Separator() );
				}

				// The binding sits on the menu itself, so the command routed up from its item is
				// handled by this instance's handlers.
				this.CommandBindings.Add(cmbinding);
			}

		}
	}

}
