using System.CodeDom.Compiler;
using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// エラーログ出力設定ダイアログ
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public sealed partial class ErrorLogSettingDialog : Window
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ErrorLogSettingDialog()
		{
			InitializeComponent();
		}
	}
}
