using System.CodeDom.Compiler;
using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// 操作権設定画面
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public sealed partial class OperationAuthoritySettingDialog : Window
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public OperationAuthoritySettingDialog()
		{
			InitializeComponent();
		}

		/// <summary>入力されたパスワードをビューモデル（<see cref="ViewModels.SecurityDialogViewModel"/>）へ渡します。</summary>
		private void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			var viewModel = this.DataContext as ViewModels.SecurityDialogViewModel;
			if (viewModel != null)
			{
				viewModel.Password = PasswordBox.Password;
				viewModel.ConfirmPassword = ConfirmPasswordBox.Password;
			}
		}
	}
}
