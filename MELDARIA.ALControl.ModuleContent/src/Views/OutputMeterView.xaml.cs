/*
 * Exported through MEF under the contract name "OutputMeterView"; each instance loads its XAML and
 * then creates its own OutputMeterViewModel as the DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// OutputMeterView.xamlの相互作用ロジック
    /// </summary>
    [Export("OutputMeterView", typeof(OutputMeterView))]
    public sealed partial class OutputMeterView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OutputMeterView()
        {
            this.InitializeComponent();
            this.DataContext = new OutputMeterViewModel();
        }
    }
}
