/*
 * Code-behind for the grouping view, exported to MEF as "GroupingView". It loads its XAML and
 * binds a fresh GroupingViewModel as its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    /// <summary>
    /// グルーピングを管理するビュー
    /// </summary>
    [Export("GroupingView", typeof(GroupingView))]
    public sealed partial class GroupingView : UserControl
    {
        public GroupingView()
        {
            InitializeComponent();
            this.DataContext = new GroupingViewModel();
        }
    }
}
