/*
 * Window code-behind that copies the password box's text into UserChangeDialogViewModel.Password
 * each time OnPasswordChanged runs.
 */
using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// ユーザー登録画面のコントロールクラスです。
	/// </summary>
	/// <remarks>
	/// この実装はXAMLコードビハインドです。
	/// </remarks>
	public sealed partial class UserChangeDialog : Window
	{
		/// <summary>
		/// <see cref="UserChangeDialog"/>クラスのインスタンスを初期化します。
		/// </summary>
		public UserChangeDialog()
		{
			InitializeComponent();
		}

		/// <summary>入力されたパスワードをビューモデル（<see cref="ViewModels.UserChangeDialogViewModel"/>）へ渡します。</summary>
		private void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			// If the DataContext is null or another type, the password is not passed on.
			var viewModel = this.DataContext as ViewModels.UserChangeDialogViewModel;
			if (viewModel != null)
			{
				viewModel.Password = PasswordBox.Password;
			}
		}
	}
}
