using System.Windows;

namespace MELDARIA.ALControl.ModuleControl.Views.Dialogs
{
    public sealed partial class EditBundleDialog : Window
    {
        public EditBundleDialog()
        {
            // InitializeComponent loads the XAML markup; without it the window shows no content.
            this.InitializeComponent();
        }
    }
}
