/*
 * MEF-exported status panel that builds its own StatusViewModel and switches LayoutRoot between
 * Online and Offline visual states as IsOnline changes.
 */
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows;
using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    [Export("StatusView", typeof(StatusView))]
    public sealed partial class StatusView : UserControl
    {
        public StatusView()
        {
            InitializeComponent();
            var viewModel = new StatusViewModel();
            this.DataContext = viewModel;
            // The handler is attached after the view model is created, so its starting IsOnline
            // value is never applied here; the XAML state holds until the first change
            // notification.
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "IsOnline")
                {
                    VisualStateManager.GoToElementState(LayoutRoot, viewModel.IsOnline ? "Online" : "Offline", true);
                }
            };
        }
    }
}
