/*
 * Builds the control-selection view, exported to MEF under a named contract, and binds it to a new
 * view model.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    [Export("ControlSelectView", typeof(ControlSelectView))]
    public sealed partial class ControlSelectView : UserControl
    {
        public ControlSelectView()
        {
            this.InitializeComponent();
            // Each view instance creates its own view model, so no binding state is shared between
            // instances.
            this.DataContext = new ControlSelectViewModel();
        }
    }
}
