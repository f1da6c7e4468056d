/*
 * Code-behind that loads the MuteView XAML and assigns a new MuteViewModel as its data context,
 * exported under the name "MuteView".
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    [Export("MuteView", typeof(MuteView))]
    public sealed partial class MuteView : UserControl
    {
        public MuteView() { InitializeComponent(); this.DataContext = new MuteViewModel(); }
    }

}
