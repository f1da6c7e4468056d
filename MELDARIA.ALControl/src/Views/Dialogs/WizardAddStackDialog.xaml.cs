/*
 * Code-behind for a two-page add-stack wizard window. The Next and Return click handlers both call
 * ShowPage, which swaps which page control and buttons are visible and moves m_DockPanel to the
 * matching visual state.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Common;
using System.Windows.Threading;
using MELDARIA.ALControl.Infrastructure.Properties;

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
			InitializeComponent();
		}

		/// <summary>[次へ]: スピーカー名の画面（Wizard2）を表示します。</summary>
		private void OnNextClick(object sender, RoutedEventArgs e)
		{
			ShowPage(false);
		}

		/// <summary>[戻る]: スタック名の画面（Wizard1）に戻ります。</summary>
		private void OnReturnClick(object sender, RoutedEventArgs e)
		{
			ShowPage(true);
		}

		/// <summary>
		/// Passing true shows page one with only Next, and false shows page two with Return and OK.
		/// GoToElementState switches states without transitions.
		/// </summary>
		private void ShowPage(bool isFirst)
		{
			addStackWizard100Control.Visibility = isFirst ? Visibility.Visible : Visibility.Collapsed;
			addStackWizard101Control.Visibility = isFirst ? Visibility.Collapsed : Visibility.Visible;
			m_btnNext.Visibility = isFirst ? Visibility.Visible : Visibility.Collapsed;
			m_btnReturn.Visibility = isFirst ? Visibility.Collapsed : Visibility.Visible;
			m_btnOK.Visibility = isFirst ? Visibility.Collapsed : Visibility.Visible;
			VisualStateManager.GoToElementState(m_DockPanel, isFirst ? "Wizard1" : "Wizard2", false);
		}
	}
}
