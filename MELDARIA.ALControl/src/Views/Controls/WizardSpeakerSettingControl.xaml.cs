using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Views.Controls
{
	/// <summary>
	/// スピーカー設定のユーザー定義コントロール
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public sealed partial class WizardSpeakerSettingControl : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public WizardSpeakerSettingControl()
		{
			InitializeComponent();
		}
	}
}
