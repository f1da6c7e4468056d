/*
 * MEF-exported view code-behind under the contract name LpfHpfView; each instance gets its own new
 * LpfHpfViewModel as DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// Interaction logic for LpfHpfView.xaml
    /// </summary>
    [Export("LpfHpfView", typeof(LpfHpfView))]
    public sealed partial class LpfHpfView : UserControl
    {
        public LpfHpfView()
        {
            this.InitializeComponent();
            this.DataContext = new LpfHpfViewModel();
        }
    }
}
