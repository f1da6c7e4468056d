/*
 * Code-behind that loads the RmsView XAML and assigns a new RmsViewModel as its data context,
 * exported under the name "RmsView".
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    [Export("RmsView", typeof(RmsView))]
    public sealed partial class RmsView : UserControl
    {
        public RmsView() { InitializeComponent(); this.DataContext = new RmsViewModel(); }
    }
}
