/*
 * Lets the user drag a grip to change the height of a resize area when the control is docked
 * rather than hosted directly by a window. A left press on the grip captures the mouse and records
 * a start point. Each move then shifts the height by the vertical distance, and release, leaving,
 * a right click or a move without the left button ends the drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel.Composition;

using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.ALControl.ModuleContent.ViewModels;


namespace MELDARIA.ALControl.ModuleContent.Views
{
    /// <summary>
    /// ContentView.xaml の相互作用ロジック
    /// </summary>
    [Export("ContentView", typeof(ContentView))]
    public sealed partial class ContentView : UserControl
    {
        private bool m_resizeStart;
        /// <summary>
        /// Pointer position relative to the main window, updated on every move so each delta is
        /// counted from the previous move.
        /// </summary>
        private Point m_resizeStartPos;

        #region Constructors

        public ContentView()
        {
            InitializeComponent();
            this.DataContext = new ContentViewModel();
        }

        #endregion //Constructors

        #region Functions

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window wnd = Window.GetWindow(this);
            if (wnd != null)
            {
                // Removing before adding keeps a repeated Loaded from attaching the window
                // handlers twice.
                wnd.MouseMove -= m_resizeGrip_MouseMove;
                wnd.MouseMove += m_resizeGrip_MouseMove;
                wnd.MouseLeave -= m_resizeGrip_MouseLeave;
                wnd.MouseLeave += m_resizeGrip_MouseLeave;
                wnd.MouseRightButtonDown -= m_resizeGrip_MouseRightButtonDown;
                wnd.MouseRightButtonDown += m_resizeGrip_MouseRightButtonDown;
            }

            // Read as (Parent is Window) == false, so any parent other than a window counts as
            // docked.
            if (this.Parent is Window == false) //Docking mode?
            {
                m_resizeGrip.Visibility = Visibility.Visible;
                m_resizeArea.Height = Config.DockingHeight;
            }
            else
            {
                m_resizeGrip.Visibility = Visibility.Hidden;
                // NaN lets the area size itself automatically when the control fills a window.
                m_resizeArea.Height = double.NaN;
            }
        }

        private void m_resizeGrip_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture keeps move and release events coming to the grip even after the pointer
            // leaves it.
            Mouse.Capture(m_resizeGrip);
            m_resizeStart = true;

            m_resizeStartPos = e.GetPosition(Application.Current.MainWindow);
        }

        private void m_resizeGrip_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            StopResizing();
        }

        private void m_resizeGrip_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_resizeStart)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point pos = e.GetPosition(Application.Current.MainWindow);
                    double deltaY = (pos.Y - m_resizeStartPos.Y);

                    // Dragging up gives a negative delta and grows the area. For example, at
                    // height 200, moving from Y 300 to 280 gives a delta of -20 and a height of
                    // 220, provided the result stays at or above zero.
                    if (m_resizeArea.Height - deltaY >= 0) //Only positive values or zero
                    {
                        // Growing stops once the height exceeds the control's actual height minus
                        // 25; shrinking is not limited by this check.
                        if (!(deltaY < 0) || !(m_resizeArea.Height > this.ActualHeight - 25))
                        {
                            m_resizeArea.Height -= deltaY;
                        }
                    }
                    m_resizeStartPos = pos;
                }
                else
                {
                    StopResizing();
                }
            }
        }

        private void m_resizeGrip_MouseLeave(object sender, MouseEventArgs e)
        {
            StopResizing();
        }

        private void m_resizeGrip_MouseRightButtonDown(object sender, MouseEventArgs e)
        {
            StopResizing();
        }

        private void StopResizing()
        {
            if (m_resizeStart)
            {
                Mouse.Capture(m_resizeGrip, CaptureMode.None);
                m_resizeStart = false;
            }
        }

        #endregion //Functions
    }
}
