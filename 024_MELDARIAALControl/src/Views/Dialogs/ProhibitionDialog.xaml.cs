using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.ViewModels;

namespace MELDARIA.ALControl.Views.Dialogs
{
    /// <summary>
    /// ProhibitionDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class ProhibitionDialog : Window
    {
        public ProhibitionDialog()
        {
            // The dialog's content and layout are defined entirely in XAML.
            InitializeComponent();
        }
    }
}
