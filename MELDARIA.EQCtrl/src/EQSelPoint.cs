/*
 * Shows one EQ point as a small image: its filter type's icon, or a shared focus icon while
 * selected. DataContext is the EQPointObj and EQFilterType is bound to its FilterType, so a change
 * of type goes through OnEQFilterTypeChanged to swap the icon. A left press focuses the image and
 * captures the mouse. On a Thru point it also opens a hint popup and starts a 50 ms timer, whose
 * tick starts a copy drag that carries the point object. IsEnableEdit, when false, stops the
 * capture, the drag and type-driven icon changes, and drops the context menu. Selection state is
 * set from outside through SetFocus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.EQCtrl.Properties;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl
{
    public partial class EQSelPoint : Image
    {
        /// <summary>
        /// Set only by SetFocus; when true, EQBitmapChange picks the focus icon instead of the type
        /// icon.
        /// </summary>
        protected bool m_bActive;
        private bool m_bEnableEdit = true;
        protected EQPointObj m_eqObject;
        protected Popup m_ppMessage;

        /// <summary>
        /// The change callback is how a bound FilterType change turns into a new icon.
        /// </summary>
        public static readonly DependencyProperty EQFilterTypeProperty =
            DependencyProperty.Register("EQFilterType", typeof(int), typeof(EQSelPoint),
            new FrameworkPropertyMetadata(OnEQFilterTypeChanged));

        protected static readonly EQBitmap m_bmpFocus = new EQBitmap(Properties.Resources.Focus);
        /// <summary>
        /// Indexed directly by the filter type value, which must therefore be 0 to 10; other values
        /// throw IndexOutOfRangeException. Entries 2 and 4 share the HPF image and entries 3 and 5
        /// share the LPF image. Every entry uses the same mask, while the focus icon is built
        /// without one.
        /// </summary>
        protected static readonly EQBitmap[] m_aryEQBmp = { 
			new EQBitmap(Properties.Resources.Thru, Properties.Resources.EQMask), 
			new EQBitmap(Properties.Resources.PEQ, Properties.Resources.EQMask), 
			new EQBitmap(Properties.Resources.HPF, Properties.Resources.EQMask), 
			new EQBitmap(Properties.Resources.LPF, Properties.Resources.EQMask),
			new EQBitmap(Properties.Resources.HPF, Properties.Resources.EQMask), 
			new EQBitmap(Properties.Resources.LPF, Properties.Resources.EQMask), 
			new EQBitmap(Properties.Resources.LoBst, Properties.Resources.EQMask),
			new EQBitmap(Properties.Resources.HiBst, Properties.Resources.EQMask),
			new EQBitmap(Properties.Resources.APF, Properties.Resources.EQMask),
			new EQBitmap(Properties.Resources.Notch, Properties.Resources.EQMask),
			new EQBitmap(Properties.Resources.HornEQ, Properties.Resources.EQMask)
		};

        public EQSelPoint(EQPointObj eqObject)
        {
            try
            {
                m_eqObject = eqObject;
                // The first icon comes straight from the object, because the binding below only
                // resolves once DataContext is set. An out-of-range type throws here and is logged
                // and rethrown.
                var index = eqObject.FilterType;
                this.Source = m_aryEQBmp[index].Source;
                this.Clip = m_aryEQBmp[index].Clip;
                this.Focusable = true;
                this.Stretch = Stretch.None;
                this.MouseLeftButtonDown += ImageMouseLeftButtonDown;
                this.MouseLeftButtonUp += ImageMouseLeftButtonUp;
                this.MouseRightButtonDown += ImageMouseRightButtonDown;

                // The path "FilterType" resolves against the DataContext assigned on the next
                // line.
                this.SetBinding(EQFilterTypeProperty, "FilterType");

                this.DataContext = eqObject;

                // Hint shown while a Thru point is held down. It is closed once the drag
                // finishes.
                m_ppMessage = new Popup();
                m_ppMessage.PlacementTarget = this;
                m_ppMessage.Placement = PlacementMode.Right;
                var textBlock = new TextBlock();
                textBlock.Text = Properties.Resources.IDS_MESSAGE_EQADD;
                textBlock.Background = Brushes.White;
                textBlock.Foreground = Brushes.Black;
                textBlock.FontSize = 9;
                textBlock.Padding = new Thickness(2);
                textBlock.Margin = new Thickness(1);
                m_ppMessage.Child = textBlock;
                // Placed to the right of the image, shifted 7 units right and 1 unit up.
                m_ppMessage.HorizontalOffset = 7;
                m_ppMessage.VerticalOffset = -1;
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }

        public bool IsActive
        {
            get { return m_bActive; }
        }

        public int EQFilterType
        {
            get
            {
                return Convert.ToInt32(GetValue(EQFilterTypeProperty));
            }
            set
            {
                SetValue(EQFilterTypeProperty, value);
            }
        }

        public EQPointObj EQObject
        {
            get
            {
                return m_eqObject;
            }
        }

        public bool IsEnableEdit
        {
            get
            {
                return m_bEnableEdit;
            }
            set
            {
                // Setting false removes the context menu; setting true again does not restore it.
                m_bEnableEdit = value;
                if (!m_bEnableEdit)
                {
                    ContextMenu = null;
                }
            }
        }

        /// <summary>
        /// Runs once, about 50 ms after a Thru point is pressed. The timer is stopped so the
        /// drag starts only once.
        /// </summary>
        protected void OnStartDragTimeout(object sender, EventArgs e)
        {
            try
            {
                if (!IsEnableEdit)
                {
                    return;
                }
                // Each press creates its own timer, so the sender is the timer for this press.
                var pCurrentTimeout = sender as DispatcherTimer;
                pCurrentTimeout.Stop();
                var type = m_eqObject.GetType();
                // The data is keyed by the object's runtime type, so a drop target has to ask for
                // that same type to get the point object.
                var dataObject = new DataObject(type, m_eqObject);
                // DoDragDrop blocks until the drop completes or is cancelled, so the popup below
                // closes at the end of the drag. The returned effect is not used.
                var dde = DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy);
                m_ppMessage.IsOpen = false;
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
            }
        }

        protected void ImageMouseLeftButtonDown(object sender, MouseButtonEventArgs arg)
        {
            try
            {
                // Focus is taken even when editing is disabled, so clicking still selects the
                // point; EQSelection reacts to GotFocus by making this point active.
                var image = sender as Image;
                if (image != null)
                {
                    image.Focus();
                }

                if (!IsEnableEdit)
                {
                    return;
                }
                // Capture keeps the button-up event coming to this image even if the pointer
                // leaves it.
                if (!IsMouseCaptured)
                {
                    CaptureMouse();
                }

                // Only Thru points can be dragged out to add a point elsewhere.
                if (m_eqObject.FilterKind == FILTERKIND.Thru)
                {
                    m_ppMessage.IsOpen = true;
                    var dtmrStartDrag = new DispatcherTimer();
                    dtmrStartDrag.Tick += OnStartDragTimeout;
                    // The arguments are days, hours, minutes, seconds and milliseconds, so the
                    // interval is 50 ms.
                    dtmrStartDrag.Interval = new TimeSpan(0, 0, 0, 0, 50);
                    dtmrStartDrag.Start();
                }
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
            }
        }

        protected void ImageMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsMouseCaptured)
                {
                    // Releases the capture taken on the left press.
                    ReleaseMouseCapture();
                }
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
            }
        }

        protected void ImageMouseRightButtonDown(object sender, MouseButtonEventArgs arg)
        {
            try
            {
                // A right click only focuses, so the point becomes active just as with a left
                // click.
                var image = sender as Image;
                if (image != null)
                {
                    image.Focus();
                }
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
            }
        }

        private static void OnEQFilterTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var point = d as EQSelPoint;
                if (point != null)
                {
                    // Disabled selectors keep their current icon when the type changes.
                    if (!point.IsEnableEdit)
                    {
                        return;
                    }

                    // An active selector keeps showing the focus icon, because the type only
                    // matters when it is not focused.
                    point.EQBitmapChange(point.IsActive);
                }
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
            }
        }

        public void SetFocus(bool bFocus)
        {
            // The flag is stored before redrawing so that a later type change keeps the right icon
            // choice.
            m_bActive = bFocus;
            EQBitmapChange(bFocus);
        }

        /// <summary>
        /// The focused selector shows the focus image; the others show their filter type's image.
        /// </summary>
        protected void EQBitmapChange(bool bFocus)
        {
            // For example, an unfocused selector of type 2 shows the HPF image, while a focused
            // one shows the focus image whatever its type.
            EQBitmap bmp = bFocus ? m_bmpFocus : m_aryEQBmp[EQFilterType];
            Source = bmp.Source;
            Clip = bmp.Clip;
        }
    }
}
