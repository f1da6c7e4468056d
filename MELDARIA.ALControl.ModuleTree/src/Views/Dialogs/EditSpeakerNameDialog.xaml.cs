using System.Windows;
using MELDARIA.ALControl.ModuleTree.ViewModels;

namespace MELDARIA.ALControl.ModuleTree.Views.Dialogs
{
    /// <summary>
    /// スピーカー名編集用ダイアログ用ビュークラスです。
    /// </summary>
    public sealed partial class EditSpeakerNameDialog
    {
        /// <summary>
        /// EditSpeakerNameDialogクラスのコンストラクタです。
        /// </summary>
        public EditSpeakerNameDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OKボタンで、入力を確定してダイアログを閉じます。
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // The tree reads IsCommitted and Name from the view model after the dialog closes.
            ((EditSpeakerNameDialogViewModel)this.DataContext).IsCommitted = true;
            this.DialogResult = true;
        }
    }
}
