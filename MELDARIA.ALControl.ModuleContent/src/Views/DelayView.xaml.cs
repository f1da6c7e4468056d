/*
 * Code-behind for the delay view, exported by name for composition; it loads its markup and sets a
 * new DelayViewModel as its data context.
 */
using System.ComponentModel.Composition;
using MELDARIA.ALControl.ModuleContent.ViewModels;

namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// DelayView.xaml の相互作用ロジック
    /// </summary>
    [Export("DelayView", typeof(DelayView))]
    public sealed partial class DelayView
    {
        #region Constructors

        public DelayView()
        {
            InitializeComponent();
            this.DataContext = new DelayViewModel();
        }

        #endregion //Constructors
    }
}
