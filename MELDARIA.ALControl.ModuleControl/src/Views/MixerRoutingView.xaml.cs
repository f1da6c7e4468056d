/*
 * View exported to MEF under the contract name MixerRoutingView; each instance creates its own
 * MixerRoutingViewModel as its data context.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    /// <summary>
    /// MixerRoutingView の相互作用ロジック
    /// </summary>
    [Export("MixerRoutingView", typeof(MixerRoutingView))]
    public sealed partial class MixerRoutingView : UserControl
    {
        /// <summary>
        /// エクスポートを行うコンストラクタです。
        /// </summary>
        public MixerRoutingView()
        {
            InitializeComponent();
            // The view model is not shared between view instances.
            this.DataContext = new MixerRoutingViewModel();
        }
    }
}
