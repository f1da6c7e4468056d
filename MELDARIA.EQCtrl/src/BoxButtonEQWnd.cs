/*
 * A box-button form of EQWnd: the drag handlers and SetFocus are overridden with empty bodies, so
 * this window ignores drag-and-drop and focus requests. It builds at most one channel from the
 * data passed to the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
  //--------------------------------------------------
  public class BoxButtonEQWnd : EQWnd
  {
    protected override void EQWnd_DragEnter (object sender, DragEventArgs e)
    {

    } // EQWnd_DragEnter

    //----------
    protected override void EQWnd_Drop (object sender, DragEventArgs e)
    {

    } // EQWnd_Drop ()

    //----------
    protected override void EQWnd_DragOver (object sender, DragEventArgs e)
    {

    } // EQWnd_DragOver

    //----------
    public override void SetFocus(EQPointObj eqObject)
    {
      return;
    }

    //----------
    public BoxButtonEQWnd(EQChnlObj eqChnlData)
      : base(null)
    {
      try
      {
        // With null data no channel is set up, and the window stays empty.
        if (eqChnlData != null)
        {
          Setup(new EQChnl(this, eqChnlData));

          // The child count is read once, after Setup, and every channel's path is created with
          // that same value.
          int iCnt = this.Children.Count;
          foreach (EQChnl eqChnl in m_lstEQChnl)
          {
            eqChnl.CreateGraphPath(iCnt);
          }
        }
      }
      catch (Exception ex)
      {
        // Errors are logged and then passed on to the caller.
        LoggingHelper.ErrorLog(ex);
        throw (ex);
      }
    } // ctor


  } // class BoxButtonEQWnd

  //--------------------------------------------------
} // namespace MELDARIA.EQCtrl
