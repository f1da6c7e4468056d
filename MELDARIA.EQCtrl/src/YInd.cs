/*
 * A canvas that hosts vertical-axis text labels and maps values into its own area. Each size
 * change stores a rectangle at the origin with the new size. GetGraphPoint uses that rectangle to
 * map a point, scaling x over 0..1 and y over VertMinMax. VertMinMax and StepY live in dependency
 * properties registered by GraphMinMax, and BindMinMax links them in vertical mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// Gain label のところ
    /// </summary>
    public class YInd : Canvas, IGraphMinMax
    {
        public YInd()
        {
            try
            {
                this.SizeChanged += new SizeChangedEventHandler(YInd_SizeChanged);
                // The queue is assigned only here, so Texts is never null after construction.
                m_texts = new Queue<TextInd>();
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp; 
            }
        }

        public void BindMinMax(GraphMinMax gmm)
        {
            gmm.Bind(this, GraphMinMaxMode.VERTICAL);
        }

        void YInd_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            try
            {
                var size = e.NewSize;
                SetRect(new Rect(0, 0, size.Width, size.Height));
            }
            catch (Exception exp)
            {
                // Errors from a size change are logged and not rethrown.
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);    
            }
        }

        public virtual void SetRect(Rect rect)
        {
            // This only stores the rectangle. The GainInd override calls it first and then lays
            // out the labels.
            m_rcThis = rect;
        }

        public Range VertMinMax
        {
            get { return (Range)GetValue(GraphMinMax.VertMinMaxProperty); }
            set { SetValue(GraphMinMax.VertMinMaxProperty, value); }
        }

        public double StepY
        {
            get { return (double)GetValue(GraphMinMax.VertStepProperty); }
            set { SetValue(GraphMinMax.VertStepProperty, value); }
        }

        protected Queue<TextInd> Texts { get { return m_texts; } }

        public Point GetGraphPoint(double dX, double dY)
        {
            return EQFunc.GetGraphPoint(dX, dY, 0.0, 1.0, VertMinMax.dMin, VertMinMax.dMax, m_rcThis);
        }

        protected void RayoutLabel()
        {
            foreach (var text in m_texts)
            {
                // Each label gets the canvas's horizontal extent as its range and this
                // GetGraphPoint as its mapping.
                text.Recalc(new Range(m_rcThis.Left, m_rcThis.Right), GetGraphPoint);
            }
        }

        private Queue<TextInd> m_texts;
        private Rect m_rcThis;
    }
}
