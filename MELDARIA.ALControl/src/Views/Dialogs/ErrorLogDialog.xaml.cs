/*
 * Code-behind of the error log window; it only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Media.Effects;

namespace MELDARIA.ALControl.Views.Dialogs
{
    /// <summary>
    /// ErrorLogDialog.xaml の相互作用ロジック 
    /// </summary>
    public sealed partial class ErrorLogDialog : Window
    {
        public ErrorLogDialog()
        {
            InitializeComponent();
        }
    }
}
