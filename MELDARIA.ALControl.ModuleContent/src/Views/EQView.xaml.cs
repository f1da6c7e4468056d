/*
 * Code-behind that loads the EQView XAML and assigns a new EQViewModel as its data context,
 * exported under the name "EQView".
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    [Export("EQView", typeof(EQView))]
    public sealed partial class EQView : UserControl
    {
        public EQView() { InitializeComponent(); this.DataContext = new EQViewModel(); }
    }
}
