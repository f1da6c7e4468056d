using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.ALControl.Views.Controls
{
	/// <summary>
	/// ファームウェアバージョンチェック画面のコントロールクラスです。
	/// </summary>
	/// <remarks>
	/// この実装はXAMLコードビハインドです。
	/// </remarks>
	public sealed partial class WizardFirmwareVersionCheckControl : UserControl
	{
		/// <summary>
		/// <see cref="WizardFirmwareVersionCheckControl"/>クラスのインスタンスを初期化します。
		/// </summary>
		public WizardFirmwareVersionCheckControl()
		{
			// InitializeComponent loads the XAML tree, so named elements can only be used after
			// this call returns.
			InitializeComponent();
		}
	}
}
