/*
 * Draws a scale of labels from -80 to 20 in steps of 10 on a Canvas, laid along a horizontal or
 * vertical edge according to ArrowMode. The labels are created once in the constructor and
 * repositioned on every size change. Each DynamicsTextInd is given this gauge's GetGraphPoint,
 * which maps the fixed -80..20 range through the static linear mapping onto the rendered size.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

#region - using MELDARIA origianl lib -
using MELDARIA.DynamicsCtrl.Logic;
#endregion

namespace MELDARIA.DynamicsCtrl
{
    public class DynamicsGauge : Canvas
    {
        /// <summary>
        /// Read only during layout, so a change takes effect at the next size change.
        /// </summary>
        public ARROWMODE ArrowMode { get; set; }

        public DynamicsGauge()
        {
            try
            {
                this.m_texts = new Queue<DynamicsTextInd>();

                this.SizeChanged += new SizeChangedEventHandler(this.CompGauge_SizeChanged);

                this.CreateLabel();
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
                throw ee;
            }
        }
        private void CompGauge_SizeChanged(object sender, SizeChangedEventArgs e)
		{
            this.RayoutLabel();
        }
        public Point GetGraphPoint(double dX, double dY)
        {
            // Fixed range of -80 to 20 on both axes, measured in the actual rendered size.
            return GetGraphPoint(dX, dY, -80d, 20d, -80d, 20d, new Rect(0, 0, this.ActualWidth, this.ActualHeight));
        }

        #region - label
		private static IEnumerable<int> TextGuideEnumeration()
		{
			{	//	THRESH表示用ラベル
				yield return -80;
				yield return -70;
				yield return -60;
				yield return -50;
				yield return -40;
				yield return -30;
				yield return -20;
				yield return -10;
				yield return 0;
				yield return 10;
				yield return 20;
			}
			yield break;
		}
		private void CreateLabel()
		{
			{	//	もともとあった要素を外す
				// Removes the earlier label shapes from Children before clearing the queue, so a
				// repeated call does not leave orphaned shapes on the canvas.
				if (this.m_texts != null)
				{
					foreach (DynamicsTextInd tt in this.m_texts)
					{
						this.Children.Remove(tt.Shape);
					}
					this.m_texts.Clear();
				}
			}

			foreach (int nText in TextGuideEnumeration())
			{
                DynamicsTextInd t = new DynamicsTextInd(nText);
                this.Children.Add(t.Shape);
                m_texts.Enqueue(t);
			}
		}
		protected void RayoutLabel()
		{
            // Each label is placed through GetGraphPoint; the Range passed depends on whether the
            // labels run along the height or the width.
            foreach (DynamicsTextInd ti in m_texts)
            {
                if (this.ArrowMode == ARROWMODE.HORIZONTAL)
                {
                    ti.RecalcHorz(new Range(0d, this.ActualHeight), GetGraphPoint);
                }
                else
                {
                    ti.RecalcVert(new Range(this.ActualWidth, 0d), GetGraphPoint);
                }
            }
		}
        #endregion

		/// <summary>
		/// A linear map with Y inverted so that dMaxY is at the top. For rect (0,0,200,100) and
		/// both ranges -80..20, dX -30 gives 2000*50/1000 = 100 and dY 0 gives 1000*20/1000 = 20,
		/// so the result is (100,20). Equal min and max make the divisor zero, which in double
		/// arithmetic yields infinite or NaN coordinates rather than an exception.
		/// </summary>
		public static Point GetGraphPoint(double dX, double dY, double dMinX, double dMaxX, double dMinY, double dMaxY, System.Windows.Rect rcGraph)
		{
			double dGraphWidth = rcGraph.Right - rcGraph.Left;
			double dGraphHeight = rcGraph.Bottom - rcGraph.Top;

			double dMaxYpos = dMaxY;
			double dGraphLengthY = dGraphHeight * 1000 / (dMaxY - dMinY);
			double dGraphLengthX = dGraphWidth * 1000 / (dMaxX - dMinX);
			double dMinXpos = dMinX;

            double dEtcX = dGraphLengthX * (dX - dMinXpos) / 1000;
			double dEtcY = dGraphLengthY * (dMaxYpos - dY) / 1000;
			return new Point(dEtcX + rcGraph.Left, dEtcY + rcGraph.Top);
		}

        /// <summary>
        /// Holds the labels in creation order; it is only iterated and cleared, never dequeued.
        /// </summary>
        private Queue<DynamicsTextInd> m_texts;
    }
}
