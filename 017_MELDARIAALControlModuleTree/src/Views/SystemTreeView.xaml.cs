using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleTree.ViewModels;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleTree.Views
{
    /// <summary>
    /// スタックとスピーカーのツリーを表示するビュークラスです。
    /// </summary>
    [Export("SystemTreeView", typeof(SystemTreeView))]
    public sealed partial class SystemTreeView : UserControl
    {
        /// <summary>
        /// SystemTreeViewクラスのコンストラクタです。
        /// </summary>
        public SystemTreeView()
        {
            InitializeComponent();
            this.DataContext = new SystemTreeViewModel();
        }

        /// <summary>
        /// スタックのツリー項目が閉じられたときに、スタッククローズコマンドを実行します。
        /// </summary>
        private void TreeViewSystem_Collapsed(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as TreeViewItem;
            var stack = (item == null) ? null : item.DataContext as StackEntity;
            if (stack != null)
            {
                ((SystemTreeViewModel)this.DataContext).ViewStackClosedCommand.Execute(stack);
            }
        }
    }
}
