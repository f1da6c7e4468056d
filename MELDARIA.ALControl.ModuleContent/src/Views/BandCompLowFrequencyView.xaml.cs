/*
 * A MEF-exported user control, keyed "BandCompLowFrequencyView", that loads its XAML and then
 * creates its own BandCompLowFrequencyViewModel as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.ComponentModel.Composition;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// Interaction logic for "BandCompLowFrequencyView.xaml"
    /// </summary>
    [Export("BandCompLowFrequencyView", typeof(BandCompLowFrequencyView))]
    public sealed partial class BandCompLowFrequencyView : UserControl
    {
        public BandCompLowFrequencyView()
        {
            this.InitializeComponent();
            // Each instance of the view gets its own new view model rather than one supplied from
            // outside.
            this.DataContext = new BandCompLowFrequencyViewModel();
        }
    }
}
