/*
 * Exports the view under the MEF contract name "StartupView".
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    /// <summary>
    /// StartupView.xaml の相互作用ロジック
    /// </summary>
    [Export("StartupView", typeof(StartupView))]
    public sealed partial class StartupView : UserControl
    {
        public StartupView()
        {
            InitializeComponent();
            // Each view instance gets its own new StartupViewModel as its data context.
            this.DataContext = new StartupViewModel();
        }        
    }
}
