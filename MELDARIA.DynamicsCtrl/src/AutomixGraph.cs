/*
 * Draws an automix gate transfer curve as two clipped three-point paths plus a marker dot, redrawn
 * whenever the bound GateThresh, GateHysteresis or GateDepth value changes. The constructor binds
 * these properties to the DataContext. Attach makes the AutomixObj both ActiveObject and
 * DataContext, so the bindings start delivering that object's values. Each change callback then
 * reads all three values back from ActiveObject rather than from the event arguments, converts
 * them with the inherited GetGraphPoint and hands them to UpdatePath. Size changes refresh only
 * the clip rectangles, not the geometry.
 */
using System;

using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

#region - using MELDARIA original lib -
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.EQCtrl.Logic;
#endregion

namespace MELDARIA.DynamicsCtrl
{
    class AutomixGraph : DynamicsGraph
    {
        #region - dependency property -
        /// <summary>
        /// These properties have no public wrapper and exist only to receive binding updates. All
        /// three share one callback, so a change to any of them rebuilds the marker and both paths.
        /// </summary>
        private static readonly DependencyProperty GateThreshProperty =
            DependencyProperty.Register("GateThresh", typeof(int), typeof(AutomixGraph),
            new FrameworkPropertyMetadata(OnAutomixValueChanged));
        private static readonly DependencyProperty GateHysteresisProperty =
            DependencyProperty.Register("GateHysteresis", typeof(int), typeof(AutomixGraph),
            new FrameworkPropertyMetadata(OnAutomixValueChanged));
        private static readonly DependencyProperty GateDepthProperty =
            DependencyProperty.Register("GateDepth", typeof(int), typeof(AutomixGraph),
            new FrameworkPropertyMetadata(OnAutomixValueChanged));
        #endregion

        #region - property -
        public AutomixObj ActiveObject { get; private set; }
        #endregion

        #region - event -
        private void AutomixGraph_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Clipping to the control's own bounds stops segments whose mapped coordinates fall
            // outside the control from drawing over neighbouring elements.
            this.m_pathAbove.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            this.m_pathBelow.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
        }

        private static void OnAutomixValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutomixGraph obj = d as AutomixGraph;
            if (obj != null)
            {
                obj.OnAutomixValueChanged();
            }
        }
        #endregion

        #region - function -
        public AutomixGraph()
        {
            try
            {
                this.m_pathAbove = new Path();
                this.m_pathAbove.Stroke = Brushes.White;
                this.m_pathAbove.StrokeThickness = 1d;
                this.m_pathAbove.IsHitTestVisible = false;
                this.Children.Add(this.m_pathAbove);

                this.m_pathBelow = new Path();
                this.m_pathBelow.Stroke = Brushes.White;
                this.m_pathBelow.StrokeThickness = 1d;
                this.m_pathBelow.IsHitTestVisible = false;
                this.Children.Add(this.m_pathBelow);

                this.m_point = new DynamicsPoint();
                this.Children.Add(this.m_point.Shape);

                this.SizeChanged += new System.Windows.SizeChangedEventHandler(AutomixGraph_SizeChanged);

                // The paths are resolved against DataContext, so these bindings deliver values
                // only once Attach sets it.
                this.SetBinding(AutomixGraph.GateThreshProperty, "GateThresh");
                this.SetBinding(AutomixGraph.GateHysteresisProperty, "GateHysteresis");
                this.SetBinding(AutomixGraph.GateDepthProperty, "GateDepth");
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
                throw ee;
            }
        }

        public void Attach(AutomixObj obj)
        {
            // ActiveObject must be assigned before DataContext, because setting DataContext pushes
            // new values through the bindings into OnAutomixValueChanged, which dereferences
            // ActiveObject.
            this.ActiveObject = obj;

            this.DataContext = obj;

            // Replaces the constructor's white strokes with colour index 1 from the shared
            // EQSettings instance.
            this.m_pathAbove.Stroke = new SolidColorBrush(EQSettings.GetInstance().GetColor(1));
            this.m_pathBelow.Stroke = new SolidColorBrush(EQSettings.GetInstance().GetColor(1));
        }

        private void OnAutomixValueChanged()
        {
            // UpdatePoint
            m_point.Recalc(new Point(ActiveObject.GateThresh, ActiveObject.GateThresh), GetGraphPoint);

            {	//	path動かす
                // The upper path runs down the unity diagonal from (20,20) to low = thresh -
                // hysteresis, then rises vertically by depth. With thresh -40, hysteresis 5 and
                // depth 30, the points are (20,20), (-45,-45) and (-45,-15).
                Point[] pt = new Point[3];
                double dMax = 20d;
                double dLow = ActiveObject.GateThresh - ActiveObject.GateHysteresis;
                double dHigh = dLow + ActiveObject.GateDepth;
                pt[0] = GetGraphPoint(dMax, dMax);
                pt[1] = GetGraphPoint(dLow, dLow);
                pt[2] = GetGraphPoint(dLow, dHigh);

                UpdatePath(m_pathAbove, pt);
            }
            {	//	path動かす
                Point[] pt = new Point[3];
                // The lower path is the diagonal lifted by depth from the left edge up to thresh +
                // hysteresis, then drops back to the diagonal. With the same values, dEdge is -50
                // and dLow is -35, giving (-80,-50), (-35,-5) and (-35,-35), so the two vertical
                // edges sit 2 x hysteresis apart.
                double dEdge = -80 + ActiveObject.GateDepth;
                double dLow = ActiveObject.GateThresh + ActiveObject.GateHysteresis;
                double dHigh = dLow + ActiveObject.GateDepth;
                pt[0] = GetGraphPoint(-80d, dEdge);
                pt[1] = GetGraphPoint(dLow, dHigh);
                pt[2] = GetGraphPoint(dLow, dLow);

                UpdatePath(m_pathBelow, pt);
            }
        }
        #endregion

        /// <summary>
        /// Marker placed at (GateThresh, GateThresh) on the unity diagonal.
        /// </summary>
        private DynamicsPoint m_point;
        private Path m_pathAbove;
        private Path m_pathBelow;
    }
}
