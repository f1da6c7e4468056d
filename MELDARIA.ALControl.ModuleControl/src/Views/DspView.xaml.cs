using System.ComponentModel.Composition;
using System.Windows.Controls;

using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    /// <summary>
    /// スタックの DSP ブロック（スピーカーごとの信号の流れ）を表示するビューです。
    /// </summary>
    [Export("DspView", typeof(DspView))]
    public sealed partial class DspView : UserControl
    {
        /// <summary>
        /// Exported under the contract name "DspView", the type name that ControlSelectViewModel
        /// navigates to.
        /// </summary>
        public DspView()
        {
            this.InitializeComponent();
            this.DataContext = new DspViewModel();
        }
    }
}
