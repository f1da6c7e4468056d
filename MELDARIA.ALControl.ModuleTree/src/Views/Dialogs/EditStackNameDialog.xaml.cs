using System.Windows;
using MELDARIA.ALControl.ModuleTree.ViewModels;

namespace MELDARIA.ALControl.ModuleTree.Views.Dialogs
{
    /// <summary>
    /// スタック名編集用ダイアログ用ビュークラスです。
    /// </summary>
    public sealed partial class EditStackNameDialog
    {
        /// <summary>
        /// EditStackNameDialogクラスのコンストラクタです。
        /// </summary>
        public EditStackNameDialog()
        {
            // Loads the XAML layout; named elements are usable only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// OKボタンで、入力を確定してダイアログを閉じます。
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // The tree reads IsCommitted and Name from the view model after the dialog closes.
            ((EditStackNameDialogViewModel)this.DataContext).IsCommitted = true;
            this.DialogResult = true;
        }
    }
}
