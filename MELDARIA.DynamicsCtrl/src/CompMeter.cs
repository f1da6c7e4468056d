/*
 * Draws a compressor/leveler meter showing either peak or RMS level, chosen at Attach. In IN mode
 * it also shows a reduction bar and, for peak meters, a threshold line. Attach binds TypeNo and
 * CompThresh to the parameter object and CompStatus to the status object, derives the
 * pixels-per-unit scale from the application's meter minimum and maximum, and draws the bars once.
 * Threshold changes and size changes reposition the line. Status changes redraw the bars through
 * the inherited DrawLevelMeter and DrawReductionMeter, using the green/yellow/red split computed
 * by GetLevelMeterHeight.
 */
using System;

using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

#region - using MELDARIA original lib -
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.ALControlLib.MainControlProcessorSection;
#endregion

namespace MELDARIA.DynamicsCtrl
{
    public class CompMeter : DynamicsMeter
    {
        #region - dependency property -
        private static readonly DependencyProperty TypeNoProperty =
            DependencyProperty.Register("TypeNo", typeof(CompLevelerObj.CompLevelerTypeNo), typeof(CompMeter),
            new FrameworkPropertyMetadata(OnCompValueChanged));
        private static readonly DependencyProperty CompThreshProperty =
            DependencyProperty.Register("CompThresh", typeof(int), typeof(CompMeter),
            new FrameworkPropertyMetadata(OnCompValueChanged));
        private static readonly DependencyProperty LevelerTargetLevelProperty =
            DependencyProperty.Register("LevelerTargetLevel", typeof(int), typeof(CompMeter),
            new FrameworkPropertyMetadata(OnCompValueChanged));

        /// <summary>
        /// CompStatus has its own callback, so status updates redraw only the bars and never move
        /// the threshold line.
        /// </summary>
        private static readonly DependencyProperty CompStatusProperty =
            DependencyProperty.Register("CompStatus", typeof(int), typeof(CompMeter),
            new FrameworkPropertyMetadata(OnCompStatusChanged));
        #endregion

        /// <summary>
        /// Peak meters draw the threshold line; Rms meters keep it hidden.
        /// </summary>
        public enum MeterType
        {
            Peak,
            Rms
        }


        #region - property -
        public Logic.CompLevelerObj ActiveObject { get; private set; }
        public Logic.CompRDStatusNewObj ActiveStatusObject { get; private set; }
        #endregion

        #region - event -
        /// <summary>
        /// Only the threshold line is redrawn here; MeterLengthUnit keeps the value computed in
        /// Attach.
        /// </summary>
        private void CompMeter_SizeChanged(object sender, SizeChangedEventArgs e)
		{
            try
            {
                // Needed because the peak branch of OnCompValueChanged dereferences ActiveObject.
                if (ActiveObject != null)
                {
                    this.OnCompValueChanged();
                }
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
            }
		}
        /// <summary>
        /// Exceptions are logged here rather than allowed to escape the property system's change
        /// notification.
        /// </summary>
        private static void OnCompValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            try
            {
                CompMeter obj = d as CompMeter;
                if (obj != null)
                {
                    obj.OnCompValueChanged();
                }
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
            }
		}
        private static void OnCompStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            try
            {
                CompMeter obj = d as CompMeter;
                if (obj != null)
                {
                    obj.OnCompStatusChanged();
                }
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
            }
        }
        #endregion

        #region - function -
        public CompMeter()
        {
            try
            {
                m_line = new Line();
                m_line.Stroke = Brushes.White;
                m_line.StrokeThickness = 1d;
                this.Children.Add(m_line);

                this.SizeChanged += new System.Windows.SizeChangedEventHandler(CompMeter_SizeChanged);
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
                throw ee;
            }
		}

        public void Attach(Logic.CompLevelerObj objParam, Logic.CompRDStatusNewObj objStatus, MeterType meterType)
        {
            // With a null parameter object the bindings are pointed at null sources and the method
            // returns. The previous ActiveObject, ActiveStatusObject and meter type stay in place.
            if (objParam == null)
            {
                this.SetBinding(TypeNoProperty, new System.Windows.Data.Binding("TypeNo") { Source = null });
                this.SetBinding(CompThreshProperty, new System.Windows.Data.Binding("CompThresh") { Source = null });
                this.SetBinding(CompStatusProperty, new System.Windows.Data.Binding("CompStatus") { Source = null });

                return;
            }

            this._meterType = meterType;

            this.ActiveObject = objParam;
            this.ActiveStatusObject = objStatus;

            // Pixels per unit is Height / (max + |min|). For example, max 20, min -60 and Height
            // 160 give 2. It uses the explicitly set Height, not the rendered ActualHeight.
            this.MeterLengthUnit = this.Height / (MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMax + Math.Abs(MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin));

            this.SetBinding(TypeNoProperty, new System.Windows.Data.Binding("TypeNo") { Source = objParam });
            this.SetBinding(CompThreshProperty, new System.Windows.Data.Binding("CompThresh") { Source = objParam });
            this.SetBinding(CompStatusProperty, new System.Windows.Data.Binding("CompStatus") { Source = objStatus });

            // Only the bars are drawn explicitly. The line is placed by the CompThresh callback
            // when the bound value differs, or on the next size change.
            this.OnCompStatusChanged();
        }
        public Point GetGraphPoint(double dX, double dY)
		{
            // Both axes use CompMeterThresholdMin..CompMeterThresholdMax over the rendered size;
            // callers pass X as 0 and use only Y.
            return DynamicsGraph.GetGraphPoint(dX, dY, MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin, MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMax, MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin, MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMax, new System.Windows.Rect(0, 0, this.ActualWidth, this.ActualHeight));
		}

        private void OnCompValueChanged()
        {
            if (this._meterType == MeterType.Rms)
            {
                // Rms meters only hide the line and never position it.
                this.m_line.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                double dThreshold = this.ActiveObject.CompThresh;
                // Visibility follows the IN/OUT mode, but the line's position is recomputed either
                // way.
                if (this.InOutMode == INOUTMODE.IN)
                {
                    this.m_line.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.m_line.Visibility = System.Windows.Visibility.Hidden;
                }

                Point pt = GetGraphPoint(0, dThreshold);
                this.m_line.X1 = 0;
                this.m_line.Y1 = pt.Y;
                // The line spans the explicit Width, not ActualWidth.
                this.m_line.X2 = this.Width;
                this.m_line.Y2 = pt.Y;
            }
		}

		private void OnCompStatusChanged()
		{
            try
            {
                // In IN mode the level bar shows the pre-processing level plus Reduction, and the
                // reduction bar is drawn. In OUT mode only the post-processing level is drawn and
                // the reduction bar is left as it was.
                if (this._meterType == MeterType.Peak)
                {
                    if (this.InOutMode == INOUTMODE.IN)
                    {
                        LevelMeterGYRHeight l = GetLevelMeterHeight(this.ActiveStatusObject.PrePeakLevel + this.ActiveStatusObject.Reduction);
                        double y = GetReductionMeterHeight(this.ActiveStatusObject.Reduction);
                        
                        DrawLevelMeter(l);
                        DrawReductionMeter(y);
                    }
                    else
                    {
                        LevelMeterGYRHeight l = GetLevelMeterHeight(this.ActiveStatusObject.PostPeakLevel);

                        DrawLevelMeter(l);
                    }
                }
                else
                {
                    if (this.InOutMode == INOUTMODE.IN)
                    {
                        LevelMeterGYRHeight l = GetLevelMeterHeight(this.ActiveStatusObject.PreRMSLevel + this.ActiveStatusObject.Reduction);
                        double y = GetReductionMeterHeight(this.ActiveStatusObject.Reduction);
                        
                        DrawLevelMeter(l);
                        DrawReductionMeter(y);
                    }
                    else
                    {
                        LevelMeterGYRHeight l = GetLevelMeterHeight(this.ActiveStatusObject.PostRMSLevel);

                        DrawLevelMeter(l);
                    }
                }
            }
            catch (Exception ee)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ee);
            }
		}

        /// <summary>
        /// Splits a level into green, yellow and red lengths in level units, then scales each by
        /// MeterLengthUnit. Below 0 there is only green, equal to level + |min|; with min -60, a
        /// level of -20 gives green 40. From 0 up to |max| - MARGIN_METER_RED, green is full
        /// (|min|) and yellow equals the level; with min -60, a level of 5 gives green 60 and
        /// yellow 5. Above that point, yellow is capped and red takes the remainder.
        /// </summary>
        protected override LevelMeterGYRHeight GetLevelMeterHeight(int nLevel)
		{
			int nGreen = 0;
			int nYellow = 0;
			int nRed = 0;

            if (nLevel < 0)
            {
                nGreen = nLevel + Math.Abs(MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin);
                nYellow = 0;	//	D3Rは、0dBより下には黄色が付かないらしい
                nRed = 0;
            }
            else if (nLevel < Math.Abs(MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMax) - MARGIN_METER_RED)
            {
                nGreen = Math.Abs(MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin);
                nYellow = nLevel;
                nRed = 0;
            }
            else
            {
                nGreen = Math.Abs(MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin);
                nYellow = Math.Abs(MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMax) - MARGIN_METER_RED;
                nRed = nLevel - (Math.Abs(MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMax) - MARGIN_METER_RED);
            }

			LevelMeterGYRHeight l;
			l.dGreenHeight = nGreen * this.MeterLengthUnit;
			l.dYellowHeight = nYellow * this.MeterLengthUnit;
			l.dRedHeight = nRed * this.MeterLengthUnit;
			// A level at or below the minimum makes green zero or negative, for example -70 with
			// min -60 gives -10, so green and yellow are both zeroed. The following checks then
			// keep every height non-negative.
			if (l.dGreenHeight <= 0)
            {
				l.dGreenHeight = 0;
				l.dYellowHeight = 0;
			}
			if (l.dYellowHeight <= 0)
            {
				l.dYellowHeight = 0;
			}
			if (l.dRedHeight <= 0)
			{
				l.dRedHeight = 0;
			}
            return l;
        }
        #endregion

		#region - member variable -
		/// <summary>
		/// The threshold line, which is hidden for Rms meters and outside IN mode.
		/// </summary>
		protected Line m_line;
        private MeterType _meterType;
		#endregion
	}
}
