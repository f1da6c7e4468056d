/*
 * MEF-exported view whose constructor loads its XAML and gives each instance a new XoverViewModel
 * as DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    [Export("XoverView", typeof(XoverView))]
    public sealed partial class XoverView : UserControl
    {
        public XoverView()
        {
            this.InitializeComponent();
            this.DataContext = new XoverViewModel();
        }
    }
}
