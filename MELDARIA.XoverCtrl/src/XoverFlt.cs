/*
 * Represents a crossover filter as one graph point that combines two filter objects, the first and
 * second band, and derives the crossover type from their filter kinds, Q indexes and alpha
 * indexes. The second object's EQValue is bound into EQValue2, so a change there triggers Update.
 * Both objects get delegates back into this point for type, name, frequency/gain setting and Q
 * selectability. A left-button drag on the right part of the point changes the second band's Q
 * index; other input goes to the base EQPoint, and CalcRect places the point on the parent graph's
 * response curve.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.XoverCtrl
{
	public class XoverFlt : EQPoint
	{
		#region cpRegion StructDefine
		/// <summary>
		/// 計算用Qとα
		/// </summary>
		public struct QandAlpha
		{
			public int nQ1Index;
			public int nA1Index;
			public int nQ2Index;
			public int nA2Index;

			public QandAlpha(int Q1, int A1, int Q2, int A2)
			{
				nQ1Index = Q1;
				nA1Index = A1;
				nQ2Index = Q2;
				nA2Index = A2;
			}
		}
		#endregion

		#region cpRegion DependencyPropertyDefine
		// XoverEditPoint内でしか使用しないPropertyのため、非同期とする(1/3)
		public static readonly DependencyProperty EQValue2Property = DependencyProperty.Register("EQValue2", typeof(int), typeof(DependencyObject));
		#endregion

		#region cpRegion StaticField
		/// <summary>
		/// Xoverフィルタ名
		/// </summary>
		static readonly string[] tbTypeName = new string[] {"Through","6 dB","12 dB Bessel","12 dB Butterworth","12 dB LinkwitzRiley","12 dB Variable-Q","18 dB Bessel","18 dB Butterworth","18 dB Variable-Q","24 dB Bessel","24 dB Butterworth","24 dB LinkwitzRiley"};

		/// <summary>
		/// Xoverクラス用Qとα値
		/// </summary>
		protected static readonly QandAlpha[] tbQandAlpha = new QandAlpha[]
		{
			new QandAlpha( 23, 0,  0, 0),
			new QandAlpha( 23, 0,  0, 0),
			new QandAlpha( 11, 2,  0, 0),
			new QandAlpha( 17, 0,  0, 0),
			new QandAlpha(  0, 0,  0, 0),
			new QandAlpha(  0, 1,  0, 0),
			new QandAlpha( 16, 3,  0, 5),
			new QandAlpha( 23, 0,  0, 0),
			new QandAlpha(  0, 1,  0, 0),
			new QandAlpha(  5, 4, 20, 6),
			new QandAlpha( 28, 0,  7, 0),
			new QandAlpha( 17, 0, 17, 0),
			new QandAlpha(  0, 1,  0, 1),
		};
		#endregion

		#region cpRegion Constructor
		/// <summary>
		/// The base constructor stores eqObject1. The second object must be placed in the eXofNdx2
		/// slot because GetXoverKind, SetFreqGain and the drag code read it from there.
		/// </summary>
		public XoverFlt(EQChnl eqChnl, EQPointObj eqObject1, EQPointObj eqObject2)
			: base(eqChnl, eqObject1)
		{
			try
			{
				m_aryEQObject[(int)eXofDef.eXofNdx2] = eqObject2;

				Binding BindEQValue = new Binding("EQValue")
				{
					Source = eqObject2,
					NotifyOnTargetUpdated = true,
				};
				SetBinding(EQValue2Property, BindEQValue);

				this.TargetUpdated += new EventHandler<DataTransferEventArgs>(XoverFlt_TargetUpdated);

				// EQPointObjにコールバック登録
				XoverFltObj fltObj0 = eqObject1 as XoverFltObj;
				// Objects that are not XoverFltObj get no callbacks. The first band's Q
				// selectability comes from IsSelectableQ, the second's from IsSelectableQ2, which
				// returns false in every case.
				if(fltObj0 != null)
				{
					fltObj0.m_dlgGetFilterType = this.GetXoverType;
					fltObj0.m_dlgGetFilterName = this.GetXoverName;
					fltObj0.m_dlgSetFreqGain = SetFreqGain;
					fltObj0.m_dlgIsSelectableQ = IsSelectableQ;
				}

				XoverFltObj fltObj1 = eqObject2 as XoverFltObj;
				if(fltObj1 != null)
				{
					fltObj1.m_dlgGetFilterType = this.GetXoverType;
					fltObj1.m_dlgGetFilterName = this.GetXoverName;
					fltObj1.m_dlgSetFreqGain = SetFreqGain;
					fltObj1.m_dlgIsSelectableQ = IsSelectableQ2;
				}
			}
			catch (Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		#region cpRegion Public Property
		/// <summary>
		/// EQ Value2
		/// </summary>
		public int EQValue2
		{
			get { return (int)GetValue(EQValue2Property); }
			set { SetValue(EQValue2Property, value); }
		}
		#endregion

		#region cpRegion Event Handler
		void XoverFlt_TargetUpdated(object sender, DataTransferEventArgs e)
		{
			try
			{
				// TargetUpdated is raised for any binding on this element that has
				// NotifyOnTargetUpdated set, so only transfers to EQValue2 lead to Update.
				if (e.Property.Name == "EQValue2")
				{
					Update();
				}
			}
			catch (Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		/// <summary>
		/// マウス ドラッグ処理
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			try
			{
				// A Q drag starts only when the mouse is not captured, the point is active, a
				// second object exists and reports a selectable Q, and the press lands at X 22 or
				// more within the point. Drag mode 3 then marks the Q drag.
				if (!IsMouseCaptured && IsActive && GetObject((int)eXofDef.eXofNdx2) != null && GetObject((int)eXofDef.eXofNdx2).IsSelectableQ())
				{
					m_ptBegin = e.GetPosition(this);
					if (m_ptBegin.X >= 22)
					{
						m_nDragMode = 3;

						Canvas wk = Parent as Canvas;
						if (wk != null)
						{
							m_ptPrev = e.GetPosition(wk);
						}

						e.Handled = true;

						// Capturing the mouse keeps OnMouseMove events arriving while the pointer
						// is outside the point.
						CaptureMouse();
						Focus();
					}
				}

				// If no Q drag started, the base class handles the press.
				if (m_nDragMode == (int)eDragMode.edmNone)
				{
					base.OnMouseLeftButtonDown(e);
				}
			}
			catch (Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			try
			{
				if (m_nDragMode == 3)
				{
					if (IsMouseCaptured)
					{
						Canvas wk = Parent as Canvas;
						if (wk != null)
						{
							Point ptNow = e.GetPosition(wk);

							e.Handled = true;

							GraphWnd gw = Parent as GraphWnd;
							if (gw != null)
							{
								// Vertical movement in canvas units becomes Q index steps. For
								// example, moving up 5 units from the last applied position gives
								// +5, and the sign flips when Gain is negative.
								int nUpdateEQ = Convert.ToInt32(m_ptPrev.Y - ptNow.Y);
								if (Gain < 0)
								{
									nUpdateEQ = nUpdateEQ * -1;
								}

								int nQ = GetObject((int)eXofDef.eXofNdx2).GetQIndex();
								// m_ptPrev advances only when SetQIndex accepts the new index. A
								// refused step keeps adding movement from the same start until a
								// value is accepted.
								if (GetObject((int)eXofDef.eXofNdx2).SetQIndex(nQ + nUpdateEQ))
								{
									// 処理完了したので、更新位置を現在値に
									m_ptPrev.Y = ptNow.Y;
								}
							}
						}
					}
				}
				else
				{
					base.OnMouseMove(e);
				}
			}
			catch (Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}
		#region lbAddFunction
		protected override void UpdateProc()
		{
			this.RaiseEvent(new RoutedEventArgs(XoverWnd.XoverPosChangedEvent, this));
		}
		//---- グラフ座標に変換
		/// <summary>
		/// x, y位置座標から最終的な位置(Canvasのzc座標)を算出する
		/// </summary>
		public override void CalcRect()
		{
			GraphWnd wk = Parent as GraphWnd;

			if (wk != null)
			{
				// The Y position comes from the channel's overall amplitude at the first object's
				// frequency, so the point sits on the drawn response curve.
				double dCurFreqResp = m_eqChnl.ChnlObject.FqQuals.GetAmplitude(EQObject.Freq);
				// 計算処理
				double dDelta = 7.0;
				double dCanvasDelta = 0.0;

				// ドラッグ中
				if (IsActive && EQObject.IsSelectableQ())
				{
					dCanvasDelta = 7.0;
				}

				// 座標取得
				Point ptWk = wk.GetGraphPoint(EQObject.Freq, dCurFreqResp);

				// Outside the graph area the point is hidden rather than clamped, and Y equal to
				// ActualHeight counts as outside.
				if (ptWk.X >= 0 && ptWk.X <= wk.ActualWidth && ptWk.Y >= 0 && ptWk.Y < wk.ActualHeight)
				{
					Rect rt = new Rect(ptWk.X - dDelta, ptWk.Y - dDelta, ptWk.X + dDelta, ptWk.Y + dDelta);

					Canvas.SetTop(this, rt.Top);
					// For example, a graph point at X 100 gives Left 93, and 86 while dCanvasDelta
					// is 7 for an active point with selectable Q.
					Canvas.SetLeft(this, rt.Left - dCanvasDelta);

					Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					Visibility = System.Windows.Visibility.Hidden;
				}
			}
		}
		#endregion

		#region cpRegion protected
		protected override int GetImageIndex(bool bFocus)
		{
			// An unfocused point always uses the normal dot. A focused point uses the transparent
			// dot for Through, red dot type 2 for the Variable-Q types, and red dot type 1 for
			// every other type.
			int nResult = (int)eImageIndex.eilNormalDot;

			if (bFocus)
			{
				switch(GetXoverKind())
				{
					case XOVERKIND.XkThru:
						nResult = (int)eImageIndex.eilTransDot;
						break;
					case XOVERKIND.Xk12SQ:
					case XOVERKIND.Xk18SQ:	// 18dBのvariable-Q
						nResult = (int)eImageIndex.eilRedDotType2;
						break;
					default:
						nResult = (int)eImageIndex.eilRedDotType1;
						break;
				}
				
			}

			return nResult;
		}
		#endregion

		#region cpRegion IXOverConfigClass
		/// <summary>
		/// 現在の選択Index値から、選択肢の識別子を返す
		/// </summary>
		/// <returns></returns>
		public int GetXoverType()
		{
			return Convert.ToInt32(GetXoverKind());
		}

		public XOVERKIND GetXoverKind()
		{
            // The kind, Q index and alpha index of each band are collected first. If the second
            // object is missing, it counts as the default kind with Q index 23 and alpha 0.
            FILTERKIND[] fk = new FILTERKIND[2];
            int[] nQ = { 0, 0 };
            int[] nAlpha = { 0, 0 };
            if (m_aryEQObject != null && m_aryEQObject.Length > 0 && m_aryEQObject[(int)eXofDef.eXofNdx1] != null)
            {
                fk[(int)eXofDef.eXofNdx1] = m_aryEQObject[(int)eXofDef.eXofNdx1].FilterKind;
                nQ[(int)eXofDef.eXofNdx1] = m_aryEQObject[(int)eXofDef.eXofNdx1].GetQIndex();
                nAlpha[(int)eXofDef.eXofNdx1] = m_aryEQObject[(int)eXofDef.eXofNdx1].GetAlphaIndex();

                if (m_aryEQObject.Length > (int)eXofDef.eXofNdx2 && m_aryEQObject[(int)eXofDef.eXofNdx2] != null)
                {
                    fk[(int)eXofDef.eXofNdx2] = m_aryEQObject[(int)eXofDef.eXofNdx2].FilterKind;
                    nQ[(int)eXofDef.eXofNdx2] = m_aryEQObject[(int)eXofDef.eXofNdx2].GetQIndex();
                    nAlpha[(int)eXofDef.eXofNdx2] = m_aryEQObject[(int)eXofDef.eXofNdx2].GetAlphaIndex();
                }
                else
                {
                    fk[(int)eXofDef.eXofNdx2] = default(FILTERKIND);
                    nQ[(int)eXofDef.eXofNdx2] = 23;
                    nAlpha[(int)eXofDef.eXofNdx2] = 0;
                }

                // The second band's kind alone decides between the single-band results (Through, 6
                // dB, 12 dB) and the two-band results (18 and 24 dB).
                if (fk[(int)eXofDef.eXofNdx2] == default(FILTERKIND))
                {
                    // 1パンド目
                    // 1パンドスルー
                    if (fk[(int)eXofDef.eXofNdx1] == default(FILTERKIND))
                    {
                        return XOVERKIND.XkThru;
                    }
                    // Variable-Q
                    else if (nAlpha[(int)eXofDef.eXofNdx1] == 1)
                    {
                        return XOVERKIND.Xk12SQ;
                    }
                    // 4固有値の12dB
                    if (nQ[(int)eXofDef.eXofNdx1] == tbQandAlpha[(int)XOVERKIND.Xk12BS].nQ1Index)
                    {
                        return XOVERKIND.Xk12BS;
                    }
                    if (nQ[(int)eXofDef.eXofNdx1] == tbQandAlpha[(int)XOVERKIND.Xk12BW].nQ1Index)
                    {
                        return XOVERKIND.Xk12BW;
                    }
                    if (nQ[(int)eXofDef.eXofNdx1] == tbQandAlpha[(int)XOVERKIND.Xk12LR].nQ1Index)
                    {
                        return XOVERKIND.Xk12LR;
                    }

                    return XOVERKIND.Xk6;
                }
                else
                {
                    // 2パンド目がセットされている
                    // Variable-Q
                    if (nAlpha[0] == 1)
                    {
                        return XOVERKIND.Xk18SQ;
                    }
                    // 6個の固有値の18dB
                    if (nQ[0] == tbQandAlpha[(int)XOVERKIND.Xk18BS].nQ1Index)
                    {
                        return XOVERKIND.Xk18BS;
                    }
                    if (nQ[0] == tbQandAlpha[(int)XOVERKIND.Xk18BW].nQ1Index)
                    {
                        return XOVERKIND.Xk18BW;
                    }
                    // With a second band set, 24 dB types differ from 18 dB ones only in the first
                    // band's Q index. A Q index matching none of these rows falls through to
                    // Through.
                    if (nQ[0] == tbQandAlpha[(int)XOVERKIND.Xk24BS].nQ1Index)
                    {
                        return XOVERKIND.Xk24BS;
                    }
                    if (nQ[0] == tbQandAlpha[(int)XOVERKIND.Xk24BW].nQ1Index)
                    {
                        return XOVERKIND.Xk24BW;
                    }
                    if (nQ[0] == tbQandAlpha[(int)XOVERKIND.Xk24LR].nQ1Index)
                    {
                        return XOVERKIND.Xk24LR;
                    }
                }
            }

            // 多分通らない・・・
            return XOVERKIND.XkThru;
		}

		/// <summary>
		/// 現在の選択Index値から、Xover名称を返す
		/// </summary>
		/// <returns></returns>
		public string GetXoverName()
		{
			// The enum value is used directly as the index, so a value past the end of the name
			// table throws IndexOutOfRangeException.
			return tbTypeName[GetXoverType()];
		}

		/// <summary>
		/// 周波数とゲインにより、XOBJの状態を設定する
		/// </summary>
		/// <param name="dFreq">周波数</param>
		/// <param name="dGain">ゲイン</param>
		public override bool SetFreqGain(double dFreq, double dGain)
		{
			// Applies the same frequency and gain to both band objects, the second band first. The
			// result is true if either object accepted, so one band may change while the other
			// does not.
			bool bResult = false;

			XoverFltObj fltObj0 = m_aryEQObject[(int)eXofDef.eXofNdx2] as XoverFltObj;

			if (fltObj0 != null && fltObj0.SetFreqGainData(dFreq, dGain))
			{
				bResult = true;
			}

			XoverFltObj fltObj1 = m_aryEQObject[(int)eXofDef.eXofNdx1] as XoverFltObj;

			if (fltObj1 != null && fltObj1.SetFreqGainData(dFreq, dGain))
			{
				bResult = true;
			}

			return bResult;
		}
		#endregion

		#region lbAddFunction
		public bool IsSelectableQ()
		{
            // The first band's Q can be edited only for 12 dB and 18 dB Variable-Q.
            XOVERKIND xk = GetXoverKind();
            if (xk == XOVERKIND.Xk12SQ || xk == XOVERKIND.Xk18SQ)
			{
				return true;
			}

			return false;
		}

		public bool IsSelectableQ2()
		{
			return false;
		}
		#endregion
	}
}
