/*
 * Code-behind for the input meter view, exported by name for composition; it loads its markup and
 * sets a new InputMeterViewModel as its data context.
 */
using System.ComponentModel.Composition;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// InputMeterView.xaml の相互作用ロジック
    /// </summary>
    [Export("InputMeterView", typeof(InputMeterView))]
    public sealed partial class InputMeterView
    {
        #region Constructors

        public InputMeterView()
        {
            InitializeComponent();
            this.DataContext = new InputMeterViewModel();
        }

        #endregion //Constructors
    }
}
