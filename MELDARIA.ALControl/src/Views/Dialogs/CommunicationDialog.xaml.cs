/*
 * Code-behind for the window declared in CommunicationDialog.xaml; the constructor only loads that
 * markup through InitializeComponent, and no other logic lives here.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Common;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.Views.Dialogs
{
    /// <summary>
    /// CommunicationDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CommunicationDialog : Window
    {
        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommunicationDialog()
        {
            InitializeComponent();
        }
        #endregion
    }
}
