using System.CodeDom.Compiler;
using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// スピーカ名称変更設定ダイアログ
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public sealed partial class EditPresetNameDialog : Window
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EditPresetNameDialog()
		{
			InitializeComponent();
		}
	}
}
