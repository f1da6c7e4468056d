/*
 * Draggable point on an EQ graph that reports crossover-frequency drags as routed events. A left
 * press, when the drag mode after the base handler is 1, stores the press position. Each following
 * mouse move in that mode raises XoverWnd.XoverPosChangedEvent carrying the offset from that
 * stored position. Focus chooses between two shared bitmaps, and leaving the point while focused
 * asks the parent EQWnd to make it non-active.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.XoverCtrl
{
    /// <summary>
    /// クロス周波数のドラッグ操作を実現するEQグラフ中のポイント
    /// </summary>
    /// <remarks>
    /// マウス操作に対応します
    ///  MouseLeave                 フォーカス中なら非アクティブにする
    ///  MouseMove
    ///  MouseDown
    /// </remarks>
    public class CrossPoint : EQPoint
    {
        // フォーカス有無別のEQ画像
        static readonly EQBitmap[] m_aryEQBmp =
        {
            new EQBitmap( Properties.Resources.SmallPoint_Horz, Properties.Resources.EQMask ),
            new EQBitmap( Properties.Resources.HiddenPoint, Properties.Resources.EQMask )
        };

        /// <summary>
        /// Offset of the pointer from the press position in this point's coordinates, overwritten
        /// on every drag move and sent as the event source.
        /// </summary>
        protected Point m_ptMove;   // ドラッグ移動距離

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eqObject"></param>
        public CrossPoint(EQPointObj eqObject)
            : base(null, eqObject)
        {
            try
            {
                Visibility = Visibility.Visible; // 常に表示
                MouseLeave += CrossPoint_MouseLeave;
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog( ex );
            }
        }


        // When the mouse leaves a focused cross point, makes it non-active in the parent graph window.
        private void CrossPoint_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if ( IsFocused )
                {
                    // Only an EQWnd parent can deactivate the point; with any other parent, or
                    // none, the focus state is left as it is.
                    var parent = Parent as EQWnd;
                    if ( parent != null )
                    {
                        parent.SetNonactivePoint( this );
                    }
                }
            }
            catch ( System.Exception ex )
            {
                LoggingHelper.ErrorLog( ex );
            }
        }


        /// <summary>
        /// マウスの入力処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown( System.Windows.Input.MouseButtonEventArgs e )
        {
            try
            {
                // The base handler runs first, so the check below reads the drag mode as it stands
                // after that call.
                base.OnMouseLeftButtonDown(e);

                if( m_nDragMode == 1 )
                {
                    // ドラッグ開始位置を記録
                    m_ptPrev = e.GetPosition(this);
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog( ex );
            }
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if( m_nDragMode == 1 )
                {
                    Point newPt = e.GetPosition(this);
                    // The press position is not updated while moving, so the offset is cumulative:
                    // a press at (10,5) with the pointer now at (14,2) gives (4,-3).
                    m_ptMove.X = newPt.X - m_ptPrev.X;
                    m_ptMove.Y = newPt.Y - m_ptPrev.Y;
                    // The Point is boxed as the event Source, so handlers get a copy of the offset
                    // and not the field itself.
                    RaiseEvent(new RoutedEventArgs( XoverWnd.XoverPosChangedEvent, m_ptMove));
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog( ex );
            }
        }

        protected override void EQBitmapChange(bool bFocus)
        {
            // A focused point uses the first shared bitmap and an unfocused one the second; both
            // are built with the same mask, which supplies the clip.
            if(bFocus)
            {
                Source = m_aryEQBmp[0].Source;
                Clip = m_aryEQBmp[0].Clip;
            }
            else
            {
                Source = m_aryEQBmp[1].Source;
                Clip = m_aryEQBmp[1].Clip;
            }
        }


        public override void Update()
        {
            // Only the placement rectangle is recalculated here; the image is switched separately
            // through EQBitmapChange.
            CalcRect();
        }
    }
}
