/*
 * Shows the stack and speaker tree, creates its view model, and forwards a stack's collapse and a
 * right-click selection from the tree to it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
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
            // Collapsed bubbles up from whichever item closed, so OriginalSource names that item;
            // speaker items and other data are ignored.
            var item = e.OriginalSource as TreeViewItem;
            var stack = (item == null) ? null : item.DataContext as StackEntity;
            if (stack != null)
            {
                ((SystemTreeViewModel)this.DataContext).ViewStackClosedCommand.Execute(stack);
            }
        }

        /// <summary>
        /// 右クリックされた項目を選択します。項目のメニューの有効・無効は選択中の項目で決まるため、
        /// メニューのコマンドが受け取る項目と一致させます。
        /// </summary>
        private void TreeViewSystem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            // Climbs from the clicked element, such as a text block in the item template, to its
            // TreeViewItem; the loop stops at null or at a non-visual element, and then the
            // selection stays as it is.
            while (source is Visual && !(source is TreeViewItem))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            var item = source as TreeViewItem;
            if (item != null)
            {
                // The event is not marked handled, so the context menu still opens, now for this
                // item.
                item.IsSelected = true;
            }
        }
    }
}
