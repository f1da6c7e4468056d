/*
 * Builds a Verdana text label for one frequency value and positions it on a canvas. The text is
 * set once in the constructor. Recalc maps the frequency at y 0 through the supplied delegate,
 * uses only the resulting x, and takes the label's top from the range minimum.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
    internal class FreqTextInd
    {
        private TextBlock text;
        private double dXPos;
        /// <summary>
        /// Static, so every label shares one brush.
        /// </summary>
        private static Brush brhText = new SolidColorBrush(GraphWnd.COLOR_BKGR);

        public FreqTextInd(double dXPos)
        {
            this.dXPos = dXPos;
            text = new TextBlock();
            text.TextWrapping = System.Windows.TextWrapping.Wrap;
            text.FontFamily = new FontFamily("Verdana");
            text.FontSize = 10;
            text.Height = 12;
            text.AllowDrop = false;
            text.Foreground = brhText;

            // 500 shows as "500", and 2000 shows as "2k".
            if (this.dXPos < 1000)
                text.Text = string.Format("{0:F0}", this.dXPos);
            else
                text.Text = string.Format("{0:F0}k", this.dXPos / 1000);
        }

        public void Recalc(Range vertRange, Func<double, double, System.Windows.Point> dlgGetGraphPoint)
        {
            var pt = dlgGetGraphPoint(dXPos, 0.0);
            System.Windows.Controls.Canvas.SetTop(text, vertRange.dMin);
            System.Windows.Controls.Canvas.SetLeft(text, pt.X);
        }

        public TextBlock Shape
        {
            get { return text; }
        }
    }
}
