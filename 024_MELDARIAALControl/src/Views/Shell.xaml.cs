using System.ComponentModel.Composition;
using System.Windows;

namespace MELDARIA.ALControl.Views
{
    /// <summary>
    /// Shell.xaml の相互作用ロジック
    /// </summary>
    [Export]
    public sealed partial class Shell : Window
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public Shell()
        {
            // Builds the menus and the four named regions that views are placed into.
            this.InitializeComponent();
        }
    }
}
