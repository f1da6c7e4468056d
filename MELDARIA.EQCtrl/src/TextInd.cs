/*
 * Right-aligned text label for one fixed Y value on a canvas graph. The constructor creates and
 * styles the TextBlock once. Recalc must then be called to set the text and place it. Shape
 * exposes the block for adding to a Canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl
{
	public class TextInd
    {
        private System.Windows.Controls.TextBlock  text;
        private double dYPos;

        /// <summary>
        /// One static brush, shared by every label.
        /// </summary>
        private static System.Windows.Media.Brush brhText
            = new System.Windows.Media.SolidColorBrush(GraphWnd.COLOR_BKGR);

        public TextInd(double dYPos)
        {
            try
            {
                this.dYPos = dYPos;

			    text = new System.Windows.Controls.TextBlock();
                text.TextAlignment = System.Windows.TextAlignment.Right;
                text.FontFamily = new System.Windows.Media.FontFamily("Verdana");
                text.FontSize = 10f;
			    text.Height = 12;
			    text.AllowDrop  = false;
                text.Foreground = TextInd.brhText;
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
            }
		}
		public void Recalc(Range horzRange, Func<double,double,Point> dlgGetGraphPoint)
        {
		    // The value is printed without decimals, e.g. 12.6 shows as "13".
		    text.Text = String.Format("{0:F0}",this.dYPos);
            Point pt = dlgGetGraphPoint(0, this.dYPos);
			text.Width = horzRange.dMax - horzRange.dMin;
            // Subtracting half the 12-unit height centres the label on the mapped Y. Only Y comes
            // from the point; left and width come from horzRange.
            Canvas.SetTop(text,pt.Y - text.Height/2);
			Canvas.SetLeft(text,horzRange.dMin);
		}
        public System.Windows.Controls.TextBlock Shape
        {
			get { return this.text; }
		}
	}
}
