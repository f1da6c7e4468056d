/*
 * Code-behind for a WPF dialog window that only loads its XAML layout.
 */
using System.Windows;

namespace MELDARIA.ALControl.ModuleControl.Views.Dialogs
{
    public sealed partial class CobraNetSelectorDialog : Window
    {
        #region 初期化

        public CobraNetSelectorDialog()
        {
            InitializeComponent();
        }

        #endregion
    }
}
