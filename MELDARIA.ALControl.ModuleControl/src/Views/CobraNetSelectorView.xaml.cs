/*
 * View exported to MEF under the contract name CobraNetSelectorView, which builds its own
 * CobraNetSelectorViewModel as its data context.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    /// <summary>
    /// CobraNetSelectorView の相互作用ロジック
    /// </summary>
    [Export("CobraNetSelectorView", typeof(CobraNetSelectorView))]
    public sealed partial class CobraNetSelectorView : UserControl
    {
        /// <summary>
        /// エクスポートを行うコンストラクタです。
        /// </summary>
        public CobraNetSelectorView()
        {
            InitializeComponent();
            // Each view instance gets a new view model of its own; none is supplied from outside.
            this.DataContext = new CobraNetSelectorViewModel();
        }
    }
}
