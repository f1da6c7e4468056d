/*
 * A canvas that draws frequency labels along the horizontal axis of a graph whose frequency range
 * comes from GraphMinMax.HorzMinMax. Any binding target update rebuilds the label set from
 * EQFunc.GetFreqTextGuide for the current range and then positions the labels. A size change only
 * repositions the existing labels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Shapes;
using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
    public class FreqInd : System.Windows.Controls.Canvas, IGraphMinMax
    {
        #region Private Members
        /// <summary>
        /// Holds the labels currently on the canvas so that a rebuild can remove their shapes.
        /// </summary>
        private Queue<FreqTextInd> m_texts;
        #endregion

        public FreqInd()
        {
            try
            {
                this.TargetUpdated += new EventHandler<DataTransferEventArgs>(FreqInd_TargetUpdated);
                this.SizeChanged += new SizeChangedEventHandler(FreqInd_SizeChanged);
                m_texts = new Queue<FreqTextInd>();
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        public void BindMinMax(GraphMinMax gmm)
        {
            // Only the horizontal range is bound; the vertical axis is fixed at 0..1 in
            // GetGraphPoint.
            gmm.Bind(this, GraphMinMaxMode.HORIZONTAL);
        }

        private void FreqInd_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                this.CreateLabel();
                this.RayoutLabel();
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void FreqInd_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                this.RayoutLabel();
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        public Range HorzMinMax
        {
            get { return (Range)this.GetValue(GraphMinMax.HorzMinMaxProperty); }
            set { this.SetValue(GraphMinMax.HorzMinMaxProperty, value); }
        }
        /// <summary>
        /// Maps dX within HorzMinMax and dY within 0..1 onto the canvas's actual pixel rectangle.
        /// It is passed as a delegate to each label's Recalc.
        /// </summary>
        public Point GetGraphPoint(double dX, double dY)
        {
            return EQFunc.GetGraphPoint(dX, dY,
                this.HorzMinMax.dMin, this.HorzMinMax.dMax,
                0, 1, new Rect(0, 0, this.ActualWidth, this.ActualHeight));
        }
        private void CreateLabel()
        {
            // Old shapes are removed from Children before the queue is cleared, otherwise they
            // would stay drawn.
            if(m_texts != null)
            {
                foreach(FreqTextInd ft in m_texts)
                {
                    this.Children.Remove(ft.Shape);
                }
                m_texts.Clear();
            }

            List<double> freqs = EQFunc.GetFreqTextGuide(this.HorzMinMax.dMin, this.HorzMinMax.dMax);
            foreach(var freq in freqs)
            {
                FreqTextInd ftext = new FreqTextInd(freq);
                this.Children.Add(ftext.Shape);
                m_texts.Enqueue(ftext);
            }
        }

        protected void RayoutLabel()
        {
            foreach(FreqTextInd ftext in m_texts)
            {
                // Each label places itself using the vertical range 0..ActualHeight and the graph
                // mapping, so a resize needs no rebuild.
                ftext.Recalc(new Range(0, this.ActualHeight), GetGraphPoint);
            }
        }
    }
}
