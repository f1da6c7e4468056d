using System.CodeDom.Compiler;
using System.Windows;
using MELDARIA.WpfLib.Converters;
using MELDARIA.WpfLib.RoutedCommands;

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
	}
}
