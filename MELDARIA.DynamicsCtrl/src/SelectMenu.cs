/*
 * Builds a context menu from header strings and checks the item at the starting index. Each item
 * gets its own RoutedCommand, plus a binding on this menu, carrying its index as CommandParameter.
 * Choosing an item stores that index in SelectedIndex and sets MenuResult to true, so the caller
 * can tell a selection from a dismissal.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELDARIA.DynamicsCtrl
{
    public class SelectMenu : ContextMenu
    {
        public bool MenuResult { get; private set; }
        public int SelectedIndex { get; private set; }

        /// <summary>
        /// An empty array gives an empty menu; an index outside the array simply leaves no item
        /// checked.
        /// </summary>
        public SelectMenu(string[] aryHeader, int nSelectedIndex)
        {
            try
            {
                this.SelectedIndex = nSelectedIndex;

                this.FontSize = 11d;

                int nIndex = 0;
                foreach (string s in aryHeader)
                {
                    this.AddItem(s, nIndex);

                    nIndex++;
                }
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
                // The index comes from the CommandParameter set in AddItem, not from the command
                // name.
                this.SelectedIndex = Convert.ToInt32(e.Parameter);
                this.MenuResult = true;
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
            }
        }
        #endregion

        private void AddItem(string sHeader, int nIndex)
        {
            // コマンド作成
            RoutedCommand cmd = new RoutedCommand(nIndex.ToString(), typeof(SelectMenu));
            // コマンド登録
            CommandBinding cmdBinding = new CommandBinding(cmd);
            cmdBinding.Executed += new ExecutedRoutedEventHandler(cmdBind_Executed);

            MenuItem mi = new System.Windows.Controls.MenuItem();
            mi.Header = sHeader;
            mi.Command = cmd;
            mi.CommandParameter = nIndex;
            // Only the item at the constructor's index starts checked.
            if (nIndex == this.SelectedIndex)
            {
                mi.IsChecked = true;
            }

            this.Items.Add(mi);

            this.CommandBindings.Add(cmdBinding);
        }
    }
}
