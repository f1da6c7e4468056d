/*
 * Base canvas for a bar meter made of a vertical stack of green, yellow, red and reduction
 * rectangles inside an outline rectangle. Derived classes supply heights through the protected
 * methods and pass them to DrawLevelMeter and DrawReductionMeter, which only change rectangle
 * heights.
 */
using System;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

using MELDARIA.WPFHelper;

namespace MELDARIA.DynamicsCtrl
{
	public class DynamicsMeter: Canvas
	{
		public const int MARGIN_METER_RED = 3;

		public enum INOUTMODE
		{
			IN, //input
			OUT, //output
			RMS, //rms, only for AGC
		}

		public struct LevelMeterGYRHeight
		{
			public double dGreenHeight;
			public double dYellowHeight;
			public double dRedHeight;
		}

		private StackPanel m_panelStack;
		private Rectangle m_rcBack;

		private Rectangle m_rcLevelGreen;
		private Rectangle m_rcLevelYellow;
		private Rectangle m_rcLevelRed;
		private Rectangle m_rcReduction;

		public INOUTMODE InOutMode { get; set; }

		/// <summary>
		/// Pixels per level step for the reduction bar; for example a reduction of -6 with a unit
		/// of 2.5 gives a height of 15.
		/// </summary>
		public double MeterLengthUnit { get; set; }

		public DynamicsMeter()
		{
			try{
				m_panelStack = new StackPanel();
				m_panelStack.Orientation = Orientation.Vertical;

				this.Children.Add(m_panelStack);


				//Rotate the panel to change the meter orientation
				RotateTransform rotateTransform = new RotateTransform();
   
				rotateTransform.CenterX = 0.5;
				rotateTransform.CenterY = 0.5;
				rotateTransform.Angle = 180;
   

				// Rotated by 180 degrees, the stack's first child ends up at the bottom, so green
				// sits lowest and yellow, red and reduction stack above it.
				this.m_panelStack.LayoutTransform = rotateTransform;



				m_rcLevelGreen = new Rectangle();
				// FindResource throws when a key is missing, which the constructor logs and
				// rethrows; a resource that is not a Brush leaves the fill null.
				m_rcLevelGreen.Fill = this.FindResource("LevelMeterBackground_NormalGreen") as Brush;


				m_rcLevelYellow = new Rectangle();
				m_rcLevelYellow.Fill = this.FindResource("LevelMeterBackground_LevelYellow") as Brush;

				m_rcLevelRed = new Rectangle();
				m_rcLevelRed.Fill = this.FindResource("LevelMeterBackground_PeakRed") as Brush;

				m_rcReduction = new Rectangle();
				m_rcReduction.Fill = this.FindResource("LevelMeterBackground_CompOrange") as Brush;
				

				m_panelStack.Children.Add(m_rcLevelGreen);
				m_panelStack.Children.Add(m_rcLevelYellow);
				m_panelStack.Children.Add(m_rcLevelRed);
				m_panelStack.Children.Add(m_rcReduction);

				m_rcBack = new Rectangle();
				m_rcBack.Stroke = Brushes.WhiteSmoke;
				// Added after the stack, so its stroke outline is drawn over the bars.
				this.Children.Add(m_rcBack);


				this.SizeChanged += new SizeChangedEventHandler(DynamicsMeter_SizeChanged);
				
			}catch(Exception ex){
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}



		private void DynamicsMeter_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Uses the explicit Width and Height, insetting the stack 2 px left and 1 px top and
			// shrinking it by 3 and 1; failures here are logged but not rethrown.
			try{
				this.m_rcBack.Width = this.Width;
				this.m_rcBack.Height = this.Height;

				Canvas.SetLeft(m_panelStack, 2);
				Canvas.SetTop(m_panelStack, 1);

				m_panelStack.Width = this.Width - 3;
				m_panelStack.Height = this.Height - 1;

				m_rcLevelGreen.Width = m_panelStack.Width;
				m_rcLevelYellow.Width = m_panelStack.Width;
				m_rcLevelRed.Width = m_panelStack.Width;
				m_rcReduction.Width = m_panelStack.Width;

				
			}catch(Exception ex){
				LoggingHelper.ErrorLog(ex);
				
			}

		}

		protected void DrawLevelMeter(LevelMeterGYRHeight dGYRHeight)
		{
			// Zero or negative heights are clamped to 0.
			this.m_rcLevelGreen.Height = (dGYRHeight.dGreenHeight <= 0) ? 0.0 : dGYRHeight.dGreenHeight;
			this.m_rcLevelYellow.Height = (dGYRHeight.dYellowHeight <= 0) ? 0.0 : dGYRHeight.dYellowHeight;
			this.m_rcLevelRed.Height = (dGYRHeight.dRedHeight <= 0) ? 0.0 : dGYRHeight.dRedHeight;
		}

		protected void DrawReductionMeter(double dHeight)
		{
			this.m_rcReduction.Height = (dHeight <= 0) ? 0.0 : dHeight;
		}

		protected virtual LevelMeterGYRHeight GetLevelMeterHeight(int nLevel)
		{
			// The base returns all zeros, so without an override the level bars stay empty.
			LevelMeterGYRHeight dRtn;
			dRtn.dGreenHeight = 0;
			dRtn.dYellowHeight = 0;
			dRtn.dRedHeight = 0;

			return dRtn;
		}

		protected double GetReductionMeterHeight(int nReductionLevel)
		{
			return (Math.Abs(nReductionLevel) * this.MeterLengthUnit);

		}

		

	}
}
