/*
 * Adds editable EQ point handles for one channel's data to the graph canvas. Setup records the
 * channel logic and its handles, the channel draws its graph paths, and the handles are then
 * inserted after those paths. Focusing a handle makes it active and mirrors its logic object into
 * the ActivePoint dependency property, and a binding update of that property selects the matching
 * handle back. Dragging a handle shows trace lines, dropping a point object opens a filter menu,
 * and resizing recomputes handles and curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
  public class EQWnd : GraphWnd, IActiveEQObject, IDisposable
  {
    /// <summary> カレントポイント </summary>
    protected EQPoint m_eqCurPoint;
    protected readonly List<EQChnl> m_lstEQChnl = new List<EQChnl>(); // ロジック
    /// <summary>
    /// Handles of the channel in Setup order; index 0 is the default active point chosen in
    /// BindActiveEQObject.
    /// </summary>
    protected readonly List<EQPoint> m_lstEQPoint = new List<EQPoint>(); // ビジュアル

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EQWnd(EQChnlObj eqChnlData)
    {
      try
      {
        //====================
        // ドラッグ＆ドロップ用
        //====================
        this.AllowDrop = true;
        this.Drop += EQWnd_Drop;
        this.DragEnter += EQWnd_DragEnter;
        this.DragOver += EQWnd_DragOver;

        this.TargetUpdated += EQWnd_TargetUpdated;

        // [Action]
        this.MouseLeftButtonDown += EQPointMouseLeftButtonDown;
        this.MouseMove += EQPointMouseMove;
        this.MouseLeftButtonUp += EQPointMouseLeftButtonUp;
        this.GotFocus += EQPointGotFocus;

        if (eqChnlData != null)
        {
          Setup(new EQChnl(this, eqChnlData));
          // The current child count is handed to each channel as the index at which it places its
          // graph paths.
          int nInsertAt = this.Children.Count;
          foreach (var handle in m_lstEQChnl)
          {
            handle.CreateGraphPath(nInsertAt);
          }

          // Re-read after the paths were added, so the handles follow them in Children and are
          // drawn above the curves.
          nInsertAt = this.Children.Count;
          foreach (var handle in m_lstEQPoint)
          {
            // Inserting every handle at the same index reverses their order: handles A, B, C end
            // up as C, B, A, so A is drawn topmost.
            this.Children.Insert(nInsertAt, handle);
          }

          foreach (var handle in m_lstEQPoint)
          {
            handle.EnableEdit(true);
          }
        }
      }
      catch (Exception e)
      { LoggingHelper.ErrorLog(e); throw e; }
    }

    //========
    // 属性
    //========
    #region [ IActiveEQObject ]
    public EQPointObj ActivePoint
    {
      get { return GetValue(ActiveEQObject.ActivePointProperty) as EQPointObj; }
      set
      {
        SetValue(ActiveEQObject.ActivePointProperty, value);
      }
    }
    /// <summary>
    /// 編集可否
    /// </summary>
    public bool IsEnableEdit
    {
      set 
      { 
        m_lstEQPoint.ForEach(delegate(EQPoint eqPoint)
        {
          eqPoint.EnableEdit(value);
        });
      }
    }


    #endregion

    //===============
    // Eventハンドラ
    //===============
    protected virtual void EQPointMouseLeftButtonDown(object sender, MouseButtonEventArgs arg)
    {
      try
      {
        var target = arg.OriginalSource as EQPoint;
        if (target != null)
        {
          // Bit 1 requests the vertical trace line at the frequency and bit 2 the horizontal one
          // at the gain, so a point selectable only in frequency gives 1 and a fully selectable
          // one gives 3.
          int mode = 0;
          mode |= target.EQObject.IsSelectableFreq() ? 1 : 0;
          mode |= target.EQObject.IsSelectableGain() ? 2 : 0;
          ShowTraceLine(target.Freq, target.Gain, mode);
        }
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }
    protected virtual void EQPointMouseMove(object sender, MouseEventArgs arg)
    {
      try
      {
        var target = arg.OriginalSource as EQPoint;
        // Lines follow the handle only while it holds mouse capture, that is during a drag; plain
        // hovering draws nothing.
        if (target != null && target.IsMouseCaptured)
        {
          int mode = 0;
          mode |= target.EQObject.IsSelectableFreq() ? 1 : 0;
          mode |= target.EQObject.IsSelectableGain() ? 2 : 0;
          ShowTraceLine(target.Freq, target.Gain, mode);
        }
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }
    protected void EQPointMouseLeftButtonUp(object sender, MouseButtonEventArgs arg)
    {
      try
      {
        HideTraceLine();
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }
    protected void EQPointGotFocus(object sender, RoutedEventArgs e)
    {
      try
      {
        var target = e.OriginalSource as EQPoint;
        if (target != null)
        {
          SetActivePoint(target);
        }
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }
    //
    // Drag & Drop
    //
    protected virtual void EQWnd_DragEnter(object sender, System.Windows.DragEventArgs e)
    {
      try
      {
        // Only an EQPointObj payload is accepted; Copy tells the drag source a drop is allowed,
        // and marking the event handled stops it from routing further.
        if (e.Data.GetData(typeof(EQPointObj)) != null)
        {
          e.Effects = System.Windows.DragDropEffects.Copy;
        }
        else
        {
          e.Effects = System.Windows.DragDropEffects.None;
        }
        e.Handled = true;
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }
    protected virtual void EQWnd_Drop(object sender, System.Windows.DragEventArgs e)
    {
      try
      {
        EQPointObj target = e.Data.GetData(typeof(EQPointObj)) as EQPointObj;
        if (target != null)
        {
          // [フィルター選択]
          ContextMenu = new FilterTypeMenu( target.FilterKind , target.SetFilterType );
          ContextMenu.IsOpen = true;
          // Cleared right after opening, so later right-clicks on the window do not show this menu
          // again.
          ContextMenu = null;
        }

        // [Event Handled to True]
        e.Handled = true;
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }
    protected virtual void EQWnd_DragOver(object sender, System.Windows.DragEventArgs e)
    {
      try
      {
        if (e.Data.GetData(typeof(EQPointObj)) != null)
        {
          e.Effects = System.Windows.DragDropEffects.Copy;
        }
        else
        {
          e.Effects = System.Windows.DragDropEffects.None;
        }
        e.Handled = true;
      }
      catch (Exception e0)
      { LoggingHelper.ErrorLog(e0); }
    }

    private void EQWnd_TargetUpdated(object sender, DataTransferEventArgs e)
    {
      // The base class handles range and step updates on this same event; here only ActivePoint is
      // handled, by selecting the handle whose object matches.
      if (e.Property.Name == "ActivePoint")
      {
        SetFocus(ActivePoint);
      }
    }




    #region [ Methods ]
    public void Dispose()
    {
      Detach();
    }
    /// <summary>
    /// Clears every child, including the base frame and grid lines, detaches each channel and drops
    /// all handle references.
    /// </summary>
    public virtual void Detach()
    {
      TargetUpdated -= EQWnd_TargetUpdated;
      this.Children.Clear();
      foreach (var eqChnl in m_lstEQChnl)
      {
        eqChnl.Detach();
      }
      m_lstEQChnl.Clear();
      m_lstEQPoint.Clear();

      m_eqCurPoint = null;
    }
    protected void Setup(EQChnl eqChnl)
    {
      if (!m_lstEQChnl.Contains(eqChnl))
      {
        m_lstEQChnl.Add(eqChnl);
      }

      var eqPoints = eqChnl.GetEQPointList();
      m_lstEQPoint.AddRange(eqPoints);
    }
    public void Update()
    {
      foreach (var eqChnl in m_lstEQChnl)
      {
        eqChnl.Update();
      }
    }

    /// <summary>
    /// アクティブPointのセット
    /// アクティブ以外のポインタのクリア
    /// </summary>
    /// <param name="eqPoint"></param>
    public virtual void SetActivePoint(EQPoint eqPoint)
    {
      // Re-selecting the current handle is a no-op, so SetFocus calls for the already active
      // object change nothing.
      if (m_eqCurPoint != eqPoint)
      {
        if (m_eqCurPoint != null)
        {
          m_eqCurPoint.SetFocus(false);
        }
        m_eqCurPoint = eqPoint;
        if (eqPoint != null)
        {
          eqPoint.SetFocus(true);
          // カレントのハンドルを最背面から最前面へ
          // を実施しないと、マウスクリックでハンドルを選択してドラッグ後、
          // カレントでない下位のハンドルが動かせなくなる。
          Children.Remove(eqPoint);
          Children.Add(eqPoint);
          // Publishes the handle's logic object through the dependency property so a bound
          // ActiveEQObject sees the new selection.
          ActivePoint = eqPoint.GetObject();
        }
        else
        {
          ActivePoint = null;
        }

      }
    }
    private IEnumerable<int> ChildrenBottomToTop()
    {
      for (int nIndex = Children.Count - 1; nIndex >= 0; --nIndex)
      {
        yield return nIndex;
      }
    }
    /// <summary>
    /// Gives focus to another handle, which through EQPointGotFocus makes it active; with no other
    /// handle nothing changes.
    /// </summary>
    public virtual void SetNonactivePoint(EQPoint eqOldPoint)
    {
      //! 最背面のハンドルにフォーカスを与える（カレントの切り替え）
      EQPoint newCurHandle = null;
      // The pre-decrement in the condition scans from the last visual child down, so three
      // children are checked as 2, 1, 0 and the highest-index handle other than the old one wins.
      for( int nIndex = Children.Count; 0 <= --nIndex; )
      {
        var chldA = GetVisualChild( nIndex ) as EQPoint;
        if (chldA != null && chldA != eqOldPoint)
        {
          newCurHandle = chldA;
          break;
        }
      }
      if( newCurHandle != null ) newCurHandle.Focus();
    }

    /// <summary>
    /// Linear search by reference over each handle's object; an object with no handle leaves the
    /// selection unchanged.
    /// </summary>
    public virtual void SetFocus(EQPointObj eqObject)
    {
      foreach (var eqPoint in m_lstEQPoint)
      {
        if (eqPoint.GetObject() == eqObject)
        {
          SetActivePoint(eqPoint);
          return;
        }
      }
      // なにもしない
    }

    #endregion

    public override void SetRect(Rect rect)
    {
      base.SetRect(rect);

      CalcRectHandle();
      
      foreach (var eqChnl in m_lstEQChnl)
      {
        eqChnl.ChangeGraphSize();
      }
      Update();
    }

    public virtual void CalcRectHandle()
    {
      foreach (var eqPoint in m_lstEQPoint)
      {
        eqPoint.CalcRect();
      }
    }


    public void BindActiveEQObject(ActiveEQObject eqObject)
    {
      eqObject.Bind(this);

      // If nothing is active yet, the first handle's object becomes active; with no handles
      // ActivePoint stays null.
      if (ActivePoint == null && m_lstEQPoint.Count > 0)
      {
        ActivePoint = m_lstEQPoint[0].EQObject;
      }
    }
  }
}
