/*
 * Grid lines for the graph: HorzLine and VertLine each wrap one WPF Line placed at a fixed
 * graph-space coordinate. Recalc turns that coordinate into screen space through the caller's
 * point delegate and stretches the line across the given range, which is used as it is, without
 * mapping. Until Recalc runs, the Line keeps its default zero endpoints, so callers add Shape to a
 * panel and call Recalc whenever the mapping or size changes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;

//--------------------------------------------------------------------------
namespace MELDARIA.EQCtrl
{
  //--------------------------------------------------
  class HorzLine
  {
    public HorzLine(double dYPos)
    {
      m_dYPos = dYPos;
      m_line = new Line();
      m_line.Stroke = brhGrid;
      m_line.StrokeThickness = 1;
      // Hit testing is off, so a grid line never takes mouse input meant for the elements beneath
      // it.
      m_line.IsHitTestVisible = false;
    }
    //--------------------------------------------------
    public void Recalc(Range horzRange,
                       Func<double, double, Point> dlgGetGraphPoint)
    {
      // Only the Y of the mapped point is used, so the 0 passed for X does not matter. The range
      // ends go straight into X1 and X2, so they must already be in screen units.
      Point pnt = dlgGetGraphPoint(0, m_dYPos);
      m_line.X1 = horzRange.dMin;
      m_line.X2 = horzRange.dMax;
      m_line.Y1 = pnt.Y;
      m_line.Y2 = pnt.Y;

      return;
    }
    //--------------------------------------------------
    public Line Shape
    {
      get
      {
        return m_line;
      }
    }
    //--------------------------------------------------
    private static Brush brhGrid = new SolidColorBrush (GraphWnd.COLOR_GRID);
    //--------------------------------------------------
    private Line m_line;
    private double m_dYPos;
    //--------------------------------------------------

  } // class HorzLine

  //--------------------------------------------------
  class VertLine
  {
    public VertLine(double dXPos)
    {
      m_dXPos = dXPos;
      m_line = new Line();
      m_line.Stroke = brhGrid;
      m_line.StrokeThickness = 1;
      m_line.IsHitTestVisible = false;
    }
    //--------------------------------------------------
    public void Recalc (Range vertRange,
                        Func<double, double, Point> dlgGetGraphPoint)
    {
      // This mirrors HorzLine.Recalc: only the X of the mapped point is used, and the vertical
      // range gives the Y ends in screen units.
      Point pnt = dlgGetGraphPoint(m_dXPos, 0);
      m_line.X1 = pnt.X;
      m_line.X2 = pnt.X;
      m_line.Y1 = vertRange.dMin;
      m_line.Y2 = vertRange.dMax;

      return;
    }
    //--------------------------------------------------
    public Line Shape
    {
      get
      {
        return m_line;
      }
    }
    //--------------------------------------------------
    private static Brush brhGrid = new SolidColorBrush (GraphWnd.COLOR_GRID);
    //--------------------------------------------------
    private Line m_line;
    private double m_dXPos;
    //--------------------------------------------------
  }

} // namespace MELDARIA.EQCtrl
//--------------------------------------------------------------------------
