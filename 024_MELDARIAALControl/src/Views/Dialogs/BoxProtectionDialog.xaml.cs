using System.CodeDom.Compiler;
using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// BOXプロテクト設定画面
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public partial class BoxProtectionDialog : Window
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BoxProtectionDialog()
		{
			InitializeComponent();
		}
	}
}
