/*
 * Draws a gate meter for an Automix channel: bars for level and, in one mode, reduction. Attach
 * takes an AutomixObj and a GateStatusObj and binds three private dependency properties to them.
 * It also works out the pixel scale from the application entity's GateMeterThreshMin and
 * GateMeterThreshMax. Any change to GateStatus calls OnGateStatusChanged. That method reads
 * RMSLevel and ReductionLevel from ActiveStatusObject, picks values according to InOutMode and
 * sends them through GetLevelMeterHeight to the base class's draw methods. GetGraphPoint maps data
 * coordinates into the control's current size using that same threshold range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

using MELDARIA.WPFHelper;
using MELDARIA.D2K.Data;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.DynamicsCtrl
{
    public enum ARROWMODE
    {
        HORIZONTAL, VERTICAL,
    }
    public class AutomixMeter : DynamicsMeter
    {
        #region Properties

        public Logic.AutomixObj ActiveObject { get; private set; }
        /// <summary>
        /// Read directly by OnGateStatusChanged. It must be assigned before any GateStatus callback
        /// can fire.
        /// </summary>
        public GateStatusObj ActiveStatusObject { get; private set; }

        /// <summary>
        /// No CLR wrapper exists for this property. Its value is set only through the binding made
        /// in Attach, and it shares OnAutomixValueChanged with GateHysteresis.
        /// </summary>
        private static readonly DependencyProperty GateThreshProperty =
        DependencyProperty.Register("GateThresh",
                                     typeof(int),
                                     typeof(AutomixMeter),
                                     new FrameworkPropertyMetadata(
                                             new PropertyChangedCallback(OnAutomixValueChanged)));

        private static readonly DependencyProperty GateHysteresisProperty =
        DependencyProperty.Register("GateHysteresis",
                                     typeof(int),
                                     typeof(AutomixMeter),
                                     new FrameworkPropertyMetadata(
                                             new PropertyChangedCallback(OnAutomixValueChanged)));

        /// <summary>
        /// The bound value itself is never read. A change only acts as a trigger, and the redraw
        /// reads its levels from ActiveStatusObject.
        /// </summary>
        private static readonly DependencyProperty GateStatusProperty =
        DependencyProperty.Register("GateStatus",
                                     typeof(int),
                                     typeof(AutomixMeter),
                                     new FrameworkPropertyMetadata(
                                             new PropertyChangedCallback(OnGateStatusChanged)));

        #endregion
        #region Events
        private static void OnAutomixValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Any other DependencyObject type is ignored. Exceptions are logged and not
                // rethrown, so a drawing failure stays inside the property-change callback.
                AutomixMeter panel = d as AutomixMeter;

                if (panel != null)
                {
                    panel.OnAutomixValueChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        //------------------------------------------------------------------------------------
        private static void OnGateStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                AutomixMeter panel = d as AutomixMeter;

                if (panel != null)
                {
                    panel.OnGateStatusChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region Public Functions
        // ============================================================
        //  Attach
        //      Attaches to an Automix object
        //
        public void Attach(Logic.AutomixObj objParam, GateStatusObj objStatus)
        {
            // Both objects are stored before any binding is made. Binding GateStatus can fire
            // OnGateStatusChanged at once, and that method reads ActiveStatusObject.
            ActiveObject = objParam;
            ActiveStatusObject = objStatus;

            ApplicationEntity objAppParam = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

            // Pixels per level unit across the full threshold range, computed before the bindings
            // so the first redraw uses the new scale. For example, with Height 160, max 20 and min
            // -60: 160 / (20 + 60) = 2. This uses Height, while GetGraphPoint uses ActualHeight.
            MeterLengthUnit = this.Height / (objAppParam.GateMeterThreshMax + Math.Abs(objAppParam.GateMeterThreshMin));

            Binding bindings;
            bindings = new Binding("GateThresh");
            bindings.Source = objParam;
            SetBinding(AutomixMeter.GateThreshProperty, bindings);

            bindings = new Binding("GateHysteresis");
            bindings.Source = objParam;
            SetBinding(AutomixMeter.GateHysteresisProperty, bindings);

            // The path names match the registered property names. Each binding has an explicit
            // Source, so the control's DataContext plays no part.
            bindings = new Binding("GateStatus");
            bindings.Source = objStatus;
            SetBinding(AutomixMeter.GateStatusProperty, bindings);

            // If the bound GateStatus equals the property's current value, no change callback
            // fires. This call draws the meter once regardless; being outside a try, its
            // exceptions reach the caller.
            OnGateStatusChanged();
        }
        // ============================================================
        //  GetGraphPoint
        //      Return graph point based on data coordinate
        //
        public Point GetGraphPoint(double dX, double dY)
        {
            ApplicationEntity objAppParam = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

            // The same GateMeterThreshMin..GateMeterThreshMax range is passed for both axes. The
            // target rectangle is the control's rendered size.
            return DynamicsGraph.GetGraphPoint(dX, dY, objAppParam.GateMeterThreshMin, objAppParam.GateMeterThreshMax,
                                            objAppParam.GateMeterThreshMin, objAppParam.GateMeterThreshMax,
                        new Rect(0, 0, this.ActualWidth, this.ActualHeight));
        }

        #endregion

        #region Implementations
        // ========================================================================================
        //  OnAutmixValueChanged
        //      Process new Automix value
        //
        private void OnAutomixValueChanged()
        {
        }
        // ========================================================================================
        //  OnGateStatusChanged
        //      Process new gate status
        //
        private void OnGateStatusChanged()
        {
            // InOutMode is inherited. Only IN draws the reduction meter. IN and OUT feed RMSLevel
            // plus ReductionLevel to the level meter, while RMS feeds RMSLevel alone.
            switch (InOutMode)
            {
                case INOUTMODE.IN:
                    {
                        LevelMeterGYRHeight objMeter = GetLevelMeterHeight(ActiveStatusObject.RMSLevel + ActiveStatusObject.ReductionLevel);
                        double dDepthHeight = GetReductionMeterHeight(ActiveStatusObject.ReductionLevel);

                        DrawLevelMeter(objMeter);
                        DrawReductionMeter(dDepthHeight);
                    }
                    break;
                case INOUTMODE.OUT:
                    {
                        LevelMeterGYRHeight objMeter = GetLevelMeterHeight(ActiveStatusObject.RMSLevel + ActiveStatusObject.ReductionLevel);
                        DrawLevelMeter(objMeter);
                    }
                    break;
                case INOUTMODE.RMS:
                    {
                        LevelMeterGYRHeight objMeter = GetLevelMeterHeight(ActiveStatusObject.RMSLevel);
                        DrawLevelMeter(objMeter);
                    }
                    break;
                // Any other mode leaves the meter as last drawn.
                default:
                    break;
            }
        }
        // ========================================================================================
        //  GetLevelMeterHeight
        //      Convert value to height
        //
        protected override LevelMeterGYRHeight GetLevelMeterHeight(int nLevel)
        {
            int nGreen = 0;
            int nYellow = 0;
            int nRed = 0;

            ApplicationEntity objAppParam = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

            // Splits the level into stacked green, yellow and red unit counts. Green spans from
            // the minimum up to zero, yellow from zero up to max minus MARGIN_METER_RED, and red
            // covers the rest. Example with min -60, max 20 and margin 6: level -10 gives green
            // 50; level 5 gives green 60, yellow 5; level 18 gives green 60, yellow 14, red 4.
            if (nLevel < 0)
            {
                nGreen = nLevel + Math.Abs(objAppParam.GateMeterThreshMin);
                nYellow = 0;
                nRed = 0;
            }
            else if (nLevel < Math.Abs(objAppParam.GateMeterThreshMax) - MARGIN_METER_RED)
            {
                nGreen = Math.Abs(objAppParam.GateMeterThreshMin);
                nYellow = nLevel;
                nRed = 0;
            }
            else
            {
                nGreen = Math.Abs(objAppParam.GateMeterThreshMin);
                nYellow = Math.Abs(objAppParam.GateMeterThreshMax) - MARGIN_METER_RED;
                nRed = nLevel - (Math.Abs(objAppParam.GateMeterThreshMax) - MARGIN_METER_RED);
            }

            LevelMeterGYRHeight objHeight;
            // Counts become pixels through MeterLengthUnit, which Attach sets.
            objHeight.dGreenHeight = nGreen * MeterLengthUnit;
            objHeight.dYellowHeight = nYellow * MeterLengthUnit;
            objHeight.dRedHeight = nRed * MeterLengthUnit;

            return objHeight;
        }
        #endregion
    }
}
