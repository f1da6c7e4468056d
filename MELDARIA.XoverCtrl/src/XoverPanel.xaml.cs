/*
 * Edits the active crossover point from a row of buttons: filter type menu, frequency dialog, Q
 * menu, spin and wheel stepping, a graph-scale dialog and a table request. ActivePoint is a shared
 * dependency property linked through ActiveEQObject. When its binding delivers a new value,
 * TargetUpdated fires, the buttons are rebound to that point, and the parameter stack is shown or
 * hidden. EQFilterType is bound to the point's FilterType, so a type change also refreshes which
 * controls are enabled. Edit handlers act only when the active point allows editing. Handlers log
 * and swallow exceptions; the constructor logs and rethrows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.LegacyControls;

using MELDARIA.D2K.Data;

namespace MELDARIA.XoverCtrl
{
    /// <summary>
    /// XoverPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class XoverPanel : UserControl, IActiveEQObject, IGraphMinMax, IDisposable
    {
        /// <summary>
        /// Null until BindMinMax runs and again after Dispose. The scale dialog receives whatever
        /// value it holds at click time.
        /// </summary>
        protected GraphMinMax m_grpMinMax;

        public XoverPanel()
        {
            try
            {
                InitializeComponent();
                m_btnScale.Content = MELDARIA.D2K.Data.Properties.Resources.EQ_SCALE;
                this.TargetUpdated += new EventHandler<DataTransferEventArgs>(XoverPanel_TargetUpdated);
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        /// <summary>
		/// ActivePoint 変更通知プロパティ
		/// </summary>
		public EQPointObj ActivePoint
		{
			get { return this.GetValue( ActiveEQObject.ActivePointProperty ) as EQPointObj; }
			set { this.SetValue( ActiveEQObject.ActivePointProperty ,value); }
		}

        // 依存プロパティ（EQFilterType）の登録
		public static readonly DependencyProperty EQFilterTypeProperty;

		// 依存プロパティ（EQFilterType）の定義
		public int EQFilterType
		{
			get { return Convert.ToInt32( GetValue( EQFilterTypeProperty ) ); }
			set { SetValue( EQFilterTypeProperty ,value ); }
		}

        /// <summary>
        /// Registers EQFilterTypeProperty once, before any instance can read or bind it.
        /// </summary>
        static XoverPanel() // EQFilterTypeの生成と依存プロパティへの登録
		{ 
			// 依存プロパティのメタデータオブジェクトを作る
			FrameworkPropertyMetadata md;

			// The metadata carries only the change callback, so the property's default is the int
			// default, 0.
			md = new FrameworkPropertyMetadata(
				new PropertyChangedCallback( OnEQFilterTypeChanged ) );

			// 依存プロパティとして登録する
			EQFilterTypeProperty = DependencyProperty.Register(
				"EQFilterType", typeof( int ), typeof( XoverPanel ), md );
		}

		/// <summary>
		/// EQテーブル表示要求イベント
		/// </summary>
		public event RoutedEventHandler DispTable
		{
			// Uses EQPanel's routed event, so any handler listening for EQPanel table requests
			// also receives this panel's requests.
			add { AddHandler( EQPanel.DispTableEvent ,value ); }
			remove { RemoveHandler( EQPanel.DispTableEvent ,value ); }
		}

        /// <summary>
        /// 各対象へのメソッド処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void XoverPanel_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                // The FilterTypeText and QText bindings also raise TargetUpdated, which bubbles up
                // from the buttons. The name check ignores those.
                if (e.Property.Name == "ActivePoint")
                {
                    // Rebinding comes first so ShowOrHideControls reads flags from the new point.
                    OnActivePointChanged();
                    ShowOrHideControls();
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// ボタンマウスクリックイベント(タイプボタン)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                XoverFltObj Flt = ActivePoint as XoverFltObj;
                if (Flt != null && Flt.IsEnableEdit())
                {
                    // A new menu is built on each click from the current type, with SetXoverType
                    // as the callback for the chosen entry. The menu is opened, then the button's
                    // ContextMenu is cleared right away.
                    m_btnType.ContextMenu = new FilterTypeMenu(Flt.GetXoverType(), Flt.SetXoverType, true);
                    m_btnType.ContextMenu.IsOpen = true;
                    m_btnType.ContextMenu = null;
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// ボタンマウスクリックイベント(周波数設定)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnFreq_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                XoverFltObj Flt = ActivePoint as XoverFltObj;
                if (Flt != null && Flt.IsEnableEdit() && Flt.IsSelectableFreq())
                {
                    // The dialog starts from the current frequency rounded with EQFunc.RoundFreq.
                    double dNumValue = EQFunc.RoundFreq(Flt.Freq, EQFunc.FREQRESOLUTION.FR_3CL);
                    SingleValueDlg dlg = new SingleValueDlg("Frequency Setting", "Frequency(Hz) ", dNumValue);
                    dlg.Owner = Window.GetWindow(this);
                    // ShowDialog returns a nullable bool, so only an explicit OK applies a value.
                    if (dlg.ShowDialog() == true)
                    {
                        dNumValue = dlg.Value;
                        // The entry is clamped to the point's limits. For example, with limits 20
                        // and 20000, an entry of 25000 becomes 20000. The maximum is checked
                        // before the minimum, so if the minimum ever exceeds the maximum, the
                        // minimum wins.
                        if (dNumValue > Flt.GetMaxFreq())
                        {
                            dNumValue = Flt.GetMaxFreq();
                        }
                        if (dNumValue < Flt.GetMinFreq())
                        {
                            dNumValue = Flt.GetMinFreq();
                        }

                        Flt.SetFreq(dNumValue);
                    }
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// ボタンマウスクリックイベント(Q設定)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnQ_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                XoverFltObj Flt = ActivePoint as XoverFltObj;
                if (Flt != null && Flt.IsEnableEdit() && Flt.IsSelectableQ())
                {
                    // The menu is shown as plain Q values and starts at the current Q index. The
                    // crossover Q index runs 0 to 50, the coarse table QMenu shows for HPF12.
                    m_btnQ.ContextMenu = new QMenu(FILTERKIND.HPF12, Flt.GetQIndex(), Flt.SetQIndex, QDispMode.QValueDecimal);
                    m_btnQ.ContextMenu.IsOpen = true;
                    m_btnQ.ContextMenu = null;
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// ボタンマウスクリックイベント(周波数増減)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spnFreq_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EQPointObj Flt = ActivePoint;
                // Unlike the other handlers, this one accepts any EQPointObj, not only
                // XoverFltObj.
                if (Flt != null && Flt.IsEnableEdit())
                {
                    // The spin button reports its direction through e.OriginalSource as a boxed
                    // SpinButton.CLICK, so object.Equals compares the values. Other sources do
                    // nothing.
                    if (object.Equals(e.OriginalSource, SpinButton.CLICK.INC))
                    {
                        Flt.IncFreq();
                    }
                    else if (object.Equals(e.OriginalSource, SpinButton.CLICK.DEC))
                    {
                        Flt.DecFreq();
                    }
                } 
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// マウスホイールイベント(周波数設定)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnFreq_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                XoverFltObj Flt = ActivePoint as XoverFltObj;
                if (Flt != null && Flt.IsEnableEdit())
                {
                    // Integer division truncates toward zero: a delta of 120 gives 1 step, 240
                    // gives 3, -120 gives -1, and 40 gives none.
                    int iMouseWheelDelta = e.Delta / 80;

                    if (iMouseWheelDelta < 0)
                    {
                        // The post-increment loop runs once per negative step. For -3 it calls
                        // DecFreq three times.
                        while (iMouseWheelDelta++ < 0)
                        {
                            Flt.DecFreq();
                        }
                    }
                    else
                    {
                        while (iMouseWheelDelta-- > 0)
                        {
                            Flt.IncFreq();
                        }
                    }
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// マウスホイールイベント(Qの設定)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnQ_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                XoverFltObj Flt = ActivePoint as XoverFltObj;
                if (Flt != null && Flt.IsEnableEdit())
                {
                    int iMouseWheelDelta = e.Delta / 80;

                    // The direction is the opposite of the frequency wheel: a negative delta
                    // raises Q and a positive delta lowers it.
                    if (iMouseWheelDelta < 0)
                    {
                        while (iMouseWheelDelta++ < 0)
                        {
                            Flt.IncQ();
                        }
                    }
                    else
                    {
                        while (iMouseWheelDelta-- > 0)
                        {
                            Flt.DecQ();
                        }
                    }
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// ボタンマウスクリックイベント(グラフスケール設定)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnScale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog is given m_grpMinMax as it stands, which is null if BindMinMax was
                // never called.
                GraphScaleDlg dlg = new GraphScaleDlg(m_grpMinMax);
                dlg.Owner = Window.GetWindow(this);
                dlg.ShowDialog();
            } catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// EQTableボタンマウスクリックイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnTable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RaiseEvent(new RoutedEventArgs(EQPanel.DispTableEvent));
            } catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        /// <summary>
        /// フィルタタイプ 依存プロパティ変更通知
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnEQFilterTypeChanged(
			DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
            try
            {
                // The callback is static, so d identifies which panel's EQFilterType changed.
                XoverPanel thisUI = d as XoverPanel;
                if (thisUI != null)
                {
                    thisUI.ShowOrHideControls();
                }
            } catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        public void Dispose()
        {
            // Only drops the reference to the graph limits; it does not touch the buttons or
            // bindings.
            m_grpMinMax = null;
        }

        /// <summary>
        /// IActiveEQObjectインターフェイスの実装
        /// </summary>
        /// <param name="eqObject"></param>
        public void BindActiveEQObject( ActiveEQObject eqObject )
		{
			eqObject.Bind( this );
		}

        /// <summary>
		/// GraphMinMax を バインド
		/// <param name="gmm">グラフの最小・最大値</param>
		/// </summary>
		public void BindMinMax( GraphMinMax gmm )
		{
			m_grpMinMax = gmm;
			// Binds in XOVER mode, and the reference is kept for the scale dialog.
			gmm.Bind( this ,GraphMinMaxMode.XOVER );
		}

        /// <summary>
        /// 能動点変更時処理
        /// </summary>
        private void OnActivePointChanged()
        {
            if (ActivePoint != null)
            {
                // Binding FilterType into EQFilterTypeProperty lets a type change on the point
                // reach OnEQFilterTypeChanged and refresh the controls.
                Binding binding = new Binding("FilterType");
                binding.Source = ActivePoint;
                this.SetBinding(EQFilterTypeProperty, binding);

                binding = new Binding("FilterTypeText");
                binding.Source = ActivePoint;
                // This makes the button raise TargetUpdated on each text change; the panel's
                // handler filters those out by property name.
                binding.NotifyOnTargetUpdated = true;
                m_btnType.SetBinding(MenuButton.TextContentProperty, binding);
                m_btnType.DispArrow = true;

                // Frequency text is bound through DataContext and a path, not an explicit Source.
                m_btnFreq.DataContext = ActivePoint;
                m_btnFreq.SetBinding(ContentProperty, "FreqText");

                binding = new Binding("QText");
                binding.Source = ActivePoint;
                binding.NotifyOnTargetUpdated = true;
                m_btnQ.SetBinding(MenuButton.TextContentProperty, binding);
            }
            else
            {
                // Only the type button is reset. The frequency and Q buttons keep their last
                // bindings, but ShowOrHideControls hides the stack that holds them.
                m_btnType.TextContent = "-----";
                m_btnType.DispArrow = false;
            }
        }

        /// <summary>
        /// UIElementの有効・無効化
        /// </summary>
        /// <param name="element"></param>
        /// <param name="bEnabled"></param>
        private static void EnableUIElement(FrameworkElement element, bool bEnabled)
        {
            // Acts on the element's parent panel, so every control in that panel is enabled or
            // disabled with it. A parent that is not a Panel is left alone.
            Panel parentElement = element.Parent as Panel;
            if (parentElement != null)
            {
                parentElement.IsEnabled = bEnabled;
            }
        }

        /// <summary>
		/// UIElementを表示する
		/// </summary>
		/// <param name="element">表示するElement</param>
		/// <param name="objParent">親</param>
		private static void ShowUIElement(FrameworkElement element, object objParent)
		{
			Panel child = element as Panel;
            // Only acts when the panel is not visible. It re-adds the panel to its parent if
            // HideUIElement removed it, then makes it visible.
            if (!child.IsVisible)
            {
                Panel parent = objParent as Panel;
                if (parent != null)
                {
                    if (!parent.Children.Contains(child))
                    {
                        parent.Children.Add(child);
                    }
                    child.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
		/// UIElementを非表示にする
		/// </summary>
		/// <param name="element">非表示にするElement</param>
		private static void HideUIElement(FrameworkElement element)
		{
			Panel child = element as Panel;
			if (child != null)
			{
				Panel parent = child.Parent as Panel;
				if (parent != null)
				{
					// The panel is both taken out of the layout and hidden; ShowUIElement reverses
					// both steps.
					parent.Children.Remove(child);
                    child.Visibility = Visibility.Hidden;
				}
			}
        }

        /// <summary>
        /// 能動点に応じてクロスオーバーボタンコントロールの
        /// 表示・非表示処理を行う
        /// </summary>
        private void ShowOrHideControls()
        {
            if (ActivePoint != null)
            {
                ShowUIElement(m_spXover, m_dpParam);
                // Frequency and Q are enabled from the point's own flags each time the active
                // point or its type changes.
                EnableUIElement(m_btnFreq, ActivePoint.IsSelectableFreq());
                EnableUIElement(m_btnQ, ActivePoint.IsSelectableQ());
            }
            else
            {
                HideUIElement(m_spXover);
            }
        }

        /// <summary>
        /// Write-only. It sets the four controls directly, while EnableUIElement sets their parent
        /// panels, so a control is usable only when both allow it.
        /// </summary>
        public bool IsEnableEdit
        {
            set
            {
                m_btnType.IsEnabled = value;
                m_btnFreq.IsEnabled = value;
                m_spnFreq.IsEnabled = value;
                m_btnQ.IsEnabled = value;
            }
        }
    }
}
