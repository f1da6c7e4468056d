using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
  /// <summary>
  /// ユニット追加ダイアログのクラスです。
  /// </summary>
  public sealed partial class AddUnitDialog : Window
  {
    /// <summary>
    /// インスタンスを初期化します。
    /// </summary>
    public AddUnitDialog()
    {
      // The four host text boxes and the buttons from the XAML are built by this call.
      InitializeComponent();
    }
  }
}
