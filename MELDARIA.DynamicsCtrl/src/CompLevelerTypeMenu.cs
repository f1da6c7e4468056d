/*
 * Context menu offering the three CompLevelerTypeNo detection types, with the current one checked.
 * Each item uses a static RoutedCommand whose Name is the enum member's name. A CommandBinding on
 * this menu routes execution to cmdBind_Executed, which parses that name back into the enum and
 * passes its integer value to the delegate given to the constructor. The delegate's bool result is
 * not used.
 */
using System;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Input;

namespace MELDARIA.DynamicsCtrl
{
    public class CompLevelerTypeMenu : ContextMenu
    {
        /// <summary>
        /// typeCurrent only decides which item is checked; dlgSetType receives the chosen type as
        /// an int.
        /// </summary>
        public CompLevelerTypeMenu(Logic.CompLevelerObj.CompLevelerTypeNo typeCurrent, System.Func<int, bool> dlgSetType)
        {
            try
            {
                m_typeCurrent = typeCurrent;
                m_dlgSetType = dlgSetType;

                this.FontSize = 11d;

                // The underscore marks the following letter as the item's access key.
                this.AddItem("_Peak", Logic.CompLevelerObj.CompLevelerTypeNo.Peak, false);
                this.AddItem("_RMS", Logic.CompLevelerObj.CompLevelerTypeNo.RMS, false);
                this.AddItem("_Peak/RMS", Logic.CompLevelerObj.CompLevelerTypeNo.PeakRMS, false);
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
                throw ee;
            }
        }

        #region - command dispatch -
        //	CommandBindコマンド
        private void cmdBind_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                RoutedCommand rc = e.Command as RoutedCommand;
                if (rc != null)
                {
                    // This works because each command's Name is the enum member's ToString. A
                    // parse failure is caught below and only logged, so the delegate is not
                    // called.
                    int nCmd = (int)Enum.Parse(typeof(Logic.CompLevelerObj.CompLevelerTypeNo), rc.Name);

                    m_dlgSetType(nCmd);
                }
            }
            catch (Exception eee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(eee);
            }
        }
        private void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every type is always selectable.
            e.CanExecute = true;
        }

        //	コマンド作成
        private static RoutedCommand[] aryCommand = {
                                                        new RoutedCommand(Logic.CompLevelerObj.CompLevelerTypeNo.Peak.ToString(), typeof(CompLevelerTypeMenu)),
                                                        new RoutedCommand(Logic.CompLevelerObj.CompLevelerTypeNo.RMS.ToString(), typeof(CompLevelerTypeMenu)),
                                                        new RoutedCommand(Logic.CompLevelerObj.CompLevelerTypeNo.PeakRMS.ToString(), typeof(CompLevelerTypeMenu))
                                                    };
        /// <summary>
        /// A linear search by name that returns null if nothing matches, in which case AddItem adds
        /// no item. The commands are static and shared by every menu instance, while the bindings
        /// are per instance.
        /// </summary>
        private static RoutedCommand SearchCommand(Logic.CompLevelerObj.CompLevelerTypeNo nKind)
        {
            RoutedCommand rtn = null;
            foreach (RoutedCommand cmdTest in aryCommand)
            {
                if (cmdTest.Name == nKind.ToString())
                {
                    rtn = cmdTest;
                    break;
                }
            }
            return rtn;
        }
        #endregion

        private void AddItem(string sHeader, Logic.CompLevelerObj.CompLevelerTypeNo nKind, bool bSeparator)
        {
            // コマンド登録
            RoutedCommand cmd = SearchCommand(nKind);
            if (cmd != null)
            {
                CommandBinding cb = new System.Windows.Input.CommandBinding(cmd);
                cb.Executed += new ExecutedRoutedEventHandler(cmdBind_Executed);
                cb.CanExecute += new CanExecuteRoutedEventHandler(cmdBind_CanExecute);

                MenuItem mi = new System.Windows.Controls.MenuItem();
                mi.Header = sHeader;
                mi.Command = cmd;
                // Checks only the item matching the type passed to the constructor.
                if (m_typeCurrent == nKind)
                {
                    mi.IsChecked = true;
                }

                this.Items.Add(mi);

                if (bSeparator)
                {
                    mi = new System.Windows.Controls.MenuItem();
                    this.Items.Add(new Separator());
                }

                // The binding sits on the menu itself, so execution routed up from its items
                // reaches this instance's handler.
                this.CommandBindings.Add(cb);
            }
        }

        private Logic.CompLevelerObj.CompLevelerTypeNo m_typeCurrent;
        private System.Func<int, bool> m_dlgSetType;
    }
}
