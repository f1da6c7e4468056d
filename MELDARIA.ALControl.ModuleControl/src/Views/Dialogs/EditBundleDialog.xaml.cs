using System.Windows;
using MELDARIA.ALControl.ModuleControl.ViewModels;

namespace MELDARIA.ALControl.ModuleControl.Views.Dialogs
{
    public sealed partial class EditBundleDialog : Window
    {
        public EditBundleDialog()
        {
            // InitializeComponent loads the XAML markup; without it the window shows no content.
            this.InitializeComponent();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // The edit is committed when the dialog closes (the view model's unload handler).
            ((EditBundleDialogViewModel)this.DataContext).OnOk();
            this.DialogResult = true;
        }
    }
}
