using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    [Export("RmsView", typeof(RmsView))]
    public sealed partial class RmsView : UserControl
    {
        /// <summary>
        /// Exported under the contract name "RmsView" for lookup by name.
        /// </summary>
        public RmsView() { InitializeComponent(); }
    }
}
