using System.ComponentModel.Composition;
using System.Windows.Controls;

using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    /// <summary>
    /// スタックのビームステアリング画面です。
    /// </summary>
    [Export("BeamSteeringView", typeof(BeamSteeringView))]
    public sealed partial class BeamSteeringView : UserControl
    {
        /// <summary>
        /// Exported under the contract name "BeamSteeringView", the type name that
        /// ControlSelectViewModel navigates to.
        /// </summary>
        public BeamSteeringView()
        {
            this.InitializeComponent();
            this.DataContext = new BeamSteeringViewModel();
        }
    }
}
