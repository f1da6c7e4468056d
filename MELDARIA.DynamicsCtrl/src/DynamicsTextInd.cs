/*
 * A numeric label for one position on a graph axis, held as a TextBlock that the caller places on
 * a Canvas and positions with RecalcHorz or RecalcVert.
 */
using System;

using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace MELDARIA.DynamicsCtrl
{
    public class DynamicsTextInd
    {
        private double dPos;
        /// <summary>
        /// The text is dPos shown with no decimals, so -20.0 appears as "-20"; the height is fixed
        /// at 12.
        /// </summary>
        public DynamicsTextInd(double dPos)
        {
            this.dPos = dPos;
            Shape = new TextBlock();
            Shape.TextWrapping = TextWrapping.Wrap; // 行を折り返し
            Shape.FontFamily = new FontFamily("Verdana");
            Shape.FontSize = 10.0;
            Shape.Height = 12.0;
            Shape.AllowDrop = false;
            Shape.Text = string.Format("{0:F0}", this.dPos);
        }
        /// <summary>
        /// Places the label as an x-axis mark. The delegate maps (dPos, 0) to canvas coordinates,
        /// the label is centred on that X, and its top is set to vertRange.dMin. ActualWidth is 0
        /// until the TextBlock has been laid out, so the centring is only correct after a layout
        /// pass.
        /// </summary>
        public void RecalcHorz(Range vertRange, Func<double, double, Point> dlgGetGraphPoint)
        {
            Point pt = dlgGetGraphPoint(dPos, 0.0);
            Canvas.SetTop(Shape, vertRange.dMin);
            Canvas.SetLeft(Shape, pt.X - Shape.ActualWidth/2.0);
        }
        /// <summary>
        /// The y-axis variant centres the label on the Y of (0, dPos) and puts its right edge at
        /// vertRange.dMin, which is used here as an X coordinate.
        /// </summary>
        public void RecalcVert(Range vertRange, Func<double, double, Point> dlgGetGraphPoint)
        {
            Point pt = dlgGetGraphPoint(0.0, dPos);
            Canvas.SetTop(Shape, pt.Y - Shape.ActualHeight / 2.0);
            Canvas.SetLeft(Shape, vertRange.dMin - Shape.ActualWidth);
        }
        public TextBlock Shape { get; private set; }
    }
}
