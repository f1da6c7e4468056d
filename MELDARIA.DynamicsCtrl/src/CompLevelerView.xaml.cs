/*
 * Hosts name, panel and control children for a compressor-leveler. Setting CompCtrl hands the
 * object to all three children through BindObject.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.DynamicsCtrl
{
    /// <summary>
    /// Interaction logic for CompLevelerView.xaml
    /// </summary>
    public partial class CompLevelerView : UserControl
    {
        private static readonly DependencyProperty CompProperty =
            DependencyProperty.Register(
                "CompCtrl",
                typeof(Logic.CompLevelerObj),
                typeof(CompLevelerView),
                new PropertyMetadata(OnBindObjectChanged));

        public Logic.CompLevelerObj CompCtrl
        {
            get { return this.GetValue(CompProperty) as Logic.CompLevelerObj; }
            set { this.SetValue(CompProperty, value); }
        }
        public CompLevelerView()
        {
            InitializeComponent();
        }

        private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CompLevelerView view = d as CompLevelerView;
            Logic.CompLevelerObj objComp = e.NewValue as Logic.CompLevelerObj;

            // Only the view type is checked. A null value, or a value that is not a
            // CompLevelerObj, reaches the three children as null.
            if (view == null)
                return;

            view.m_CompLevelerName.BindObject(objComp);
            view.m_CompLevelerPanel.BindObject(objComp);
            view.m_CompLevelerCtrl.BindObject(objComp);
        }

    }
}
