using System.Windows.Controls;
using System.ComponentModel.Composition;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// Interaction logic for "BandCompHighFrequencyView.xaml"
    /// </summary>
    [Export("BandCompHighFrequencyView", typeof(BandCompHighFrequencyView))]
    public sealed partial class BandCompHighFrequencyView : UserControl
    {
        /// <summary>
        /// Exported as "BandCompHighFrequencyView"; the region navigation looks this view up by that
        /// contract name.
        /// </summary>
        public BandCompHighFrequencyView()
        {
            this.InitializeComponent();
            this.DataContext = new BandCompHighFrequencyViewModel();
        }
    }
}
