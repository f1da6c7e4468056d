/*
 * Canvas that maps a frequency range (horizontal) and a gain range (vertical) onto a graph
 * rectangle and draws a frame, grid lines and cursor trace lines. Both ranges are dependency
 * properties registered on GraphMinMax. A resize makes the rectangle the whole control, redraws
 * the frame and repositions the existing grid lines. A binding update of a range or of the step
 * rebuilds the affected grid set, repositions it and re-applies SetRect so subclasses recompute.
 * Conversions between values and canvas points go through EQFunc.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Data;

using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
  /// <summary>
  /// GraphWnd 座標の計算ライフサイクル
  /// 1 SetRect...グラフ座標のチェンジ
  /// </summary>
  public class GraphWnd : Canvas, IGraphMinMax
  {
    public static readonly Color COLOR_GRID = Color.FromRgb(176, 176, 176);
    public static readonly Color COLOR_BKGR = Color.FromRgb(255, 255, 248);

    /// <summary>
    /// EQグラフの枠
    /// <para>外部から値の取得はできるが、設定は不可</para>
    /// <para>必要な場合はSetRect()から算出する</para>
    /// </summary>
    private Rect m_rcGraph;
    /// <summary>
    /// フレーム描画
    /// </summary>
    private Image m_imgFrame;
    /// <summary>
    /// 横軸グリッド
    /// </summary>
    private Queue<HorzLine> m_linesHorz;
    /// <summary>
    /// 縦軸グリッド
    /// </summary>
    private Queue<VertLine> m_linesVert;

    /// <summary>
    /// カーソル位置の補助線
    /// </summary>
    private Line m_lineTraceX;
    /// <summary>
    /// カーソル位置の補助線
    /// </summary>
    private Line m_lineTraceY;

    public GraphWnd()
    {
      try
      {
        m_imgFrame = new Image();
        // The frame image is added first, so grid and trace lines later inserted at index 0 sit
        // behind it.
        Children.Add(m_imgFrame);

        HorizontalAlignment = HorizontalAlignment.Stretch;
        VerticalAlignment = VerticalAlignment.Stretch;

        SizeChanged += GraphWnd_SizeChanged ;
        TargetUpdated += GraphWnd_TargetUpdated;
        
        m_linesHorz = new Queue<HorzLine>();
        m_linesVert = new Queue<VertLine>();
      }
      catch (Exception e)
      { LoggingHelper.ErrorLog(e); throw e; }
    }

    /// <summary>
    /// 横軸の範囲
    /// Rangeを型を廃止したい場合はこれ内で保持する
    /// </summary>
    public Range HorzMinMax
    {
      get { return (Range)GetValue(GraphMinMax.HorzMinMaxProperty); }
      set { SetValue(GraphMinMax.HorzMinMaxProperty, value); }
    }
    /// <summary>
    /// 縦軸の範囲
    /// Rangeを型を廃止したい場合はこれ内で保持する
    /// </summary>
    public Range VertMinMax
    {
      get { return (Range)GetValue(GraphMinMax.VertMinMaxProperty); }
      set { SetValue(GraphMinMax.VertMinMaxProperty, value); }
    }
    /// <summary>
    /// 縦軸のグリッド間隔
    /// </summary>
    public double StepY
    {
      get { return (double)GetValue(GraphMinMax.VertStepProperty); }
      set { SetValue(GraphMinMax.VertStepProperty, value); }
    }

    /// <summary>
    /// Windowのサイズ変更に対応
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void GraphWnd_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      try
      {
        Size szWindow = e.NewSize;
        // On resize the graph rectangle starts at 0,0 and spans the control, e.g. a 400 by 300
        // size gives Rect(0, 0, 400, 300); SetRect is virtual, so subclasses recompute their
        // contents here.
        SetRect(new Rect(szWindow));

        // フレームの描画
        var gmtFrame = new RectangleGeometry(new Rect(szWindow));

        // A 1-pixel white outline with a transparent fill; freezing makes the drawing immutable so
        // WPF need not track changes to it.
        var drawing = new GeometryDrawing(Brushes.Transparent, new Pen(Brushes.White, 1), gmtFrame);
        var image = new DrawingImage(drawing);
        image.Freeze();
        m_imgFrame.Source = image;

        // Existing grid lines are only repositioned here; they are created only when a bound range
        // or step updates.
        RayoutHorizontalGrid();
        RayoutVerticalGrid();
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }
    /// <summary>
    /// パラメータの変更イベント
    /// 変更の理由でグラフの再計算を行う
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void GraphWnd_TargetUpdated(object sender, DataTransferEventArgs e)
    {
      try
      {
        // The horizontal range decides which frequencies get vertical lines, and the vertical
        // range or step decides the horizontal ones; SetRect is re-applied with the unchanged
        // rectangle so overrides recompute against the new range.
        if (e.Property.Name == GraphMinMax.HorzMinMaxProperty.Name)
        {
          CreateVerticalGrid();
          RayoutVerticalGrid();
          SetRect(m_rcGraph);
        }
        else if (e.Property.Name == GraphMinMax.VertMinMaxProperty.Name)
        {
          CreateHorizontalGrid();
          RayoutHorizontalGrid();
          SetRect(m_rcGraph);
        }
        else if (e.Property.Name == GraphMinMax.VertStepProperty.Name)
        {
          CreateHorizontalGrid();
          RayoutHorizontalGrid();
          SetRect(m_rcGraph);
        }
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }


    #region [ IGraphMinMax ]
    public void BindMinMax(GraphMinMax gmm)
    {
      gmm.Bind(this, GraphMinMaxMode.BOTH);
    }
    /// <summary>
    /// グラフの描画エリア
    /// <para>外部から変更は不可</para>
    /// <para>値の変更はウインドウのサイズから自動算出</para>
    /// </summary>
    /// <param name="rect"></param>
    public virtual void SetRect(Rect rect)
    {
      m_rcGraph = rect;
    }

    public virtual void ShowTraceLine(double dFreq, double dGain, int nXYMode)
    {
      // Clamped so the lines stay inside the graph: with a horizontal range of 20 to 20000, a
      // frequency of 25000 is drawn at 20000.
      if (dFreq < HorzMinMax.dMin) dFreq = HorzMinMax.dMin;
      if (dFreq > HorzMinMax.dMax) dFreq = HorzMinMax.dMax;
      if (dGain < VertMinMax.dMin) dGain = VertMinMax.dMin;
      if (dGain > VertMinMax.dMax) dGain = VertMinMax.dMax;
      Point point = GetGraphPoint(dFreq, dGain);

      // Bit 0x01 draws a vertical line at the point's X over the full graph height.
      if ((nXYMode & 0x01) == 1)
      {
        if (m_lineTraceX == null)
        {
          m_lineTraceX = new Line();
          m_lineTraceX.Stroke = Brushes.Black;
          m_lineTraceX.StrokeThickness = 1;
          m_lineTraceX.IsHitTestVisible = false;
        }
        else
        {
          Children.Remove(m_lineTraceX);
        }
        // Removed first because an element can be in Children only once; index 0 draws the line
        // beneath every other child, and with hit testing off it never takes mouse input from the
        // handles.
        Children.Insert(0, m_lineTraceX);
        m_lineTraceX.Visibility = Visibility.Visible;
        m_lineTraceX.X1 = point.X;
        m_lineTraceX.Y1 = m_rcGraph.Top;
        m_lineTraceX.X2 = point.X;
        m_lineTraceX.Y2 = m_rcGraph.Bottom;
      }

      // Bit 0x02 draws a horizontal line at the point's Y over the full graph width.
      if ((nXYMode & 0x02) == 2)
      {
        if (m_lineTraceY == null)
        {
          m_lineTraceY = new Line();
          m_lineTraceY.Stroke = Brushes.Black;
          m_lineTraceY.StrokeThickness = 1;
          m_lineTraceY.IsHitTestVisible = false;
        }
        else
        {
          Children.Remove(m_lineTraceY);
        }
        Children.Insert(0, m_lineTraceY);
        m_lineTraceY.Visibility = Visibility.Visible;
        m_lineTraceY.X1 = m_rcGraph.Left;
        m_lineTraceY.Y1 = point.Y;
        m_lineTraceY.X2 = m_rcGraph.Right;
        m_lineTraceY.Y2 = point.Y;
      }
    }
    public virtual void HideTraceLine()
    {
      // Only hidden, not removed; the next ShowTraceLine reinserts and shows the line.
      if (m_lineTraceX != null) m_lineTraceX.Visibility = Visibility.Hidden;
      if (m_lineTraceY != null) m_lineTraceY.Visibility = Visibility.Hidden;
    }

    public Point GetGraphPoint(double dX, double dY)
    {
      // Maps values to canvas pixels using the current ranges and graph rectangle; grid lines also
      // receive this method as their converter.
      return EQFunc.GetGraphPoint(dX, dY, HorzMinMax.dMin, HorzMinMax.dMax, VertMinMax.dMin, VertMinMax.dMax, m_rcGraph);
    }
    public void GetPos(out double dX, out double dY, Point point)
    {
      // Inverse of GetGraphPoint: turns a canvas point back into horizontal and vertical values.
      EQFunc.GetPos(out dX, out dY, point, HorzMinMax.dMin, HorzMinMax.dMax, VertMinMax.dMin, VertMinMax.dMax, m_rcGraph);
    }
    /// <summary>
    /// Both out arguments are set from the current range.
    /// </summary>
    public void GetXRange(out double dMin, out double dMax)
    {
      dMin = HorzMinMax.dMin;
      dMax = HorzMinMax.dMax;
    }
    public void GetYRange(out double dMin, out double dMax)
    {
      dMin = VertMinMax.dMin;
      dMax = VertMinMax.dMax;
    }

    public Point GetTopLeft()
    {
      return m_rcGraph.TopLeft;
    }
    public Size GetSize()
    {
      return m_rcGraph.Size;
    }
    #endregion

    protected void CreateHorizontalGrid()
    {
      // Old lines are taken out of Children before the queue is cleared, otherwise they would stay
      // drawn.
      if (m_linesHorz != null)
      {
        foreach (HorzLine grid in m_linesHorz)
        {
          Children.Remove(grid.Shape);
        }
        m_linesHorz.Clear();
      }

      // [横方向]
      double nStep = StepY;
      double nValue = VertMinMax.dMax >= 0 ? 0 : VertMinMax.dMax;
      nValue -= nStep;

      // Walks down from zero in StepY steps while above the minimum; with a range of -20 to 10 and
      // a step of 6 it keeps 0, -6, -12, -18.
      for (nValue = 0; VertMinMax.dMin < nValue; nValue -= nStep)
      {
        if (nValue < VertMinMax.dMax)
        {
          HorzLine grid = new HorzLine(nValue);
          Children.Insert(0, grid.Shape);
          m_linesHorz.Enqueue(grid);
        }
      }

      nValue = VertMinMax.dMin <= 0 ? 0 : VertMinMax.dMin;
      nValue += nStep;
      // Walks up from zero the same way, keeping values above the minimum, so each line sits on a
      // multiple of StepY strictly inside the range.
      for (nValue = 0; VertMinMax.dMax > nValue; nValue += nStep)
      {
        if (nValue > VertMinMax.dMin)
        {
          HorzLine grid = new HorzLine(nValue);
          Children.Insert(0, grid.Shape);
          m_linesHorz.Enqueue(grid);
        }
      }
      // A further line at zero is added whenever the range spans zero.
      if (VertMinMax.dMax > 0 && VertMinMax.dMin < 0)
      {
        HorzLine grid = new HorzLine(0);
        Children.Insert(0, grid.Shape);
        m_linesHorz.Enqueue(grid);
      }
    }

    protected void RayoutHorizontalGrid()
    {
      foreach (HorzLine grid in m_linesHorz)
      {
        // Each line gets the graph's left-to-right span and GetGraphPoint to place itself.
        grid.Recalc(new Range( m_rcGraph.Left, m_rcGraph.Right ), GetGraphPoint);
      }
    }

    protected void CreateVerticalGrid()
    {
      if (m_linesVert != null)
      {
        foreach (VertLine grid in m_linesVert)
        {
          Children.Remove(grid.Shape);
        }
        m_linesVert.Clear();
      }

      // グリッドを引く周波数の一覧を取得
      double nFreq;
      // The frequencies that receive vertical lines come from EQFunc for the current horizontal
      // range.
      var arrFreq = EQFunc.GetFreqGridGuide(HorzMinMax.dMin, HorzMinMax.dMax);

      foreach (var h in arrFreq)
      {
        nFreq = h;
        var grid = new VertLine(nFreq);
        Children.Insert(0, grid.Shape);
        m_linesVert.Enqueue(grid);
      }
    }

    protected void RayoutVerticalGrid()
    {
      foreach (VertLine grid in m_linesVert)
      {
        grid.Recalc(new Range(m_rcGraph.Top, m_rcGraph.Bottom), GetGraphPoint);
      }
    }
  }
}
