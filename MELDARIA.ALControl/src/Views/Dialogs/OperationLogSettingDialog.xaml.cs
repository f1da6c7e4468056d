/*
 * Code-behind for the operation log setting dialog; it only loads the dialog's XAML content.
 */
using System.Windows.Controls;

namespace MELDARIA.ALControl.Views.Dialogs
{
	/// <summary>
	/// OperationLogSettingDialog.xaml の相互作用ロジック
	/// </summary>
	public sealed partial class OperationLogSettingDialog
	{
		public OperationLogSettingDialog()
		{
			this.InitializeComponent();
		}
	}
}
