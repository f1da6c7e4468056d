using System.CodeDom.Compiler;
using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// BOXプロテクト設定画面
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public partial class BoxProtectionDialog : Window
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BoxProtectionDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// ユーザーレベルのチェックで操作権設定画面（パスワード）を開きます。結果はビューモデルの
		/// <c>OnPasswordOKClick</c>/<c>OnPasswordClosed</c>が受け取り、チェックはユーザーレベルの表示に戻します。
		/// </summary>
		private void OnEnableUserLevelClick(object sender, RoutedEventArgs e)
		{
			var dialog = new OperationAuthoritySettingDialog { Owner = this, DataContext = this.DataContext };
			dialog.ShowDialog();
			EnableUserLevel.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty).UpdateTarget();
		}
	}
}
