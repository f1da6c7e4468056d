using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl {
	public class FilterTypeMenu : ContextMenu {
        /// <summary>
        /// One static command per kind, named after the enum member. SearchCommand finds it by that
        /// name, and cmdBind_Executed parses the name back to the kind.
        /// </summary>
        static RoutedCommand[] aryCommand = {
				                                new RoutedCommand(FILTERKIND.THROUGH.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.PEAK.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.HPF_6DB.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.HPF_12DB.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.LPF_6DB.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.LPF_12DB.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.HIGH_SHELF.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.LOW_SHELF.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.ALL_PASS.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.NOTCH.ToString(), typeof(FilterTypeMenu)),
				                                new RoutedCommand(FILTERKIND.HORN_EQ.ToString(), typeof(FilterTypeMenu)),
			                                };
		FILTERKIND m_fkCurrent;
		Func<int, bool> m_dlgSetFilterType;

		public FilterTypeMenu(FILTERKIND fkCurrent, Func<int, bool> dlgSetFilterType) {
			try {
				m_fkCurrent = fkCurrent;
				m_dlgSetFilterType = dlgSetFilterType;

				FontSize = 11;

				// Items appear in call order. true adds a separator after the item to group kinds.
				// The underscore marks the access key.
				AddItem("_Through", FILTERKIND.THROUGH, true);

				AddItem("_PEQ", FILTERKIND.PEAK, true);

				AddItem("_HPF (6 dB)", FILTERKIND.HPF_6DB, false);
				AddItem("HP_F (12 dB)", FILTERKIND.HPF_12DB, true);
				AddItem("LPF (_6 dB)", FILTERKIND.LPF_6DB, false);
				AddItem("LPF (_12 dB)", FILTERKIND.LPF_12DB, true);

				AddItem("H_igh Shelving", FILTERKIND.HIGH_SHELF, false);
				AddItem("L_ow Shelving", FILTERKIND.LOW_SHELF, true);

				AddItem("_All Pass", FILTERKIND.ALL_PASS, false);
				AddItem("_Notch", FILTERKIND.NOTCH, true);

				AddItem("Horn _EQ", FILTERKIND.HORN_EQ, false);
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
					// The delegate receives the kind's integer value; its return value is ignored.
					var nFilterKind = Convert.ToInt32(Enum.Parse(typeof(FILTERKIND), cmd.Name));
					m_dlgSetFilterType(nFilterKind);
				}
			}
			catch (Exception err) {
				LoggingHelper.ErrorLog(err);
			}
		}
		private void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Every kind is always executable from this menu.
			e.CanExecute = true;
		}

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
			// A kind without a command gets no item.
			if (cmd != null) {
                var cmbinding = new CommandBinding(cmd);
				cmbinding.Executed += cmdBind_Executed;
				cmbinding.CanExecute += cmdBind_CanExecute;

				var mi = new MenuItem();
				mi.Header = sHeader;
				mi.Command = cmd;
				// The kind passed in at construction shows as checked.
				if ( m_fkCurrent == nFilterKind ) {
					mi.IsChecked = true;
				}
				this.Items.Add( mi );
				if ( bSeparator ) {
					this.Items.Add( new Separator() );
				}

				// The binding sits on the menu, so a command invoked from an item routes up to it.
				// The static commands are shared, but each menu instance adds its own bindings.
				this.CommandBindings.Add(cmbinding);
			}

		}
	}

}
