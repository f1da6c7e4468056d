/*
 * Defines the gate tab's view, exported for MEF under the contract name "GateView", and gives it a
 * new GateViewModel as its data context.
 */
namespace MELDARIA.ALControl.ModuleContent.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using MELDARIA.ALControl.ModuleContent.ViewModels;

    /// <summary>
    /// ゲートビュー
    /// </summary>
    [Export("GateView")]
    public sealed partial class GateView : UserControl
    {
        #region  コンストラクタ・デストラクタ

        /// <summary>
        /// <see cref="GateView"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        public GateView()
        {
            this.InitializeComponent();
            // The data context is set after InitializeComponent, so the XAML bindings resolve
            // against the GateViewModel created here.
            this.DataContext = new GateViewModel();
        }

        #endregion
    }
}
