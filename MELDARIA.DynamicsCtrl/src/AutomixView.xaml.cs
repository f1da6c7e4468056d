/*
 * Hosts an Automix control and panel. Setting AutomixCtrl to an AutomixObj passes that object to
 * both children through their BindObject methods.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.DynamicsCtrl
{
    /// <summary>
    /// Interaction logic for AutomixView.xaml
    /// </summary>
    public partial class AutomixView : UserControl
    {
        #region Properties
        
        /// <summary>
        /// The registered name "AutomixCtrl" is what XAML bindings use, not the field name.
        /// </summary>
        private static readonly DependencyProperty AutomixCtrlsProperty =
            DependencyProperty.Register(
                "AutomixCtrl",
                typeof(Logic.AutomixObj),
                typeof(AutomixView),
                new PropertyMetadata(OnBindObjectChanged));

        public Logic.AutomixObj AutomixCtrl
        {
            get { return this.GetValue(AutomixCtrlsProperty) as Logic.AutomixObj; }
            set { this.SetValue(AutomixCtrlsProperty, value); }
        }
        #endregion
        #region Construtor
        public AutomixView()
        {
            InitializeComponent();
        }
        #endregion

        private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutomixView view = d as AutomixView;
            Logic.AutomixObj objAutomix = e.NewValue as Logic.AutomixObj;

            // A null value, or a value that is not an AutomixObj, is ignored. The children then
            // keep whatever object they were bound to before.
            if (view == null || objAutomix == null)
                return;

            view.m_AutomixCtrl.BindObject(objAutomix);
            view.m_AutomixPanel.BindObject(objAutomix);
        }
    }
}
