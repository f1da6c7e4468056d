using System.CodeDom.Compiler;
using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// スピーカ接続状態チェック画面
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public sealed partial class CheckConnectionDialog : Window
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CheckConnectionDialog()
		{
			InitializeComponent();
		}
	}
}
