/*
 * A MEF-exported user control, keyed "FaderView", that loads its XAML and then sets a new
 * FaderViewModel as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// Interaction logic for "FaderView.xaml"
    /// </summary>
    [Export("FaderView", typeof(FaderView))]
    public sealed partial class FaderView : UserControl
    {
        public FaderView()
        {
            this.InitializeComponent();
            // The view model is created here, so each FaderView instance owns its own one.
            this.DataContext = new FaderViewModel();
        }
    }
}
