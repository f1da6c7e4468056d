/*
 * A 10x10 ellipse marker that a graph adds to its Canvas and centres on a mapped value through
 * Recalc.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

#region - using MELDARIA original lib -
using MELDARIA.D2K.Data;
#endregion

namespace MELDARIA.DynamicsCtrl
{
    public class DynamicsPoint
    {
        public Ellipse Shape { get; private set; }

        public DynamicsPoint()
		{
            this.Shape = new Ellipse();
            this.Shape.Width = 10d;
            this.Shape.Height = 10d;
            this.Shape.Stroke = Brushes.White;
            this.Shape.Fill = ColorAttribute.GetAttribute(BoxButtonParts.SoloButtonOn);
			this.Shape.StrokeThickness = 1d;
		}
        /// <summary>
        /// Maps the value with the caller's delegate, then offsets by half the size so the ellipse
        /// is centred on it; a mapped (100,40) gives left 95 and top 35. The offsets take effect
        /// only when the parent is a Canvas.
        /// </summary>
        public void Recalc(Point pos,
            System.Func<double, double, Point> dlgGetGraphPoint)
		{
            Point pt = dlgGetGraphPoint(pos.X, pos.Y);
            Canvas.SetLeft(this.Shape, pt.X - this.Shape.Width / 2);
            Canvas.SetTop(this.Shape, pt.Y - this.Shape.Height / 2);
		}
    }
}
