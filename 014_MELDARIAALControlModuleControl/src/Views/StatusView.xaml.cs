using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using System.Windows;

namespace MELDARIA.ALControl.ModuleControl.Views
{
    [Export("StatusView", typeof(StatusView))]
    public sealed partial class StatusView : UserControl
    {
        /// <summary>
        /// The XAML defines Online and Offline states in the OnlineStates group; callers switch
        /// between them through VisualStateManager by those names.
        /// </summary>
        public StatusView()
        {
            InitializeComponent();
        }
    }
}
