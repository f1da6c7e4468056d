/*
 * Code-behind for the CobraNet bundle view, exported to MEF under the contract name
 * "CobraNetBundleView". It loads its XAML and then gives itself a new CobraNetBundleViewModel as
 * DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    /// <summary>
    /// CobraNetバンドルを管理するビュー
    /// </summary>
    [Export("CobraNetBundleView", typeof(CobraNetBundleView))]
    public sealed partial class CobraNetBundleView : UserControl
    {
        public CobraNetBundleView()
        {
            InitializeComponent();
            this.DataContext = new CobraNetBundleViewModel();
        }
    }
}
