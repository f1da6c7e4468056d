/*
 * Canvas that draws a dynamics graph over a level range of -80 to 20 on both axes, mapping levels
 * to pixels with GetGraphPoint. The constructor builds one horizontal and one vertical guide line
 * per step-of-10 value, and every size change repositions them through RayoutLines at the current
 * size. UpdatePath turns a point array into a polyline for a Path, for use by derived classes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

using MELDARIA.WPFHelper;

namespace MELDARIA.DynamicsCtrl
{
	public class DynamicsGraph: Canvas
	{
		public const int MAX_GRAPH_THRESH = 20;
		public const int MIN_GRAPH_THRESH = -80;

		private Queue<CompLineInd> m_horzLine;
		private Queue<CompLineInd> m_vertLine;

		public DynamicsGraph()
		{
			try{

				m_horzLine = new Queue<CompLineInd>();
				m_vertLine = new Queue<CompLineInd>();
				this.SizeChanged += new SizeChangedEventHandler(DynamicsGraph_SizeChanged);

				CreateLines();
				
			}catch(Exception ex){
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		private void DynamicsGraph_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			RayoutLines();
		}

		

		public Point GetGraphPoint(double dX, double dY)
		{
			// Maps a level in the -80..20 range onto Width and Height when set explicitly, which
			// holds before the first layout, otherwise onto the actual rendered size.
			double dWidth = double.IsNaN(this.Width) ? this.ActualWidth : this.Width;
			double dHeight = double.IsNaN(this.Height) ? this.ActualHeight : this.Height;
			return GetGraphPoint(dX, dY, MIN_GRAPH_THRESH, MAX_GRAPH_THRESH, MIN_GRAPH_THRESH, MAX_GRAPH_THRESH, new Rect(0, 0, dWidth, dHeight));
		}

		

		/// <summary>
		/// Eleven values from -80 to 20 in steps of 10, and each one produces one guide line per
		/// axis.
		/// </summary>
		private static IEnumerable<int> TextGuideEnumeration() 
		{
			yield return MIN_GRAPH_THRESH;
			yield return -70;
			yield return -60;
			yield return -50;
			yield return -40;
			yield return -30;
			yield return -20;
			yield return -10;
			yield return 0;
			yield return 10;
			yield return MAX_GRAPH_THRESH;
		}

		private void CreateLines()
		{
			CompLineInd ind;

			foreach (int val in TextGuideEnumeration())
			{
				ind = new CompLineInd(val);
				this.Children.Add(ind.Shape);

				m_horzLine.Enqueue(ind);

				ind = new CompLineInd(val);
				this.Children.Add(ind.Shape);
				m_vertLine.Enqueue(ind);

			}


		}

		/// <summary>
		/// Horizontal lines get the range 0 to ActualHeight and vertical ones ActualWidth to 0, and
		/// each receives the instance point mapping so it places itself at the current size.
		/// </summary>
		protected void RayoutLines()
		{
			foreach (CompLineInd ind in m_horzLine)
			{
				ind.RecalcHorz(new Range(0, this.ActualHeight), this.GetGraphPoint);
			}

			foreach (CompLineInd ind in m_vertLine)
			{
				ind.RecalcVert(new Range(this.ActualWidth, 0), this.GetGraphPoint);
			}

		}


		/// <summary>
		/// Scales linearly with Y inverted so dMaxY lands at the top, and the 1000.0 factors
		/// cancel. Example: rect 200 by 100, range -80..20 on both axes, point (-30, 0): X =
		/// 200*50/100 = 100, Y = 100*20/100 = 20.
		/// </summary>
		public static Point GetGraphPoint(double dX, double dY, double dMinX, double dMaxX, double dMinY, double dMaxY, Rect rcGraph)
		{
			double dGraphWidth = rcGraph.Right - rcGraph.Left;
			double dGraphHeight = rcGraph.Bottom - rcGraph.Top;

			double dLogic_Top = dMaxY;
			double dLogic_Height = (dGraphHeight * 1000.0 / (dMaxY - dMinY));

			double dLogic_Width = (dGraphWidth * 1000.0 / (dMaxX - dMinX));
			double dLogic_Left = dMinX;

			double dX_Graph = dLogic_Width * (dX - dLogic_Left) / (1000.0);
			double dY_Graph = dLogic_Height * (dLogic_Top - dY) / (1000.0);

			return new Point(dX_Graph + rcGraph.Left, dY_Graph + rcGraph.Top);
		}

		protected void UpdatePath(Path target, Point[] aryLines)
		{
			// A null or empty array leaves target.Data unchanged, and a single point gives a
			// figure with no segments.
			if (aryLines != null && aryLines.Length > 0)
			{
				PathFigure fig = new PathFigure();
				fig.StartPoint = aryLines[0];
				

				PathSegmentCollection segs = new PathSegmentCollection();
				LineSegment seg;

				for (int i = 1; i < aryLines.Length; i++)
				{
					seg = new LineSegment();
					seg.Point = aryLines[i];

					segs.Add(seg);
				}

				fig.Segments = segs;

				PathFigureCollection figs = new PathFigureCollection();
				figs.Add(fig);


				target.Data = new PathGeometry(figs);
			}
		}
	}
}
