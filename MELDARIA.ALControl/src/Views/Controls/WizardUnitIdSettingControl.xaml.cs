/*
 * Code-behind for a setup wizard control that only loads its XAML through InitializeComponent and
 * adds no logic of its own.
 */
using MELDARIA.ALControl.ViewModels;

namespace MELDARIA.ALControl.Views.Controls
{
    /// <summary>セットアップ ウィザードのユニット ID 設定コントロールです。</summary>
    public sealed partial class WizardUnitIdSettingControl
    {
        /// <summary><see cref="WizardUnitIdSettingControl"/>クラスの新しいインスタンスを初期化します。</summary>
        public WizardUnitIdSettingControl()
        {
            InitializeComponent();
        }
    }
}
