using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Common;
using System.Windows.Threading;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.View;
using MELDARIA.CommonLib.Common;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
    /// スタック追加ウィザードダイアログ
	/// </summary>
	public sealed partial class WizardAddStackDialog : Window
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public WizardAddStackDialog()
		{
			// Loads the XAML layout; the two wizard controls and the Wizard1/Wizard2 states are
			// defined there.
			InitializeComponent();
		}
	}
}
