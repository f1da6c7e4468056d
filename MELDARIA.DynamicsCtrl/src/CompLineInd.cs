/*
 * Holds one WPF Line that marks a fixed data position on a graph. The caller passes a delegate
 * that turns data coordinates into screen points, and a span to draw across. RecalcHorz places the
 * mark as a vertical line and RecalcVert places it as a horizontal line.
 */
using System;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace MELDARIA.DynamicsCtrl
{
    public class CompLineInd
    {
        private double dPos;

        public CompLineInd(double dPos)
        {
            this.dPos = dPos;

            Shape = new Line();
            Shape.Stroke = Brushes.WhiteSmoke; 
            Shape.HorizontalAlignment = HorizontalAlignment.Center;
            Shape.VerticalAlignment = VerticalAlignment.Center;

            Shape.StrokeThickness = 1;
        }

        /// <summary>
        /// Only the X of the converted point for dPos is used. The line's Y ends come straight from
        /// vertRange, so that span must already be in screen units.
        /// </summary>
        public void RecalcHorz(Range vertRange, Func<double, double, Point> dlgGetGraphPoint)
        {
            Point pt1 = dlgGetGraphPoint(dPos, 0);

            Shape.X1 = pt1.X;
            Shape.X2 = pt1.X;

            Shape.Y1 = vertRange.dMin;
            Shape.Y2 = vertRange.dMax;
        }

        /// <summary>
        /// Mirrors RecalcHorz: only the converted Y is used, and vertRange sets the X ends.
        /// </summary>
        public void RecalcVert(Range vertRange, Func<double, double, Point> dlgGetGraphPoint)
        {
            Point pt1 = dlgGetGraphPoint(0, dPos);

            Shape.Y1 = pt1.Y;
            Shape.Y2 = pt1.Y;

            Shape.X1 = vertRange.dMin;
            Shape.X2 = vertRange.dMax;
        }
        
        public Line Shape { get; private set; }
    }
}
