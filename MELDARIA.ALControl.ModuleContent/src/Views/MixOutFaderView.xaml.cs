/*
 * A MEF-exported user control, keyed "MixOutFaderView", that loads its XAML and then creates its
 * own MixOutFaderViewModel as its DataContext.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// Interaction logic for "MixOutFaderView.xaml"
    /// </summary>
    [Export("MixOutFaderView", typeof(MixOutFaderView))]
    public sealed partial class MixOutFaderView : UserControl
    {
        public MixOutFaderView()
        {
            this.InitializeComponent();
            this.DataContext = new MixOutFaderViewModel();
        }
    }
}
