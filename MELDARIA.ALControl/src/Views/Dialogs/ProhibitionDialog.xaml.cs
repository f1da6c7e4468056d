/*
 * Code-behind for a window whose only logic handles the user-level check box. It opens the
 * operation-authority dialog modally over itself with the same view model. Afterwards it re-reads
 * the check box's bound value, so the display matches the view model's state.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.ViewModels;

namespace MELDARIA.ALControl.Views.Dialogs
{
    /// <summary>
    /// ProhibitionDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class ProhibitionDialog : Window
    {
        public ProhibitionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ユーザーレベルのチェックで操作権設定画面（パスワード）を開きます。結果はビューモデルの
        /// <c>OnPasswordOKClick</c>/<c>OnPasswordClosed</c>が受け取り、チェックはユーザーレベルの表示に戻します。
        /// </summary>
        private void OnEnableUserLevelClick(object sender, RoutedEventArgs e)
        {
            // Sharing the DataContext lets the authority dialog bind to the same view model, and
            // Owner keeps it above this window. ShowDialog blocks until that dialog closes, so the
            // refresh below sees the outcome.
            var dialog = new OperationAuthoritySettingDialog { Owner = this, DataContext = this.DataContext };
            dialog.ShowDialog();
            EnableUserLevel.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty).UpdateTarget();
        }
    }
}
