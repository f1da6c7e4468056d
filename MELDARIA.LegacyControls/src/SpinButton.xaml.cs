using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.LegacyControls
{
    /// <summary>
    /// Up/down spin pair. Click is one routed event for both halves; the pressed half is
    /// reported as e.OriginalSource (a CLICK value), which the handlers compare against.
    /// </summary>
    public partial class SpinButton : UserControl
    {
        /// <summary>
        /// The pressed half. The parts name the two halves differently, so every name of
        /// the increasing half is UP and every name of the decreasing half is DOWN.
        /// </summary>
        public enum CLICK
        {
            UP = 0, INC = UP, INCREMENT = UP, PLUS = UP,
            DOWN = 1, DEC = DOWN, DECREMENT = DOWN, MINUS = DOWN,
        }

        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SpinButton));

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>Text shown between the two halves (none when empty).</summary>
        public static readonly DependencyProperty CenterNameProperty = DependencyProperty.Register(
            "CenterName", typeof(string), typeof(SpinButton), new PropertyMetadata(string.Empty, OnCenterNameChanged));

        public string CenterName
        {
            get { return (string)GetValue(CenterNameProperty); }
            set { SetValue(CenterNameProperty, value); }
        }

        public SpinButton()
        {
            InitializeComponent();
        }

        private static void OnCenterNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SpinButton spin = (SpinButton)d;
            string text = e.NewValue as string;
            spin.m_txtCenter.Text = text;
            spin.m_txtCenter.Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void m_btnUp_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            RaiseEvent(new RoutedEventArgs(ClickEvent, CLICK.UP));
        }

        private void m_btnDown_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            RaiseEvent(new RoutedEventArgs(ClickEvent, CLICK.DOWN));
        }
    }
}
