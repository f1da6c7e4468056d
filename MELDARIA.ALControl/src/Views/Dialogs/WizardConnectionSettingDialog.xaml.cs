/*
 * Window code-behind with no logic of its own; the constructor only runs InitializeComponent to
 * build the paired XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.ALControl.Views.Dialogs
{
    //------------------------------------------------------------------------------
    /// <summary>	接続設定ダイアログ。 </summary>
    //------------------------------------------------------------------------------
    public sealed partial class WizardConnectionSettingDialog : Window
    {
        public WizardConnectionSettingDialog()
        {
            InitializeComponent();
        }
    }
}
