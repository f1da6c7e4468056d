/*
 * Code-behind for a user control whose constructor only loads its XAML layout via
 * InitializeComponent.
 */
namespace MELDARIA.ALControl.Infrastructure.Views.Controls
{
    /// <summary>
    /// MuteAllControl.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class MuteAllControl : System.Windows.Controls.UserControl
    {
        public MuteAllControl()
        {
			InitializeComponent();
        }
    }
}
