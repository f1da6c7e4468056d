using System.Windows.Controls;

namespace MELDARIA.ALControl.Views.Controls
{
  /// <summary>
  /// 機器の IP アドレス設定を行うウィザード用コントロールのクラスです。
  /// </summary>
  public sealed partial class WizardMachineIpSettingControl : UserControl
  {
    /// <summary>
    /// インスタンスを初期化します。
    /// </summary>
    public WizardMachineIpSettingControl()
    {
      // The named elements in the XAML are created here, so they are null until this call returns.
      InitializeComponent();
    }
  }
}
