/*
 * Shows one crossover channel on a graph canvas and lets the user drag its high-pass and low-pass
 * points. XoverChnl turns the channel object's HPFObject and LPFObject pairs into up to two points
 * and adds them to its point list. XoverWnd wraps the channel data in an XoverChnl and passes it
 * to the base window. It then draws the channel paths, stacks the points above them and enables
 * their editing. A bubbling XoverPosChanged event makes the window recompute its handle rectangles
 * and each channel's frequency limits. Selecting a point also publishes that point's channel as
 * the shared ActiveEQChnl.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.XoverCtrl
{
    public class XoverChnl : EQChnl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="newWnd"></param>
        /// <param name="eqChnlObject"></param>
        public XoverChnl(GraphWnd newWnd, EQChnlObj eqChnlObject)
            : base(newWnd, eqChnlObject)
        { }

        /// <summary>
        /// Yields null when the base channel object is not an XoverChnlObj.
        /// </summary>
        private XoverChnlObj XoverChnlObject
        {
            get { return m_eqChnlObject as XoverChnlObj; }
        }

        /// <summary>
        /// HPF
        /// </summary>
        public XoverFlt HPF { get; private set; }

        /// <summary>
        /// LPF
        /// </summary>
        public XoverFlt LPF { get; private set; }

        public override void Setup(EQChnlObj eqChnlObject)
        { // 初期処理
            XoverChnlObj Ch = eqChnlObject as XoverChnlObj;

            // Elements 0 and 1 go to one XoverHPF together. Only element 0 decides whether the HPF
            // exists, so a null element 1 still creates it.
            EQPointObj HPobjL = Ch.HPFObject[0];
            EQPointObj HPobjR = Ch.HPFObject[1];
            // With no HPF object, HPF stays null and no point is added for it.
            if (HPobjL != null)
            {
                HPF = new XoverHPF(this, HPobjL, HPobjR);
                m_lstEQPoint.Add(HPF);
            }

            // Same rule as the HPF: element 0 decides whether the LPF exists, and LPF stays null
            // otherwise.
            EQPointObj LPobjL = Ch.LPFObject[0];
            EQPointObj LPobjR = Ch.LPFObject[1];
            if (LPobjL != null)
            {
                LPF = new XoverLPF(this, LPobjL, LPobjR);
                m_lstEQPoint.Add(LPF);
            }
        }
    }

    public class XoverWnd : EQWnd,IActiveEQChnlObject
    {
        /// <summary>
        /// The event bubbles, so raising it on an element inside this window reaches the handler
        /// attached in the constructor.
        /// </summary>
        public static readonly RoutedEvent XoverPosChangedEvent = EventManager.RegisterRoutedEvent(
                "XoverPosChanged" , RoutingStrategy.Bubble , typeof( RoutedEventHandler ) , typeof( XoverWnd ) );

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eqChnlData"></param>
        public XoverWnd(XoverChnlObj eqChnlData)
            : base(null)
        {
            try
            {
                AllowDrop = false;
                // xoverのポジション座標モニター
                XoverPosChanged +=new RoutedEventHandler(XoverWnd_XoverPosChanged);

                // With null data the window only has the position handler attached, and it holds
                // no channel or points.
                if (eqChnlData != null)
                {
                    // クロスオーバー点のCanvas配置・設定
                    Setup(eqChnlData);
                    // パスを書き込むと同義にキャンバスを背景とする
                    int iCanvasOrder = this.Children.Count;
                    foreach (EQChnl eqChnl in m_lstEQChnl)
                    {
                        eqChnl.CreateGraphPath(iCanvasOrder);
                    }

                    // The index is taken again after the paths are added, so the points come after
                    // them in the child order and are drawn on top.
                    iCanvasOrder = this.Children.Count;
                    foreach (EQPoint eqPoint in m_lstEQPoint)
                    {
                        // Each point is inserted at the same index, which reverses their order.
                        // With 5 children and points A then B, A goes in at 5, then B goes in at
                        // 5, giving [..., B, A].
                        this.Children.Insert(iCanvasOrder,eqPoint);
                    }
                    // Editing is enabled only after every point is on the canvas.
                    foreach (EQPoint eqPoint in m_lstEQPoint)
                    {
                        eqPoint.EnableEdit(true);
                    }
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        /// <summary>
		/// ActiveEQChnl変更通知プロパティ
		/// </summary>
		public EQChnlObj ActiveEQChnl
		{
			// The value lives in ActiveEQChnlObject.ActiveEQChnlProperty, so whatever Bind links
			// to this window shares it.
			get { return this.GetValue( ActiveEQChnlObject.ActiveEQChnlProperty ) as EQChnlObj; }
            set { this.SetValue( ActiveEQChnlObject.ActiveEQChnlProperty, value ); }
		}

        /// <summary>
        /// XoverPosChanged変更通知
        /// </summary>
        public event RoutedEventHandler XoverPosChanged
        {
            add { base.AddHandler(XoverPosChangedEvent, value); }
            remove { base.RemoveHandler(XoverPosChangedEvent, value); }
        }

        /// <summary>
        /// XoverPosChangedイベント時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XoverWnd_XoverPosChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CalcRectHandle();
            } catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        private void Setup(XoverChnlObj eqChnlData)
        {
            XoverChnl eqChnl = new XoverChnl(this,eqChnlData);
            base.Setup(eqChnl);
        }

        /// <summary>
		/// IActiveEQChnlObjectインターフェイスの実装
		/// </summary>
		/// <param name="eqChnlObject"></param>
		public void BindActiveEQChnlObject( ActiveEQChnlObject eqChnlObject )
		{
			// After binding, the first point becomes active if none is. With an empty point list
			// ActivePoint stays null.
			eqChnlObject.Bind( this );

            if (ActivePoint == null && 0 < m_lstEQPoint.Count)
            {
                ActivePoint = m_lstEQPoint[0].EQObject;
            }
		}

        public override void CalcRectHandle()
        {
            // Handle rectangles are recomputed first, then every channel recomputes its frequency
            // limits from them.
            base.CalcRectHandle();
            foreach (EQChnl EqCh in m_lstEQChnl)
            {
                EqCh.SetMinMaxFreq();
            }
        }

        public override void SetActivePoint(EQPoint eqPoint)
        {
            base.SetActivePoint(eqPoint);
            // ActiveEQChnl changes only when the selected point belongs to a channel; otherwise
            // the previous channel stays active.
            if (eqPoint.eqChnl != null)
            {
                ActiveEQChnl = eqPoint.eqChnl.ChnlObject;
            }
        }
    }
}
