using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
  /// <summary>
  /// 選択ダイアログのクラスです。
  /// </summary>
  public partial class SelectCircleDialog : Window
  {
    /// <summary>
    /// インスタンスを初期化します。
    /// </summary>
    public SelectCircleDialog()
    {
      // The OK, remove and abort buttons declared in the XAML exist only after this call.
      InitializeComponent();
    }
  }
}
