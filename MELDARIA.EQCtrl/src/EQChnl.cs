/*
 * Draws one EQ channel's amplitude curve as a Path inside a GraphWnd and owns the EQPoint markers
 * built for that channel's points. The constructor subscribes to TargetUpdated and hands the
 * element to EQSettings and to the channel's FqQuals object to bind, builds the markers through
 * Setup, and inserts the element into the window. Changes arriving on FreqResp or ColorChanged
 * then trigger a redraw or a new stroke colour. Update merges bursts of redraw requests into one
 * dispatcher call to UpdateCore, which maps the curve through the window's GetGraphPoint and
 * rebuilds the Path geometry. CreateGraphPath must run before any redraw, recolour or
 * ChangeGraphSize, since they all use m_pathGraph. Detach nulls the window and channel so that a
 * queued redraw does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;
using Point = System.Windows.Point;

namespace MELDARIA.EQCtrl
{
    public class EQChnl : FrameworkElement
    {
        /// <summary>
        /// Holds one EQPoint per EQPointObj in the channel's list, in list order; it is filled by
        /// Setup and emptied by Detach.
        /// </summary>
        protected readonly List<EQPoint> m_lstEQPoint = new List<EQPoint>();

        protected EQChnlObj m_eqChnlObject;
        protected GraphWnd m_gwnd;
        protected Path m_pathGraph;

        public EQChnl(GraphWnd newWnd, EQChnlObj eqChnlObject)
        {
            try
            {
                m_gwnd = newWnd;
                // The handler dispatches on the property's name, so it is how FreqResp and
                // ColorChanged changes reach the graph.
                TargetUpdated += EQChnl_TargetUpdated;

                EQSettings.GetInstance().BindColorChanged(this);

                // With a null channel object no markers are built, but the element is still added
                // to the window.
                if (eqChnlObject != null)
                {
                    m_eqChnlObject = eqChnlObject;

                    if (eqChnlObject.FqQuals != null)
                    {
                        eqChnlObject.FqQuals.Bind(this);
                    }

                    Setup(eqChnlObject);
                }
                // Index 0 places the element first in the window's children.
                newWnd.Children.Insert(0, this);
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }

        public EQChnlObj ChnlObject
        {
            get
            {
                return m_eqChnlObject;
            }
        }

        public Path GraphPath
        {
            get
            {
                return m_pathGraph;
            }
        }

        /// <summary>
        /// The handler only compares property names and never reads this value, so it works purely
        /// as a change signal.
        /// </summary>
        public UInt32 FreqResp
        {
            get
            {
                return Convert.ToUInt32(GetValue(FqQuals.FreqRespProperty));
            }

            set
            {
                SetValue(FqQuals.FreqRespProperty, value);
            }
        }

        public UInt32 ColorChanged
        {
            get
            {
                return Convert.ToUInt32(GetValue(EQSettings.ColorChangedProperty));
            }

            set
            {
                SetValue(EQSettings.ColorChangedProperty, value);
            }
        }

        private void EQChnl_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                if (e.Property.Name == FqQuals.FreqRespProperty.Name)
                {
                    Update();
                }
                else if (e.Property.Name == EQSettings.ColorChangedProperty.Name)
                {
                    // If CreateGraphPath has not run yet, m_pathGraph is null; the exception is
                    // caught and logged below rather than thrown to the binding.
                    m_pathGraph.Stroke = new SolidColorBrush(GetColor());
                }
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
            }
        }

        /// <summary>
        /// Nulling m_gwnd and m_eqChnlObject makes any UpdateCore already queued on the dispatcher
        /// return early. The path and this element stay in the window's children.
        /// </summary>
        public void Detach()
        {
            TargetUpdated -= EQChnl_TargetUpdated;
            m_gwnd = null;
            foreach (var item in m_lstEQPoint)
            {
                item.Detach();
            }
            m_lstEQPoint.Clear();
            m_eqChnlObject = null;
        }

        /// <summary>
        /// The constructor calls this after m_eqChnlObject is set, so an override runs before the
        /// body of any derived constructor.
        /// </summary>
        public virtual void Setup(EQChnlObj eqChnlObject)
        {
            foreach (EQPointObj any in eqChnlObject.EQPointList)
            {
                var item = new EQPoint(this, any);
                m_lstEQPoint.Add(item);
            }
        }

        /// <summary>
        /// Guarded by lock(this); true while an UpdateCore call is queued but has not started.
        /// </summary>
        private bool m_updatePending;

        /// <summary>
        /// Coalesces redraws. For example, three calls before the dispatcher runs queue one
        /// UpdateCore, because the second and third find the flag set and return.
        /// </summary>
        public void Update()
        {
            lock (this)
            {
                if (m_updatePending)
                {
                    return;
                }
                m_updatePending = true;
                // BeginInvoke queues the call asynchronously and returns at once, so the redraw
                // always happens later on the UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(UpdateCore));
            }

        }

        private void UpdateCore()
        {
            lock (this)
            {
                // The flag is cleared before drawing, so an Update that arrives during the redraw
                // queues a fresh one instead of being lost.
                m_updatePending = false;
            }

            if (m_gwnd == null || m_eqChnlObject == null)
            {
                return;
            }

            var pas = GetGraphCurve(m_gwnd.GetGraphPoint);
            // A null or empty curve leaves the previous geometry in place.
            if (pas != null && pas.Length > 0)
            {
                // The first point becomes the start and each later point is joined by a straight
                // segment. For example, three points give a start point plus two LineSegments.
                var pathFigure = new PathFigure();
                pathFigure.StartPoint = pas[0];

                var segments = new PathSegmentCollection();
                for (int i = 1; i < pas.Length; i++)
                {
                    var item = new LineSegment();
                    item.Point = pas[i];
                    segments.Add(item);
                }
                pathFigure.Segments = segments;

                var pathGeometry = new PathFigureCollection();
                pathGeometry.Add(pathFigure);

                m_pathGraph.Data = new PathGeometry(pathGeometry);
            }
        }

        public void ChangeGraphSize()
        {
            // Limits drawing to the window's rectangle from GetTopLeft and GetSize; both m_gwnd
            // and m_pathGraph must be set.
            m_pathGraph.Clip = new RectangleGeometry(new Rect(m_gwnd.GetTopLeft(), m_gwnd.GetSize()));
        }

        public virtual Point[] GetGraphCurve(Func<double, double, Point> dlgGetGraphPoint)
        {
            // Without FqQuals this returns null, which UpdateCore treats as nothing to draw.
            if (m_eqChnlObject.FqQuals != null)
            {
                return m_eqChnlObject.FqQuals.GetAmplitudeCurve(dlgGetGraphPoint, true);
            }
            return null;
        }

        public virtual Color GetColor()
        {
            // Uses settings colour index 1 while a channel object is present; after Detach it
            // falls back to black.
            return m_eqChnlObject != null ? EQSettings.GetInstance().GetColor(1) : Color.FromRgb(0, 0, 0);
        }

        public virtual void CreateGraphPath(int nBaseOffset)
        {
            m_pathGraph = new Path();
            m_pathGraph.Stroke = new SolidColorBrush(GetColor());
            m_pathGraph.StrokeThickness = 1;
            // Not hit-testable, so mouse input goes past the curve to the elements under it.
            m_pathGraph.IsHitTestVisible = false;
            // nBaseOffset is the index in the window's children, which sets the curve's place in
            // the drawing order.
            m_gwnd.Children.Insert(nBaseOffset, m_pathGraph);
        }

        public virtual void SetMinMaxFreq()
        {
            m_eqChnlObject.SetMinMaxFreq();
        }

        public virtual FREQGAIN GetCenterFreqGain(bool bOnLine)
        {
            return m_eqChnlObject.GetCenterFreqGain(bOnLine);
        }

        public List<EQPoint> GetEQPointList()
        {
            // Returns the live list rather than a copy, so changes by callers affect this channel.
            return m_lstEQPoint;
        }

        public void SetActivePoint(EQPoint eqPoint)
        {
            // Null arguments and a detached channel are ignored.
            if (m_eqChnlObject != null && eqPoint != null)
            {
                m_eqChnlObject.ActivePoint = eqPoint.GetObject();
            }
        }
    }
}
