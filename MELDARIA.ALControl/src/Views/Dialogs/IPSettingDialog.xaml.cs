using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// IP設定変更ダイアログのコントロールクラスです。
	/// </summary>
	/// <remarks>
	/// この実装はXAMLコードビハインドです。
	/// </remarks>
	public sealed partial class IPSettingDialog : Window
	{
		/// <summary>
		/// <see cref="IPSettingDialog"/>クラスのインスタンスを初期化します。
		/// </summary>
		public IPSettingDialog()
		{
			// The XAML-defined controls of this dialog are created here, so any code-behind that
			// touches them has to come after this line.
			InitializeComponent();
		}
	}
}
