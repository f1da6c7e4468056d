using System.Windows;

namespace MELDARIA.ALControl.ModuleControl.Views.Dialogs
{
    /// <summary>
    /// SteeringSettingDialog の相互作用ロジック
    /// </summary>
    public partial class SteeringSettingDialog : Window
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SteeringSettingDialog()
        {
            // The dialog has no code-behind logic; its content and bindings all come from the
            // XAML.
            InitializeComponent();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // The unit is written back when the dialog closes (the view model's unload handler).
            ((ViewModels.SteeringSettingDialogViewModel)this.DataContext).OnOk();
            this.DialogResult = true;
        }
    }
}
