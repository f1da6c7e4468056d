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
			// Named elements and bindings declared in XAML exist only after this call, so window
			// setup has to come after it.
			InitializeComponent();
		}
	}
}
