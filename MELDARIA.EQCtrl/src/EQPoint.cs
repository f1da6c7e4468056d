/*
 * Shows one equalizer point as a WPF Image on a graph canvas, bound to an EQPointObj whose
 * frequency and gain place the image and whose filter type and on/off state pick its bitmap. A
 * change of the bound EQValue queues one repositioning pass on the dispatcher, and filter type or
 * on/off changes swap the bitmap. Dragging moves the point, or changes Q when the press starts in
 * the left strip of a Q-selectable active point. The wheel and the arrow and page keys step
 * frequency, gain and Q on the object. Hovering starts a short timer that takes keyboard focus,
 * and SetFocus marks the point active, raises it above its siblings and reports it to the channel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Properties;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// Derives from Image so that the Source and Clip taken from the bitmap tables draw the marker,
    /// and the canvas Left/Top attached properties position it.
    /// </summary>
    public class EQPoint : Image
    {
        /// <summary>
        /// Only the change matters: the callback calls Update, which queues a coalesced CalcRect,
        /// and the stored value itself is not read anywhere in this class.
        /// </summary>
        public static readonly DependencyProperty EQValueProperty =
          DependencyProperty.Register("EQValue",
                                      typeof(uint),
                                      typeof(EQPoint),
                                      new FrameworkPropertyMetadata(
                                        new PropertyChangedCallback(OnEQValueChanged)));

        /// <summary>
        /// Bound to the object's FilterType; a change reselects the bitmap using the current active
        /// state, so an active point shows the new filter shape right away.
        /// </summary>
        public static readonly DependencyProperty EQFilterTypeProperty =
          DependencyProperty.Register("EQFilterType",
                                      typeof(int),
                                      typeof(EQPoint),
                                      new FrameworkPropertyMetadata(
                                        new PropertyChangedCallback(OnEQFilterTypeChanged)));

        /// <summary>
        /// Bound to IsFilterOn; a change switches between the on and off bitmap tables at the same
        /// index.
        /// </summary>
        public static readonly DependencyProperty EQFilterOnOffProperty =
          DependencyProperty.Register("EQFilterOnOff",
                                      typeof(bool),
                                      typeof(EQPoint),
                                      new FrameworkPropertyMetadata(
                                        new PropertyChangedCallback(OnEQFilterOnOffChanged)));

        /// <summary>
        /// Indexed by filter type while the point is active; the last entry is the small marker
        /// used while inactive. CalcRect and GetCenter take the image size from entry 0 for every
        /// index.
        /// </summary>
        private static readonly EQBitmap[] m_aryEQBmp = new EQBitmap[]
        {
          new EQBitmap(Properties.Resources.Thru, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.PEQ_1Q, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.HPF, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.LPF, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.HPF_1Q, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.LPF_1Q, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.LoBst, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.HiBst, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.APF_1Q, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.Notch_1Q, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.HornEQ, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.SmallPoint, Properties.Resources.EQMask)
        };
        /// <summary>
        /// Parallel to the on table with the same length and order, so any index from GetImageIndex
        /// must be valid in both; used when the filter is off.
        /// </summary>
        private static readonly EQBitmap[] m_aryEQOffBmp = new EQBitmap[]
        {
          new EQBitmap(Properties.Resources.Thru, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.PEQ_1Q_OFF, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.HPF_OFF, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.LPF_OFF, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.HPF_1Q_OFF, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.LPF_1Q_OFF, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.LoBst_OFF, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.HiBst_OFF, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.APF_1Q_OFF, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.Notch_1Q_OFF, Properties.Resources.EQMask_1Q),
          new EQBitmap(Properties.Resources.HornEQ_OFF, Properties.Resources.EQMask),
          new EQBitmap(Properties.Resources.SmallPoint_OFF, Properties.Resources.EQMask)
        };

        /// <summary>
        /// Press position relative to the image; during a move drag, subtracting it from the canvas
        /// position keeps the grabbed pixel under the pointer.
        /// </summary>
        protected Point m_ptBegin;
        /// <summary>
        /// Canvas position of the last Q step that SetQIndex accepted; because it only advances on
        /// success, movement that was rejected keeps accumulating into the next delta.
        /// </summary>
        protected Point m_ptPrev;          // for Q control
        /// <summary>
        /// 0 means no drag, 1 means moving frequency/gain, 2 means adjusting Q; it is reset on
        /// mouse up and when CalcRect hides a captured point.
        /// </summary>
        protected int m_nDragMode;

        /// <summary>
        /// Two slots, but the constructor fills only slot 0; EQObject and GetObject() read slot 0,
        /// and GetObject(int) with index 1 returns null here.
        /// </summary>
        protected EQPointObj[] m_aryEQObject;
        protected EQChnl m_eqChnl;

        /// <summary>
        /// Set only by SetFocus; it selects the full filter bitmap over the small marker and turns
        /// on the 7-unit left offset for Q-selectable points.
        /// </summary>
        protected bool m_bActive = false;

        /// <summary>
        /// Guarded by lock(this) so that any number of Update calls before the dispatcher runs
        /// produce a single UpdateCore.
        /// </summary>
        private bool m_updatePending = false;

        public EQPoint(EQChnl eqChnl, EQPointObj eqObject)
        {
            try
            {
                m_aryEQObject = new EQPointObj[2];      // 1要素目＝０、２要素目＝１はとりあえず予約しておく
                m_aryEQObject[0] = eqObject;

                m_eqChnl = eqChnl;

                AllowDrop = false;
                // The binding paths resolve against the DataContext assigned below, so the change
                // callbacks can fire as soon as that assignment happens.
                SetBinding(EQValueProperty, "EQValue");
                SetBinding(EQFilterTypeProperty, "FilterType");
                SetBinding(EQFilterOnOffProperty, "IsFilterOn");
                DataContext = eqObject;
                Focusable = true;

                QueryCursor += new QueryCursorEventHandler(QueryCursorEventHandler);

                // Starts inactive, showing the small marker, or hidden when the filter kind is 0
                // or the object reports itself invisible.
                EQBitmapChange(false);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The exception is logged and then passed on, so a failed construction still
                // reaches the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Falls back to kind 0 when detached; EQBitmapChange treats kind 0 as a point that must be
        /// hidden.
        /// </summary>
        public MELDARIA.EQCtrl.Logic.FILTERKIND FilterKind
        {
            get
            {
                if (EQObject != null)
                {
                    return EQObject.FilterKind;
                }

                return (FILTERKIND)0;
            }
        }

        public int FilterType
        {
            get
            {
                if (EQObject != null)
                {
                    return EQObject.FilterType;
                }

                return 0;
            }
        }

        public double Freq
        {
            get
            {
                if (EQObject != null)
                {
                    return EQObject.Freq;
                }

                // Fallback frequency used only when no object is attached.
                return 1000.0;
            }
        }

        public double Gain
        {
            get
            {
                if (EQObject != null)
                {
                    return EQObject.Gain;
                }

                return 0.0;
            }
        }

        public bool IsFilterOn
        {
            get
            {
                if (EQObject != null)
                {
                    return EQObject.IsFilterOn;
                }

                return false;
            }
        }

        public bool IsActive
        {
            get
            {
                return m_bActive;
            }
        }

        public uint EQValue
        {
            get
            {
                return ((uint)GetValue(EQValueProperty));
            }
            set
            {
                SetValue(EQValueProperty, value);
            }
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
        public bool EQFilterOnOff
        {
            get
            {
                return Convert.ToBoolean(GetValue(EQFilterOnOffProperty));
            }
            set
            {
                SetValue(EQFilterOnOffProperty, value);
            }
        }

        /// <summary>
        /// Null after Detach or if the array is empty; most other members dereference this without
        /// a check.
        /// </summary>
        public EQPointObj EQObject
        {
            get
            {
                if (m_aryEQObject != null && m_aryEQObject.Length > 0)
                {
                    return m_aryEQObject[0];
                }

                return null;
            }
        }

        public EQChnl eqChnl
        {
            get
            {
                return m_eqChnl;
            }
        }

        public static readonly DependencyProperty EQFocusProperty =
          DependencyProperty.Register("EQFocus",
                                      typeof(bool),
                                      typeof(EQPoint));
        public bool EQFocus
        {
            get
            {
                return Convert.ToBoolean(GetValue(EQFocusProperty));
            }
            set
            {
                SetValue(EQFocusProperty, value);
            }
        }

        #region オーバーライド

        /// <summary>
        /// Repositions only, and leaves the bitmap unchanged; Update defers the work so bursts of
        /// value changes cost one layout pass.
        /// </summary>
        private static void OnEQValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EQPoint eqPoint = d as EQPoint;
            if (eqPoint != null)
            {
                eqPoint.Update();
            }
        }

        private static void OnEQFilterTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                EQPoint eqPoint = d as EQPoint;
                if (eqPoint != null)
                {
                    // Forces visibility before choosing the bitmap; if EQBitmapChange decides to
                    // hide, its collapse is queued and lands after this.
                    if (!eqPoint.IsFocused && !eqPoint.IsVisible)
                    {
                        eqPoint.Visibility = Visibility.Visible;
                    }

                    eqPoint.EQBitmapChange(eqPoint.IsActive);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private static void OnEQFilterOnOffChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                EQPoint eqPoint = d as EQPoint;
                if (eqPoint != null)
                {
                    if (!eqPoint.IsFocused && !eqPoint.IsVisible)
                    {
                        eqPoint.Visibility = Visibility.Visible;
                    }

                    eqPoint.EQBitmapChange(eqPoint.IsActive);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        // マウスイベント
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                // Editing is gated here, and move and up need a capture that only this press
                // creates, so a locked point cannot be dragged.
                if (IsEnableEdit() == false)
                {
                    return;
                }

                if (!IsMouseCaptured)
                {
                    m_ptBegin = e.GetPosition(this);
                    m_nDragMode = 1;
                    // The 7.0 strip matches the offset CalcRect subtracts from Left for an active
                    // Q-selectable point. Only this Q mode marks the event handled; a move press
                    // keeps routing to the parent.
                    if (EQObject.IsSelectableQ() && m_ptBegin.X < 7.0)
                    {
                        m_nDragMode = 2;
                        Canvas canvas = Parent as Canvas;
                        if (canvas != null)
                        {
                            m_ptPrev = e.GetPosition(canvas);
                        }
                        e.Handled = true;
                    }

                    // Capture keeps move and up events coming after the pointer leaves the small
                    // image, and Focus lets the key handler act on this point.
                    CaptureMouse();
                    Focus();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                if (IsMouseCaptured)
                {
                    Canvas canvas = Parent as Canvas;
                    if (canvas != null)
                    {
                        Point ptNew = e.GetPosition(canvas);
                        if (m_nDragMode == 1)
                        {
                            // Example: pressed at (10, 8) inside the image with the pointer now at
                            // canvas (200, 150) gives Left 190 and Top 142.
                            SetValue(Canvas.LeftProperty, ptNew.X - m_ptBegin.X);
                            SetValue(Canvas.TopProperty, ptNew.Y - m_ptBegin.Y);
                            Point ptCenter = GetCenter();
                            // SetPos stores the clamped frequency and gain and then runs CalcRect,
                            // so the image snaps to where the stored values plot rather than
                            // staying under the raw pointer.
                            if (SetPos(ptCenter) == false)
                            {
                                e.Handled = true;
                            }
                        }
                        else if (m_nDragMode == 2)
                        {
                            e.Handled = true;
                            GraphWnd graphWnd = Parent as GraphWnd;
                            if (graphWnd != null)
                            {
                                // Upward motion gives a positive delta. Example: prev Y 100 and
                                // new Y 95 give +5, and with negative gain that becomes -5, so
                                // dragging up moves the Q index the other way for cuts than for
                                // boosts.
                                int nDelta = Convert.ToInt32(m_ptPrev.Y - ptNew.Y);
                                if (Gain < 0.0)
                                {
                                    nDelta *= -1;
                                }
                                int nIndex = EQObject.GetQIndex();
                                if (EQObject.SetQIndex(nIndex + nDelta))
                                {
                                    m_ptPrev.Y = ptNew.Y;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            try
            {
                if (IsMouseCaptured)
                {
                    ReleaseMouseCapture();

                    // A Q drag consumes its mouse up; a move drag lets it continue to the parent.
                    if (m_nDragMode > 1)
                    {
                        e.Handled = true;
                    }

                    m_nDragMode = 0;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsEnableEdit() == false)
            {
                return;
            }

            // Integer division truncates toward zero: a standard notch of 120 gives 2 steps, -120
            // gives -2, and any delta smaller than 50 in size does nothing.
            int nRoll = e.Delta / 50;
            // Rolling toward the user (negative delta) raises Q; rolling away lowers it, matching
            // Page Up/Page Down below.
            while (nRoll < 0)
            {
                EQObject.IncQ();
                nRoll++;
            }
            while (nRoll-- > 0)
            {
                EQObject.DecQ();
            }
        }

        // キーボードイベント
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (IsEnableEdit() == false)
            {
                return;
            }

            // Marking these keys handled first stops them from moving focus or scrolling a parent
            // while they edit the point.
            switch (e.Key)
            {
                case Key.Prior:
                case Key.Next:
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                    e.Handled = true;
                    break;
            }

            switch (e.Key)
            {
                case Key.Left:
                    EQObject.DecFreq();
                    break;
                case Key.Up:
                    EQObject.IncGain();
                    break;
                case Key.Right:
                    EQObject.IncFreq();
                    break;
                case Key.Down:
                    EQObject.DecGain();
                    break;
                case Key.Prior:
                    EQObject.DecQ();
                    break;
                case Key.Next:
                    EQObject.IncQ();
                    break;
            }
        }

        // フォーカス管理
        protected void QueryCursorEventHandler(object sender, QueryCursorEventArgs e)
        {
            try
            {
                // QueryCursor fires repeatedly as the pointer moves, so each call starts its own
                // timer; each timer stops itself on its first tick, making it fire once.
                var _timer = new DispatcherTimer();
                _timer.Tick += new EventHandler(this.OnFocusTimeout);
                _timer.Interval = new TimeSpan(
                        0, 0, 0, 0, 200);
                _timer.Start();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Focus is taken only if the pointer is still inside the image after the interval, so
        /// passing over a point does not steal focus.
        /// </summary>
        protected virtual void OnFocusTimeout(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer _timer = sender as DispatcherTimer;
                _timer.Stop();

                Point pt = Mouse.GetPosition(this);
                // The range is half-open: X must lie in [0, ActualWidth), and the same holds for Y
                // below.
                if (pt.X < 0 || pt.X >= ActualWidth)
                {
                    return;
                }
                if (pt.Y < 0 || pt.Y >= ActualHeight)
                {
                    return;
                }

                Focus();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        /// <summary>
        /// After this, EQObject returns null, and members that dereference it, such as GetObject,
        /// IsEnableEdit and the edit handlers, must not be called.
        /// </summary>
        public void Detach()
        {
            m_eqChnl = null;
            m_aryEQObject = null;
        }

        /// <summary>
        /// The active index is the raw filter type, so it must lie within the bitmap tables; the
        /// inactive index is the last entry, the small marker.
        /// </summary>
        protected virtual int GetImageIndex(bool bFocus)
        {
            if (bFocus)
            {
                return EQObject.FilterType;
            }

            return m_aryEQBmp.Length - 1;
        }

        public virtual void CalcRect()
        {
            GraphWnd graphWnd = Parent as GraphWnd;
            if (graphWnd != null)
            {
                // Half of the image width less one, so the plot point falls on the centre pixel;
                // for a width of 15 this gives 7.
                double nDelta = (m_aryEQBmp[0].Source.Width - 1) / 2.0;
                double nCanvasDelta = 0;
                if (IsActive && EQObject.IsSelectableQ())
                {
                    nCanvasDelta = 7.0;
                }
                Point pt = graphWnd.GetGraphPoint(EQObject.Freq, EQObject.Gain);
                // Shown only when the plot point lies on the graph or within half an image beyond
                // its right or bottom edge; only Top and Left of the rect are read.
                if (pt.X >= 0 && pt.X - nDelta < graphWnd.ActualWidth &&
                    pt.Y >= 0 && pt.Y - nDelta < graphWnd.ActualHeight)
                {
                    // 基準点は画像の中心（中心点が Q, Freq, Gain のプロット点）
                    Rect rect = new Rect(pt.X - nDelta, pt.Y - nDelta,
                                         pt.X + nDelta, pt.Y + nDelta);
                    SetValue(Canvas.TopProperty, rect.Top);
                    SetValue(Canvas.LeftProperty, rect.Left - nCanvasDelta);
                    Visibility = Visibility.Visible;
                }
                else
                {
                    // Hiding a point that is being dragged releases the capture and ends the drag,
                    // so no further moves target an invisible image.
                    if (IsMouseCaptured)
                    {
                        ReleaseMouseCapture();
                        m_nDragMode = 0;
                    }
                    Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Inverse of the placement in CalcRect. Example: width 15, active and Q-selectable, Left
        /// 93 gives a centre X of 93 + 7 + 7 = 107.
        /// </summary>
        public virtual Point GetCenter()
        {
            double nDelta = (m_aryEQBmp[0].Source.Width - 1) / 2.0;
            double nCanvasDelta = 0;

            if (IsActive && EQObject.IsSelectableQ())
            {
                nCanvasDelta = 7.0;
            }

            return new Point((Double)GetValue(Canvas.LeftProperty) + nCanvasDelta + nDelta,
                             (Double)GetValue(Canvas.TopProperty) + nDelta);
        }

        public virtual void Update()
        {
            lock (this)
            {
                if (m_updatePending)
                {
                    return;
                }
                m_updatePending = true;

                // Posting to the application dispatcher lets Update be called from any thread
                // while UpdateCore runs on the UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(UpdateCore));
            }
        }

        private void UpdateCore()
        {
            lock (this)
            {
                // The flag is cleared before the work runs, so changes that arrive during
                // UpdateProc queue another pass instead of being lost.
                m_updatePending = false;
            }

            UpdateProc();
        }

        /// <summary>
        /// Override point for subclasses; the base version only repositions the image.
        /// </summary>
        protected virtual void UpdateProc()
        {
            CalcRect();
        }

        /// <summary>
        /// ptNew is the image centre in canvas coordinates; GraphWnd converts it to frequency and
        /// gain.
        /// </summary>
        public virtual bool SetPos(Point ptNew)
        {
            GraphWnd graphWnd = Parent as GraphWnd;
            if (graphWnd == null)
            {
                return false;
            }

            double dFreq = 0;
            double dGain = 0;

            graphWnd.GetPos(out dFreq, out dGain, ptNew);

            double dPos1 = 0;
            double dPos2 = 0;
            graphWnd.GetXRange(out dPos1, out dPos2);

            // Frequency is clamped into [dPos1, dPos2] from the X range, and gain into the Y range
            // below, so dragging past an edge pins the value there.
            if (dFreq < dPos1)
            {
                dFreq = dPos1;
            }
            else if (dFreq > dPos2)
            {
                dFreq = dPos2;
            }

            graphWnd.GetYRange(out dPos1, out dPos2);

            if (dGain < dPos1)
            {
                dGain = dPos1;
            }
            else if (dGain > dPos2)
            {
                dGain = dPos2;
            }

            bool bRetc = EQObject.SetFreqGain(dFreq, dGain);

            // Runs even when SetFreqGain returns false, so the image returns to the plot of the
            // values that were actually stored.
            CalcRect();

            return bRetc;
        }

        public virtual bool SetXPos(int nXPos)
        {
            GraphWnd graphWnd = Parent as GraphWnd;
            if (graphWnd == null)
            {
                return false;
            }

            double dFreq = 0;
            double dGain = 0;

            // Only the X coordinate matters; the gain that GetPos derives from Y 0 is discarded
            // and only frequency is set.
            graphWnd.GetPos(out dFreq, out dGain, new Point(nXPos, 0));

            double dPos1 = 0;
            double dPos2 = 0;
            graphWnd.GetXRange(out dPos1, out dPos2);

            if (dFreq < dPos1)
            {
                dFreq = dPos1;
            }
            else if (dFreq > dPos2)
            {
                dFreq = dPos2;
            }

            bool bRetc = EQObject.SetFreq(dFreq);

            CalcRect();

            return bRetc;
        }

        public virtual bool SetFreqGain(double dFreq, double dGain)
        {
            // Unlike SetPos, it does not reposition the image here.
            return EQObject.SetFreqGain(dFreq, dGain);
        }

        #region ユーザー操作受付判定

        /// <summary>
        /// Checked by mouse down, wheel and key handling before any edit reaches the object.
        /// </summary>
        public virtual Boolean IsEnableEdit()
        {
            return EQObject.IsEnableEdit();
        }

        public void EnableEdit(bool bEditEnabled)
        {
            EQObject.EnableEdit(bEditEnabled);
        }

        #endregion

        public void SetFocus(bool bFocus)
        {
            // Losing focus only clears the flag and shows the small marker; the channel is told
            // only when the point gains focus.
            m_bActive = bFocus;

            EQBitmapChange(bFocus);

            if (bFocus)
            {
                Canvas canvas = Parent as Canvas;
                if (canvas != null)
                {
                    // EQ点をAキャンバスの最上位に移動
                    canvas.Children.Remove(this);
                    // Removing and re-adding the point places it last among the canvas children,
                    // so it draws above points with the same ZIndex.
                    canvas.Children.Add(this);
                }

                if (m_eqChnl != null)
                {
                    m_eqChnl.SetActivePoint(this);
                }
            }
        }

        /// <summary>
        /// Queued by EQBitmapChange so that the collapse happens after any synchronous Visible set
        /// by the property callbacks.
        /// </summary>
        private void SetInvisibleAsync()
        {
            try
            {
                Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        protected virtual void EQBitmapChange(bool bFocus)
        {
            // Kind 0 or an object that reports itself invisible hides the point. GetObject reads
            // slot 0 directly, so this needs the object to be attached.
            if (FilterKind == (FILTERKIND)0 ||
                !GetObject().IsVisible())
            {
                // Uses the current thread's dispatcher at Normal priority, so the collapse runs
                // later on the thread that made the change.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                    new Action(SetInvisibleAsync),
                    System.Windows.Threading.DispatcherPriority.Normal);
            }
            else
            {
                Visibility = Visibility.Visible;
                int nIndex = GetImageIndex(bFocus);
                // The on and off tables share indexes, so the same filter type chooses the
                // matching bright or dimmed image and its clip mask.
                if (IsFilterOn)
                {
                    Source = m_aryEQBmp[nIndex].Source;
                    Clip = m_aryEQBmp[nIndex].Clip;
                }
                else
                {
                    Source = m_aryEQOffBmp[nIndex].Source;
                    Clip = m_aryEQOffBmp[nIndex].Clip;
                }

                // Re-places the image for the new bitmap and may collapse it again if its plot
                // point lies off the graph.
                CalcRect();
            }
        }

        public EQPointObj GetObject()
        {
            return m_aryEQObject[0];
        }
        /// <summary>
        /// Reads the array without a bounds check; index 1 is only reserved and is null as
        /// constructed.
        /// </summary>
        public EQPointObj GetObject(int nIndex)
        {
            return m_aryEQObject[nIndex];
        }
    }
}
