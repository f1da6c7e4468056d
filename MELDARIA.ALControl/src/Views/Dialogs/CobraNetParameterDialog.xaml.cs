using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// CobraNetパラメータ設定ダイアログのコントロールクラスです。
	/// </summary>
	/// <remarks>
	/// この実装はXAMLコードビハインドです。
	/// </remarks>
	public sealed partial class CobraNetParameterDialog : Window
	{
		/// <summary>
		/// <see cref="CobraNetParameterDialog"/>クラスのインスタンスを初期化します。
		/// </summary>
		public CobraNetParameterDialog()
		{
			// The XAML-defined controls of this dialog are created here, so any code-behind that
			// touches them has to come after this line.
			InitializeComponent();
		}
	}
}
