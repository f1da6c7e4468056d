/*
 * Keeps the axis ranges of a graph and shares them with WPF elements through two-way bindings. One
 * horizontal frequency range serves every graph type. The vertical range and vertical step are
 * stored per type in three-slot arrays indexed by TypeValue, and switching GraphType loads that
 * type's saved values. The Func* methods turn step commands into candidate values and pass them to
 * the Set* methods. Those clamp against the application frequency limits or the per-type
 * EQFunc.tbMaxMin table, and each assignment raises PropertyChanged so bound elements, wired by
 * Bind or SearchBindTarget, follow the change.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Collections.Generic;

using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.EQCtrl
{
    public class GraphMinMax : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for PropertyChanged; the add and remove accessors swap it atomically,
        /// and each property setter invokes it directly.
        /// </summary>
        private PropertyChangedEventHandler m_propertyChangedEventHandler;

        // Dependency Property Definition.
        public static readonly DependencyProperty GraphTypeProperty = DependencyProperty.Register("GraphType", typeof(GraphTypeMode), typeof(DependencyObject));
        /// <summary>
        /// Target properties that Bind attaches the Horz, Vert and StepY bindings to; each
        /// registered type, Range or double, matches the CLR property bound to it.
        /// </summary>
        public static readonly DependencyProperty HorzMinMaxProperty = DependencyProperty.Register("HorzMinMax", typeof(Range), typeof(DependencyObject));
        public static readonly DependencyProperty VertMinMaxProperty = DependencyProperty.Register("VertMinMax", typeof(Range), typeof(DependencyObject));
        public static readonly DependencyProperty VertStepProperty = DependencyProperty.Register("VertStep", typeof(double), typeof(DependencyObject));
        #region Member Variable
        /// <summary>
        /// Current graph type; TypeValue turns it into the slot index for m_aryVert, m_aryStepY and
        /// EQFunc.tbMaxMin.
        /// </summary>
        private GraphTypeMode m_type;

        /// <summary>
        /// Frequency range of the horizontal axis, kept unchanged across graph-type switches.
        /// </summary>
        private Range m_horz;
        /// <summary>
        /// Saved vertical range per graph type, indexes 0 to 2; the Vert setter writes each
        /// assignment back into the current type's slot, so switching types later restores it.
        /// </summary>
        private Range[] m_aryVert;
        private Range m_vert;

        /// <summary>
        /// Saved vertical step per graph type, kept in line with StepY the same way m_aryVert is
        /// kept with Vert.
        /// </summary>
        private double[] m_aryStepY;
        private double m_dStepY;
        #endregion

        public GraphMinMax()
        {
            try
            {
                m_type = GraphTypeMode.Amplitude;

                // The horizontal range starts at the full application frequency limits, the same
                // limits SetXRange, SetFreqMin and SetFreqMax clamp to.
                m_horz = new Range(
                    MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin,
                    MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax);

                m_aryVert = new Range[3];
                m_aryVert[0] = new Range(-18.0d, 18.0d);
                m_aryVert[1] = new Range(-180.0d, 180.0d);
                m_aryVert[2] = new Range(-10.0d, 60.0d);

                m_aryStepY = new double[3];
                m_aryStepY[0] = 3.0d;
                m_aryStepY[1] = 30.0d;
                m_aryStepY[2] = 5.0d;

                // Slot 0 is made current by writing the fields directly rather than through the
                // setters, so no PropertyChanged is raised during construction.
                m_vert = m_aryVert[0];
                m_dStepY = m_aryStepY[0];
            }
            catch (System.Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }

        /// <summary>
        /// Hands this instance to each element WPFTreeHelper.EnumElements returns for IGraphMinMax,
        /// so they all share one set of ranges; entries that do not cast to IGraphMinMax are
        /// skipped.
        /// </summary>
        public void SearchBindTarget(FrameworkElement startElement)
        {
            List<FrameworkElement> lstFWK = WPFTreeHelper.EnumElements(startElement, typeof(IGraphMinMax));

            foreach (FrameworkElement fe in lstFWK)
            {
                IGraphMinMax gmm = fe as IGraphMinMax;

                if (gmm != null)
                {
                    gmm.BindMinMax(this);
                }
            }
        }

        /// <summary>
        /// Moves one end of the horizontal range and lets SetXRange clamp it; the other end passes
        /// through unchanged, and an unknown command passes both unchanged, so the result then
        /// depends only on whether clamping alters the current values.
        /// </summary>
        public virtual bool FuncXRange(XRangeCommand cmd)
        {
            double dMin = m_horz.dMin;
            double dMax = m_horz.dMax;

            switch (cmd)
            {
                case XRangeCommand.INC_FREQ_MIN:
                    dMin = EQFunc.IncFreq(dMin, true, 100.0d);
                    break;

                case XRangeCommand.DEC_FREQ_MIN:
                    dMin = EQFunc.DecFreq(dMin, true, 100.0d);
                    break;

                case XRangeCommand.INC_FREQ_MAX:
                    dMax = EQFunc.IncFreq(dMax, true, 100.0d);
                    break;

                case XRangeCommand.DEC_FREQ_MAX:
                    dMax = EQFunc.DecFreq(dMax, true, 100.0d);
                    break;

                default:
                    break;
            }

            return SetXRange(dMin, dMax);
        }

        /// <summary>
        /// Moves one edge of the vertical range and keeps at least one step between the edges
        /// before SetYRange applies its own checks.
        /// </summary>
        public virtual bool FuncYRange(YRangeCommand cmd)
        {
            int nTypeValue = this.TypeValue;
            double dMin = m_vert.dMin;
            double dMax = m_vert.dMax;
            // The current StepY is both the increment for each command and the minimum gap kept
            // between top and bottom.
            double dRefStep = m_dStepY;

            switch (cmd)
            {
                case YRangeCommand.INC_TOP:
                    dMax = EQFunc.IncGain(dMax, dRefStep);

                    if (dMax > EQFunc.tbMaxMin[nTypeValue].dMax)
                    {
                        dMax = EQFunc.tbMaxMin[nTypeValue].dMax;
                    }
                    break;

                case YRangeCommand.DEC_TOP:
                    dMax = EQFunc.DecGain(dMax, dRefStep);

                    // Keeps the top one step above the bottom; with a bottom of -18 and a step of
                    // 3, any lowered top under -15 becomes -15.
                    if (dMax < (dMin + dRefStep))
                    {
                        dMax = dMin + dRefStep;
                    }
                    break;

                case YRangeCommand.INC_BOTTOM:
                    dMin = EQFunc.IncGain(dMin, dRefStep);

                    // Mirror of the top case: with a top of 18 and a step of 3, a raised bottom
                    // above 15 becomes 15.
                    if (dMin > (dMax - dRefStep))
                    {
                        dMin = dMax - dRefStep;
                    }
                    break;

                case YRangeCommand.DEC_BOTTOM:
                    dMin = EQFunc.DecGain(dMin, dRefStep);

                    if (dMin < EQFunc.tbMaxMin[nTypeValue].dMin)
                    {
                        dMin = EQFunc.tbMaxMin[nTypeValue].dMin;
                    }
                    break;

                default:
                    break;
            }

            // dRefStep is passed on so SetYRange uses the same step when it must push an edge away
            // from the other.
            return SetYRange(dMin, dMax, dRefStep);
        }

        /// <summary>
        /// Clamps each end against the application frequency limits and against the opposite end of
        /// the current Horz, not the new value, then assigns a new Range only if an end differs;
        /// the result tells whether Horz changed and PropertyChanged was raised.
        /// </summary>
        public virtual bool SetXRange(double dMin, double dMax)
        {
            bool bResult = false;

            // SetXが呼ばれる条件をUI側で提限しているのでここでは異常処理は入れない


            // min,maxの値を同時に更新すれば矛盾しないが、周波数の下限/上限は常に変化しているため
            // その都度minとmaxの値を同時に調整しなくてはならない。
            // maxがminになることはあり得ないので、ここでは個別になっている。

            // 下限値の処理
            if (dMin < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                dMin = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (dMin >= Horz.dMax)
            {
                // A minimum at or above the current maximum is pulled below it by EQFunc.DecFreq.
                dMin = EQFunc.DecFreq(Horz.dMax, false);
            }

            // 上限値の処理
            if (dMax > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                dMax = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            else if (dMax <= Horz.dMin)
            {
                dMax = EQFunc.IncFreq(Horz.dMin, false);
            }

            // 変更が行われた場合のみHorzMinMaxを更新
            if (Horz.dMin != dMin) bResult = true;
            // Exact floating-point comparison: any difference, however small, counts as a change.
            if (Horz.dMax != dMax) bResult = true;

            if (bResult)
            {
                // 内容が更新された場合のみ更新
                Horz = new Range(dMin, dMax);
            }

            return bResult;
        }

        /// <summary>
        /// A dMax at or above the current top is handled as a top edit, anything else as a bottom
        /// edit, and each branch settles the edited edge first, then the other. Edges are clamped
        /// to the type's EQFunc.tbMaxMin limits, and an edge that meets or crosses the other is
        /// rebuilt from the current range. FuncYRange passes the unchanged top for bottom commands,
        /// so those take the first branch too.
        /// </summary>
        public virtual bool SetYRange(double dMin, double dMax, double dRefStep)
        {
            bool bResult = false;

            // SetYが呼ばれる条件をUI側で提限しているのでここでは異常処理は入れない
            int nTypeValue = this.TypeValue;

            // 【minmaxがひっくり返った時の保険】
            // 現在のmaxより大きい時に頂上の更新となる。
            // それ以外は底辺の更新。はみ出た時は終端側を更新する。
            if (dMax >= m_vert.dMax)
            {
                if (dMax > EQFunc.tbMaxMin[nTypeValue].dMax)
                {
                    dMax = EQFunc.tbMaxMin[nTypeValue].dMax;
                }
                else if (dMax <= m_vert.dMin)
                {
                    // Reached only when the current range is inverted or empty, since dMax here is
                    // at least the current top; the top is rebuilt one step above the current
                    // bottom.
                    dMax = EQFunc.IncGain(m_vert.dMin, dRefStep);
                }

                if (dMin < EQFunc.tbMaxMin[nTypeValue].dMin)
                {
                    dMin = EQFunc.tbMaxMin[nTypeValue].dMin;
                }
                else if (dMin >= dMax)
                {
                    // The bottom is rebuilt one step below the current top, not below the new
                    // dMax.
                    dMin = EQFunc.DecGain(m_vert.dMax, dRefStep);
                }
            }
            else
            {
                // Bottom-edit branch: dMax is below the current top here, as after a FuncYRange
                // DEC_TOP.
                if (dMin < EQFunc.tbMaxMin[nTypeValue].dMin)
                {
                    dMin = EQFunc.tbMaxMin[nTypeValue].dMin;
                }
                else if (dMin >= m_vert.dMax)
                {
                    dMin = EQFunc.DecGain(m_vert.dMax, dRefStep);
                }

                if (dMax > EQFunc.tbMaxMin[nTypeValue].dMax)
                {
                    dMax = EQFunc.tbMaxMin[nTypeValue].dMax;
                }
                else if (dMax <= dMin)
                {
                    // If the clamped dMin now meets or passes dMax, the top is rebuilt one step
                    // above the current bottom.
                    dMax = EQFunc.IncGain(m_vert.dMin, dRefStep);
                }
            }

            // 変更が行われた場合のみ縦軸MinMaxを更新
            if (m_vert.dMin != dMin) bResult = true;
            if (m_vert.dMax != dMax) bResult = true;

            if (bResult)
            {
                // 内容が更新された場合のみ更新
                Vert = new Range(dMin, dMax);
            }

            return bResult;
        }

        /// <summary>
        /// Clamps dStep into the current type's dStepMin to dStepMax range and assigns StepY only
        /// when the value differs, so PropertyChanged fires only on a real change.
        /// </summary>
        public virtual bool SetYStep(double dStep)
        {
            bool bResult = false;
            // SetYStepが呼ばれる条件をUI側で提限しているのでここでは異常処理は入れない
            int nTypeValue = this.TypeValue;

            // Amplitude/G-L-R/Phase/Timeは縦軸ステップを可変に並行して編集できる様にした
            if (dStep < EQFunc.tbMaxMin[nTypeValue].dStepMin)
            {
                dStep = EQFunc.tbMaxMin[nTypeValue].dStepMin;
            }
            else if (dStep > EQFunc.tbMaxMin[nTypeValue].dStepMax)
            {
                dStep = EQFunc.tbMaxMin[nTypeValue].dStepMax;
            }

            if (this.StepY != dStep)
            {
                // 内容が更新された場合のみ更新
                StepY = dStep;
            }

            return bResult;
        }

        // StepYの方が均一遅延のときなどはクラスとして必要だと思ったので
        // SetYStepだけでオーバーロードしていない。
        public virtual bool FuncYStep(YRangeCommand cmd)
        {
            // Starts from the current step and passes 1.0 as the step argument to EQFunc.IncGain
            // or DecGain, whatever the graph type.
            double dStep = this.StepY;
            int nTypeValue = this.TypeValue;

            switch (cmd)
            {
                case YRangeCommand.INC_YSTEP:
                    dStep = EQFunc.IncGain(dStep, 1.0d);

                    // A step larger than the visible vertical span is cut to the span; with Vert
                    // at -18 to 18 that cap is 36, though SetYStep may still lower it to dStepMax.
                    if (dStep > (Vert.dMax - Vert.dMin))
                    {
                        dStep = (Vert.dMax - Vert.dMin);
                    }
                    break;

                case YRangeCommand.DEC_YSTEP:
                    dStep = EQFunc.DecGain(dStep, 1.0d);

                    if (dStep < EQFunc.tbMaxMin[nTypeValue].dStepMin)
                    {
                        dStep = EQFunc.tbMaxMin[nTypeValue].dStepMin;
                    }
                    break;

                default:
                    break;
            }

            // SetYStep applies the table limits again, so its dStepMin floor wins over the span
            // cap when the span is smaller.
            return this.SetYStep(dStep);
        }

        #region Setters
        /// <summary>
        /// Unlike SetXRange this always assigns Horz, so PropertyChanged fires even when the value
        /// is unchanged; the current maximum is kept.
        /// </summary>
        public void SetFreqMin(double dFreqMin)
        {
            double dResult = dFreqMin;

            // 下限値の処理
            if (dResult < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                dResult = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
            }
            else if (dResult >= Horz.dMax)
            {
                // A minimum at or above the current maximum is pulled below it with the same
                // arguments FuncXRange uses for its steps.
                dResult = EQFunc.DecFreq(Horz.dMax, true, 100.0d);
            }

            this.Horz = new Range(dResult, m_horz.dMax);
        }

        /// <summary>
        /// Mirror of SetFreqMin for the upper end; it also always assigns Horz and keeps the
        /// current minimum.
        /// </summary>
        public void SetFreqMax(double dFreqMax)
        {
            double dResult = dFreqMax;

            // 上限値の処理
            if (dResult > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                dResult = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
            }
            else if (dResult <= Horz.dMin)
            {
                dResult = EQFunc.IncFreq(Horz.dMin, true, 100.0d);
            }

            this.Horz = new Range(m_horz.dMin, dResult);
        }

        /// <summary>
        /// Clamps a new bottom to the type's table minimum, or to one StepY below the current top
        /// when it reaches the top, then always assigns Vert; with Vert at -18 to 18 and StepY 3, a
        /// request of 20 that passes the table check becomes 15.
        /// </summary>
        public void SetYMin(double dYMin)
        {
            double dYStep = StepY;
            double dResult = dYMin;
            int nTypeValue = this.TypeValue;

            if (dResult < EQFunc.tbMaxMin[nTypeValue].dMin)
            {
                dResult = EQFunc.tbMaxMin[nTypeValue].dMin;
            }
            else if (dResult >= Vert.dMax)
            {
                dResult = Vert.dMax - dYStep;
            }

            this.Vert = new Range(dResult, m_vert.dMax);
        }

        /// <summary>
        /// Mirror of SetYMin: a top at or below the current bottom becomes one StepY above it, so
        /// -20 with Vert at -18 to 18 and StepY 3 becomes -15 if it passes the table check.
        /// </summary>
        public void SetYMax(double dYMax)
        {
            double dYStep = StepY;
            double dResult = dYMax;
            int nTypeValue = this.TypeValue;

            if (dResult > EQFunc.tbMaxMin[nTypeValue].dMax)
            {
                dResult = EQFunc.tbMaxMin[nTypeValue].dMax;
            }
            else if (dResult <= Vert.dMin)
            {
                dResult = Vert.dMin + dYStep;
            }

            this.Vert = new Range(m_vert.dMin, dResult);
        }
        #endregion

        #region Event
        /// <summary>
        /// Add and remove use a compare-and-swap loop instead of a lock: each pass builds a new
        /// delegate from a snapshot of the field and stores it only if the field still holds that
        /// snapshot.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler prev = m_propertyChangedEventHandler;
                PropertyChangedEventHandler relay = (PropertyChangedEventHandler)System.Delegate.Combine(prev, value);

                // CompareExchange returns the value it found; anything other than prev means
                // another thread changed the field, so the combine is redone from the fresh value.
                while ((object)System.Threading.Interlocked.CompareExchange(ref m_propertyChangedEventHandler, relay, prev) != (object)prev)
                {
                    prev = m_propertyChangedEventHandler;
                    relay = (PropertyChangedEventHandler)System.Delegate.Combine(prev, value);
                }
            }
            remove
            {
                PropertyChangedEventHandler prev = m_propertyChangedEventHandler;
                PropertyChangedEventHandler relay = (PropertyChangedEventHandler)System.Delegate.Remove(prev, value);

                while ((object)System.Threading.Interlocked.CompareExchange(ref m_propertyChangedEventHandler, relay, prev) != (object)prev)
                {
                    prev = m_propertyChangedEventHandler;
                    relay = (PropertyChangedEventHandler)System.Delegate.Remove(prev, value);
                }
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Underlying integer of the GraphType enum, used as the index into the three-slot arrays
        /// and EQFunc.tbMaxMin; a value outside 0 to 2 makes the array lookups throw.
        /// </summary>
        public int TypeValue
        {
            get
            {
                return System.Convert.ToInt32(m_type);
            }
        }
        public GraphTypeMode GraphType
        {
            get { return m_type; }
            set
            {
                // m_type must change before Vert and StepY are assigned, because those setters
                // write back into the slot TypeValue picks; in this order they restore the new
                // type's saved values into its own slot instead of copying them over the old
                // type's slot.
                m_type = value;
                this.Vert = m_aryVert[TypeValue];
                this.StepY = m_aryStepY[TypeValue];
                // Listeners get the Vert and StepY notifications before GraphType is announced.
                if (this.m_propertyChangedEventHandler != null)
                {
                    m_propertyChangedEventHandler(this, new PropertyChangedEventArgs("GraphType"));
                }
            }
        }
        /// <summary>
        /// Each assignment raises PropertyChanged; callers such as SetXRange skip the assignment
        /// when nothing changed.
        /// </summary>
        public Range Horz
        {
            get { return m_horz; }
            set
            {
                m_horz = value;
                if (this.m_propertyChangedEventHandler != null)
                {
                    m_propertyChangedEventHandler(this, new PropertyChangedEventArgs("Horz"));
                }
            }

        }
        /// <summary>
        /// Each assignment becomes the current range and is also saved as the current type's slot,
        /// and PropertyChanged is raised even for an equal value.
        /// </summary>
        public Range Vert
        {
            get { return m_vert; }
            set
            {
                // Please do not freezing for GraphMinMax.
                // GraphMinMax have many nested gui element in Eqcontrol gui element more than BindingExpresion is freezing.
                // Because CanFreeze value is False.
                m_aryVert[TypeValue] = m_vert = value;
                if (this.m_propertyChangedEventHandler != null)
                {
                    m_propertyChangedEventHandler(this, new PropertyChangedEventArgs("Vert"));
                }
            }
        }
        /// <summary>
        /// Like Vert, each assignment is also stored in m_aryStepY for the current type.
        /// </summary>
        public double StepY
        {
            get { return m_dStepY; }
            set
            {
                m_aryStepY[TypeValue] = m_dStepY = value;
                if (this.m_propertyChangedEventHandler != null)
                {
                    m_propertyChangedEventHandler(this, new PropertyChangedEventArgs("StepY"));
                }
            }
        }
        #endregion
        /// <summary>
        /// GraphType is always bound, Horz only for HORIZONTAL or BOTH, and Vert and StepY only for
        /// VERTICAL or BOTH; the paths are string names, so renaming a property breaks its binding
        /// without a compile error.
        /// </summary>
        public void Bind(FrameworkElement fwkElement, GraphMinMaxMode mode)
        {
            Binding binding;

            binding = new Binding("GraphType");
            binding.Source = this;
            // TwoWay lets a value set on the element flow back into the property setter, which
            // raises PropertyChanged for other bound elements; NotifyOnTargetUpdated makes the
            // element raise TargetUpdated when this source pushes a value.
            binding.Mode = BindingMode.TwoWay;
            binding.NotifyOnTargetUpdated = true;
            fwkElement.SetBinding(GraphTypeProperty, binding);

            if (mode == GraphMinMaxMode.HORIZONTAL || mode == GraphMinMaxMode.BOTH)
            {
                binding = new Binding("Horz");
                binding.Source = this;
                binding.Mode = BindingMode.TwoWay;
                binding.NotifyOnTargetUpdated = true;
                fwkElement.SetBinding(HorzMinMaxProperty, binding);
            }

            if (mode == GraphMinMaxMode.VERTICAL || mode == GraphMinMaxMode.BOTH)
            {
                binding = new Binding("Vert");
                binding.Source = this;
                binding.Mode = BindingMode.TwoWay;
                binding.NotifyOnTargetUpdated = true;
                fwkElement.SetBinding(VertMinMaxProperty, binding);

                binding = new Binding("StepY");
                binding.Source = this;
                binding.Mode = BindingMode.TwoWay;
                binding.NotifyOnTargetUpdated = true;
                fwkElement.SetBinding(VertStepProperty, binding);
            }
        }
    }
}
