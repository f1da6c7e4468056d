/*
 * A WPF panel that edits one equalizer point, the ActivePoint, which is stored under the
 * ActivePointProperty owned by ActiveEQObject rather than by this class. The click, spin and
 * mouse-wheel handlers each reread ActivePoint, check that it exists and that it allows editing,
 * and then call the point's own setters or step methods, so ranges and steps come from the point.
 * When the ActivePoint binding target updates, OnActivePointChanged rebinds the child controls to
 * the new point, and ShowOrHideControls enables or disables their parent panels; a change to
 * EQFilterType reruns that enabling. Handlers log and swallow exceptions, while the constructor
 * logs and rethrows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MELDARIA.LegacyControls;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// EQPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class EQPanel : MELDARIA.EQCtrl.Logic.IActiveEQObject, MELDARIA.EQCtrl.IGraphMinMax, System.IDisposable
    {
        #region Static Members
        /// <summary>
        /// Bubbling event raised by the table button; the panel itself does nothing else with it,
        /// so listeners higher in the tree decide what the table display means.
        /// </summary>
        public static readonly RoutedEvent DispTableEvent = EventManager.RegisterRoutedEvent("DispTable", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EQPanel));
        /// <summary>
        /// Registered in the static constructor so that the change callback can be attached; if
        /// registration throws, the exception is only logged and this field stays null.
        /// </summary>
        public static readonly DependencyProperty EQFilterTypeProperty;

        static EQPanel()
        {
            try
            {
                FrameworkPropertyMetadata meta = new FrameworkPropertyMetadata(
                    new PropertyChangedCallback(OnEQFilterTypeChanged));
                EQFilterTypeProperty = DependencyProperty.Register("EQFilterType", typeof(System.Int32),
                    typeof(EQPanel), meta);
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns null when nothing is set or when the stored value is not an EQPointObj, and
        /// every handler below checks for that null before acting.
        /// </summary>
        public MELDARIA.EQCtrl.Logic.EQPointObj ActivePoint
        {
            get
            {
                return this.GetValue(MELDARIA.EQCtrl.Logic.ActiveEQObject.ActivePointProperty) as MELDARIA.EQCtrl.Logic.EQPointObj;
            }
            set
            {
                this.SetValue(MELDARIA.EQCtrl.Logic.ActiveEQObject.ActivePointProperty, value);
            }
        }
        public int EQFilterType
        {
            get
            {
                // GetValue returns a boxed object, so the value is converted back to an int.
                return System.Convert.ToInt32(this.GetValue(EQFilterTypeProperty));
            }
            set
            {
                this.SetValue(EQFilterTypeProperty, value);
            }
        }
        /// <summary>
        /// Write-only switch that sets IsEnabled on the buttons themselves. ShowOrHideControls
        /// works separately on their parent panels, and in WPF a control is usable only if it and
        /// all its ancestors are enabled, so both switches must allow it.
        /// </summary>
        public bool IsEnableEdit
        {
            set
            {
                this.m_btnType.IsEnabled = value;

                this.m_btnFreq.IsEnabled = value;
                this.m_spnFreq.IsEnabled = value;

                this.m_btnGain.IsEnabled = value;
                this.m_spnGain.IsEnabled = value;

                this.m_btnQ.IsEnabled = value;

                this.m_btnOnOff.IsEnabled = value;
            }
        }
        public event RoutedEventHandler DispTable
        {
            add { AddHandler(DispTableEvent, value); }
            remove { RemoveHandler(DispTableEvent, value); }
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// Opens the filter-type menu only for points whose control type is EQ.
        /// </summary>
        private void m_btnType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null
                    && pobj.ControlType == ControlEntityBase.ControlType.EQ
                    && pobj.IsEnableEdit())
                {
                    // The menu is attached only long enough to open it and is detached again. Each
                    // click therefore builds a fresh menu from the current point's filter kind and
                    // SetFilterType callback.
                    this.m_btnType.ContextMenu = new FilterTypeMenu(pobj.FilterKind, pobj.SetFilterType);
                    this.m_btnType.ContextMenu.IsOpen = true;
                    this.m_btnType.ContextMenu = null;
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_btnFreq_Click(object sender, RoutedEventArgs e)
        {
            try
			{
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null
                    && pobj.IsEnableEdit()
                    && pobj.IsSelectableFreq())
				{
                        // The current frequency is rounded to the FR_3CL resolution only for
                        // display as the dialog's starting value. The value the user enters is
                        // clamped but not rounded here.
                        double freq = EQFunc.RoundFreq(pobj.Freq, EQFunc.FREQRESOLUTION.FR_3CL);
                        MELDARIA.WPFHelper.SingleValueDlg dlg = new SingleValueDlg(
                            "Frequency Setting", "Frequency(Hz) ", freq);
                        dlg.Owner = Window.GetWindow(this);
                        if(dlg.ShowDialog() == true)
                        {
                            freq = dlg.Value;
                            // The value is clamped against the maximum first and then the minimum.
                            // For example, with a maximum of 20000, an entry of 25000 becomes
                            // 20000 before SetFreq is called.
                            if(freq > pobj.GetMaxFreq())
                                freq = pobj.GetMaxFreq();
                            if(freq < pobj.GetMinFreq())
                                freq = pobj.GetMinFreq();
                            pobj.SetFreq(freq);
                        }
				}
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_spnFreq_Click(object sender, RoutedEventArgs e)
        {
            try
			{
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null && pobj.IsEnableEdit())
                {
                    // The spin button reports its direction through OriginalSource as a
                    // SpinButton.CLICK value; any other source is ignored.
                    if(object.Equals(e.OriginalSource, SpinButton.CLICK.UP))
					{
							pobj.IncFreq();
					}
                    else if(object.Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
					{
							pobj.DecFreq();
					}
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_btnGain_Click(object sender, RoutedEventArgs e)
        {
            try
			{
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null
                    && pobj.IsEnableEdit()
                    && pobj.IsSelectableGain())
				{
                        // The dialog opens with the unrounded current gain.
                        MELDARIA.WPFHelper.SingleValueDlg dlg = new SingleValueDlg(
                            "Gain Setting", "Gain(dB) ", pobj.Gain);
                        dlg.Owner = Window.GetWindow(this);
                        if(dlg.ShowDialog() == true)
                        {
                            double gain = dlg.Value;
                            if(gain > pobj.GetMaxGain())
                                gain = pobj.GetMaxGain();
                            if(gain < pobj.GetMinGain())
                                gain = pobj.GetMinGain();
                            // Rounding to the point's gain increment happens after clamping, so
                            // SetGain receives the clamped value snapped to that increment.
                            gain = EQFunc.RoundGain(gain, pobj.GetGainIncrements());
                            pobj.SetGain(gain);
                        }
				}
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_spnGain_Click(object sender, RoutedEventArgs e)
        {
            try
			{
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null && pobj.IsEnableEdit())
                {
                    if(object.Equals(e.OriginalSource, SpinButton.CLICK.UP))
					{
							pobj.IncGain();
					}
                    else if(object.Equals(e.OriginalSource, SpinButton.CLICK.DOWN))
					{
							pobj.DecGain();
					}
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_btnQ_Click(object sender, RoutedEventArgs e)
        {
            try
			{
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null
                    && pobj.IsEnableEdit()
                    && pobj.IsSelectableQ())
				{
						// The Q menu receives the current Q index so it can show the present
						// choice, SetQIndex as its callback, and the point's Q display mode.
						this.m_btnQ.ContextMenu = new QMenu(pobj.FilterKind, pobj.GetQIndex(), pobj.SetQIndex, pobj.GetQDispMode());
						this.m_btnQ.ContextMenu.IsOpen = true;
						this.m_btnQ.ContextMenu = null;
				}
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_btnOnOff_Click(object sender, RoutedEventArgs e)
        {
            try
			{
                EQPointObj pobj = this.ActivePoint;
                // Thru points cannot be toggled, which matches ShowOrHideControls disabling the
                // on/off button's panel for Thru.
                if(pobj != null
                    && pobj.IsEnableEdit()
                    && pobj.FilterKind != FILTERKIND.Thru)
				{
						// Flips the current on/off state.
						pobj.SetFilterOnOff(pobj.IsFilterOn ? false : true);
				}
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_btnFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null && pobj.IsEnableEdit())
				{
						// Integer division by 80 truncates toward zero. A standard notch of 120
						// gives 1 step, 240 gives 3, and -120 gives -1, while any delta smaller
						// than 80 in size gives no step. The sign picks DecFreq or IncFreq, called
						// once per step.
						int delta = e.Delta / 80;
						if(delta < 0)
							for(; delta < 0; delta++)
								pobj.DecFreq();
						else
							for(; delta > 0; delta--)
								pobj.IncFreq();
				}
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_btnGain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null && pobj.IsEnableEdit())
				{
						// Same stepping as the frequency wheel: Delta divided by 80, truncated,
						// with one IncGain or DecGain call per step.
						int delta = e.Delta / 80;
						if(delta < 0)
							for(; delta < 0; delta++)
								pobj.DecGain();
						else
							for(; delta > 0; delta--)
								pobj.IncGain();
				}
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_btnQ_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                EQPointObj pobj = this.ActivePoint;
                if(pobj != null && pobj.IsEnableEdit())
				{
						// The direction is reversed compared with frequency and gain: wheel down,
						// a negative delta, calls IncQ, and wheel up calls DecQ.
						int delta = e.Delta / 80;
						if(delta < 0)
							for(; delta < 0; delta++)
								pobj.IncQ();
						else
							for(; delta > 0; delta--)
								pobj.DecQ();
				}
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// TargetUpdated also reaches this panel from the child bindings created with
        /// NotifyOnTargetUpdated in OnActivePointChanged. Filtering on the property name keeps
        /// those updates from triggering a rebind.
        /// </summary>
        private void EQPanel_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                if(e.Property.Name == "ActivePoint")
                {
                    this.OnActivePointChanged();
                    this.ShowOrHideControls();
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Static callback attached to EQFilterTypeProperty. A new filter type can change which
        /// parameters the point allows, so the enabling is recomputed.
        /// </summary>
        private static void OnEQFilterTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                EQPanel eq = d as EQPanel;
                if(eq != null)
                {
                    eq.ShowOrHideControls();
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void m_btnTable_Click(object sender, RoutedEventArgs e)
        {
            try
			{
					RaiseEvent(new RoutedEventArgs(DispTableEvent));
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Builds the options menu. It always carries the resolution flags from the EQSettings
        /// singleton, SetResolution as their callback, and the panel's GraphMinMax.
        /// </summary>
        private void m_btnOption_Click(object sender, RoutedEventArgs e)
        {
            try
			{

                // Both flags are filled by GetResolution through ref before the menu is built.
                bool bIsFineFreq = false, bIsFineGain = false;
                MELDARIA.EQCtrl.Logic.EQSettings.GetInstance().GetResolution(ref bIsFineFreq, ref bIsFineGain);
                // The null case and the case without octave display build the same menu. Only a
                // point that allows octave display adds its Q display mode setter and current
                // mode.
                if(this.ActivePoint == null)
                {
                    this.m_btnOption.ContextMenu = new OptionMenu(this, this.m_grpMinMax,
                        MELDARIA.EQCtrl.Logic.EQSettings.GetInstance().SetResolution, bIsFineFreq, bIsFineGain);
                }
                else if(this.ActivePoint.IsEnableOctaveDisp())
                {
                    this.m_btnOption.ContextMenu = new OptionMenu(this, this.m_grpMinMax,
                        this.ActivePoint.SetQDispMode, this.ActivePoint.GetQDispMode(), MELDARIA.EQCtrl.Logic.EQSettings.GetInstance().SetResolution, bIsFineFreq, bIsFineGain);
                }
                else
                {
                    this.m_btnOption.ContextMenu = new OptionMenu(this, this.m_grpMinMax,
                        MELDARIA.EQCtrl.Logic.EQSettings.GetInstance().SetResolution, bIsFineFreq, bIsFineGain);
                }

                // Opened and then detached, the same pattern as the type and Q menus.
                this.m_btnOption.ContextMenu.IsOpen = true;
                this.m_btnOption.ContextMenu = null;
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        public EQPanel()
        {
            try
            {
                InitializeComponent();
                // Until a point arrives, the parent panels of the frequency, gain, Q and on/off
                // buttons start disabled; the type button's panel is left as it is.
                EnableUIElement(this.m_btnFreq, false);
                EnableUIElement(this.m_btnGain, false);
                EnableUIElement(this.m_btnQ, false);
                EnableUIElement(this.m_btnOnOff, false);
                this.m_btnOption.TextContent = MELDARIA.D2K.Data.Properties.Resources.EQ_OPTION;

                // Subscribing here is what drives OnActivePointChanged and ShowOrHideControls once
                // ActivePoint is bound.
                this.TargetUpdated += new EventHandler<DataTransferEventArgs>(EQPanel_TargetUpdated);
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Unlike the event handlers, a failure here is rethrown, so construction of the
                // panel fails.
                throw ex;
            }
        }

        #region Dispose Pattern 実装
        /// <summary>
        /// リソース解放を行います
        /// </summary>
        public void Dispose()
        {
            // Only drops the GraphMinMax reference that the option menu uses; it removes no
            // bindings or handlers.
            this.m_grpMinMax = null;
        }
        #endregion
        /// <summary>
        /// オブジェクトのバインドを行います
        /// </summary>
        /// <param name="eqObject"></param>
        public void BindActiveEQObject(MELDARIA.EQCtrl.Logic.ActiveEQObject eqObject)
        {
            // The binding is done by the ActiveEQObject side, which receives this panel.
            eqObject.Bind(this);
        }
        protected GraphMinMax m_grpMinMax = null;

        /// <summary>
        /// 図面の X軸・Y軸サイズのバインドを行います
        /// </summary>
        /// <param name="gmm">バインドする図面オブジェクト</param>
        public void BindMinMax(GraphMinMax gmm)
        {
            // The reference is kept for the option menu. The panel binds in BOTH mode, whereas
            // FreqInd binds only in HORIZONTAL mode.
            this.m_grpMinMax = gmm;
            gmm.Bind(this, GraphMinMaxMode.BOTH);
        }

        /// <summary>
        /// ポイント切り替え
        /// </summary>
        private void OnActivePointChanged()
        {
            //タイプ
            Binding binding = new Binding("FilterType");
            // Each binding takes the current ActivePoint object directly as its source, so these
            // bindings do not follow a later point by themselves; this method must run again on
            // every change, which EQPanel_TargetUpdated does.
            binding.Source = this.ActivePoint;

            this.SetBinding(EQFilterTypeProperty, binding);

            //ボタン
            binding = new Binding("FilterTypeText");
            binding.Source = this.ActivePoint;
            // NotifyOnTargetUpdated makes these updates raise TargetUpdated, and
            // EQPanel_TargetUpdated filters them out by property name.
            binding.NotifyOnTargetUpdated = true;
            this.m_btnType.SetBinding(MenuButton.TextContentProperty, binding);

            // ラベル
            binding = new Binding("FilterTypeText");
            binding.Source = this.ActivePoint;
            binding.NotifyOnTargetUpdated = true;
            this.m_lblType.SetBinding(ContentControl.ContentProperty, binding);

            //周波数
            this.m_btnFreq.DataContext = this.ActivePoint;
            // The frequency, gain and on/off buttons use DataContext plus a path binding rather
            // than an explicit Source.
            this.m_btnFreq.SetBinding(ContentControl.ContentProperty, "FreqText");

            //ゲイン
            this.m_btnGain.DataContext = this.ActivePoint;
            this.m_btnGain.SetBinding(ContentControl.ContentProperty, "GainText");

            //Q
            binding = new Binding("QText");
            binding.Source = this.ActivePoint;
            binding.NotifyOnTargetUpdated = true;
            this.m_btnQ.SetBinding(MenuButton.TextContentProperty, binding);

            //ON/OFF
            this.m_btnOnOff.DataContext = this.ActivePoint;
			this.m_btnOnOff.SetBinding(ContentControl.ContentProperty, "FilterOnOffText");

            // Both elements are visible only until the first pass collapses one of them. The
            // choice between the type button and the type label is therefore made once, from the
            // control type of the first point shown, and later points do not change it.
            if(this.m_btnType.Visibility == Visibility.Visible && this.m_lblType.Visibility == Visibility.Visible)
            {
                // LpfHpf keeps the read-only label and hides the menu button. Every other control
                // type keeps the button and hides the label.
                if(this.ActivePoint.ControlType == ControlEntityBase.ControlType.LpfHpf)
                {
                    this.m_btnType.Visibility = Visibility.Collapsed;
                    return;
                }
                this.m_lblType.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// UIElementの使用可否設定のヘルパメソッド
        /// 親Panelを特定してそちらを使用不可とする
        /// </summary>
        /// <param name="element"></param>
        private static void EnableUIElement(System.Windows.FrameworkElement element, bool bEnabled)
        {
            // Enables the element's parent rather than the element, so any siblings in that panel
            // follow too. If the parent is not a Panel, nothing changes.
            Panel panel = element.Parent as Panel;
            if(panel != null)
            {
                panel.IsEnabled = bEnabled;
            }
        }
        private void ShowOrHideControls()
        {
            // With no active point, the current enabled state of the panels is left unchanged.
            if(this.ActivePoint != null)
            {
                EnableUIElement(this.m_btnFreq, this.ActivePoint.IsSelectableFreq());
                EnableUIElement(this.m_btnGain, this.ActivePoint.IsSelectableGain());
                EnableUIElement(this.m_btnQ, this.ActivePoint.IsSelectableQ());
                EnableUIElement(this.m_btnOnOff, this.ActivePoint.FilterKind != FILTERKIND.Thru);
            }
        }
    }
}
