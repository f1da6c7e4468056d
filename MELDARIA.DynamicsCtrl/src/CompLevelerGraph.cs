/*
 * Draws a compressor transfer curve: a marker at the threshold knee, a curve without make-up gain,
 * and the same curve shifted up by CompGain. The constructor binds six properties to the
 * DataContext. Attach sets the CompLevelerObj as ActiveObject and DataContext and then forces one
 * redraw. Every bound change funnels into OnCompValueChanged, which rebuilds both paths from
 * ActiveObject. TypeNo, LevelerTargetLevel and LevelerMaxGain trigger a redraw, but only
 * threshold, ratio and gain enter the calculation. Size changes only refresh the clip rectangles.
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
    public class CompLevelerGraph : DynamicsGraph
    {
        #region - dependency property -
        /// <summary>
        /// TypeNo is registered with the enum type and the rest as int, so the bound source
        /// properties must convert to these types.
        /// </summary>
        private static readonly DependencyProperty TypeNoProperty =
            DependencyProperty.Register("TypeNo", typeof(CompLevelerObj.CompLevelerTypeNo), typeof(CompLevelerGraph),
            new FrameworkPropertyMetadata(OnCompValueChanged));
        private static readonly DependencyProperty CompThreshProperty =
            DependencyProperty.Register("CompThresh", typeof(int), typeof(CompLevelerGraph),
            new FrameworkPropertyMetadata(OnCompValueChanged));
        private static readonly DependencyProperty CompRatioProperty =
            DependencyProperty.Register("CompRatio", typeof(int), typeof(CompLevelerGraph),
            new FrameworkPropertyMetadata(OnCompValueChanged));
        private static readonly DependencyProperty CompGainProperty =
            DependencyProperty.Register("CompGain", typeof(int), typeof(CompLevelerGraph),
            new FrameworkPropertyMetadata(OnCompValueChanged));
        private static readonly DependencyProperty LevelerTargetLevelProperty =
            DependencyProperty.Register("LevelerTargetLevel", typeof(int), typeof(CompLevelerGraph),
            new FrameworkPropertyMetadata(OnCompValueChanged));
        private static readonly DependencyProperty LevelerMaxGainProperty =
            DependencyProperty.Register("LevelerMaxGain", typeof(int), typeof(CompLevelerGraph),
            new FrameworkPropertyMetadata(OnCompValueChanged));
        #endregion

        #region - property -
        public CompLevelerObj ActiveObject { get; private set; }
        #endregion

        #region - event -
        private void CompLevelerGraph_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both paths are clipped to the control so that points mapped past its edges are not
            // drawn outside it.
            this.m_pathNonGain.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            this.m_pathGain.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
        }

        private static void OnCompValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CompLevelerGraph obj = d as CompLevelerGraph;
            if (obj != null)
            {
                obj.OnCompValueChanged();
            }
        }
        #endregion

        #region - function -
        public CompLevelerGraph()
        {
            try
            {
                this.m_pathNonGain = new Path();
                this.m_pathNonGain.Stroke = Brushes.WhiteSmoke;
                this.m_pathNonGain.StrokeThickness = 1d;
                this.m_pathNonGain.IsHitTestVisible = false;
                this.Children.Add(this.m_pathNonGain);

                this.m_pathGain = new Path();
                this.m_pathGain.Stroke = Brushes.WhiteSmoke;
                this.m_pathGain.StrokeThickness = 1d;
                this.m_pathGain.IsHitTestVisible = false;
                this.Children.Add(this.m_pathGain);

                this.m_point = new DynamicsPoint();
                this.Children.Add(this.m_point.Shape);

                this.SizeChanged += new System.Windows.SizeChangedEventHandler(CompLevelerGraph_SizeChanged);

                this.SetBinding(CompLevelerGraph.TypeNoProperty, "TypeNo");
                this.SetBinding(CompLevelerGraph.CompThreshProperty, "CompThresh");
                this.SetBinding(CompLevelerGraph.CompRatioProperty, "CompRatio");
                this.SetBinding(CompLevelerGraph.CompGainProperty, "CompGain");
                this.SetBinding(CompLevelerGraph.LevelerTargetLevelProperty, "LevelerTargetLevel");
                this.SetBinding(CompLevelerGraph.LevelerMaxGainProperty, "LevelerMaxGain");
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
                throw ee;
            }
		}

        public void Attach(CompLevelerObj obj)
        {
            // ActiveObject is set before DataContext so that callbacks raised by the rebinding see
            // the new object. For null, both are cleared and the method returns, leaving the
            // strokes and the last drawn paths unchanged.
            this.ActiveObject = obj;

            this.DataContext = obj;

            if (obj == null)
            {
                return;
            }

            this.m_pathNonGain.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Red);
            this.m_pathGain.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Red);

            // Property-changed callbacks fire only when a value actually differs, so attaching an
            // object whose values equal the current ones, for example the defaults, would
            // otherwise draw nothing.
            OnCompValueChanged();
        }

        private void OnCompValueChanged()
        {
            // Covers the callbacks that fire when DataContext is null, such as after Attach(null),
            // when the bindings fall back to defaults.
            if (this.ActiveObject == null)
            {
                return;
            }

            int nThresh = this.ActiveObject.CompThresh;
            // CompRatio is an index into tbRatioValue, which supplies the slope multiplier used
            // above the threshold.
            double dRatio = CompLevelerObj.tbRatioValue[this.ActiveObject.CompRatio];

            m_point.Recalc(new Point(nThresh, nThresh), GetGraphPoint);

            {	//	path動かす
                // Below the threshold the curve is the unity diagonal; above it, the output rises
                // by dRatio per unit of input. With thresh -20 and ratio 0.25, dLength is 40,
                // dLengthMod is 10 and dModPoint is -10, giving (20,-10), (-20,-20) and (-80,-80).
                double dLength = 20d - nThresh;
                double dLengthMod = dLength * dRatio;
                double dModPoint = nThresh + dLengthMod;
                Point[] pt = new Point[3];
                pt[0] = GetGraphPoint(20d, dModPoint);
                pt[1] = GetGraphPoint(nThresh, nThresh);
                pt[2] = GetGraphPoint(-80d, -80d);

                UpdatePath(m_pathNonGain, pt);
            }
            {	//	path動かす
                double dLength = 20d - nThresh;
                double dLengthMod = dLength * dRatio;
                double dModPoint = nThresh + dLengthMod;
                Point[] pt = new Point[3];
                // The same three points lifted by CompGain. A gain of 6 on the example above gives
                // (20,-4), (-20,-14) and (-80,-74).
                pt[0] = GetGraphPoint(20d, dModPoint + this.ActiveObject.CompGain);
                pt[1] = GetGraphPoint(nThresh, nThresh + this.ActiveObject.CompGain);
                pt[2] = GetGraphPoint(-80d, (double)(-80 + this.ActiveObject.CompGain));
                UpdatePath(m_pathGain, pt);
                m_pathGain.Visibility = System.Windows.Visibility.Visible;
            }
        }
        #endregion

        #region - member variable -
        private DynamicsPoint m_point;
        private Path m_pathNonGain;
        private Path m_pathGain;
        #endregion
    }
}
