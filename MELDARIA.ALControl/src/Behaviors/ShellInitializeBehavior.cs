/*
 * Saves a WPF window's position, size and state when it closes and restores them when it next
 * loads, reading and writing them through RegistryManager properties. Attaching subscribes the
 * Loaded and Closing handlers, and detaching removes the same two. On load, the saved placement is
 * checked against GetTotalBound, a rectangle spanning every monitor. If neither top corner is on
 * screen, the window is moved to the primary monitor's working area. If too little of it would be
 * visible or its size is out of range, it fills the primary working area maximized. On close,
 * RestoreBounds is stored, so a maximized or minimized window saves its normal-state bounds.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;
using RegistryManager = MELDARIA.ALControl.Infrastructure.Common.RegistryManager;

namespace MELDARIA.ALControl.Behaviors
{
  /// <summary>
  /// Shell アプリケーションの初期化を制御するクラスです。
  /// </summary>
  internal sealed class ShellInitializeBehavior : Behavior<Window>
  {
    #region OnAttached, OnDetaching
    /// <summary>
    /// ビヘイビアがアタッチされたことを通知します。オーバーライドするときは、基本クラスのこのメソッドを呼び出してください。
    /// </summary>
    protected override sealed void OnAttached()
    {
      base.OnAttached();
      if (AssociatedObject == null)
        return;

      AssociatedObject.Loaded += AssociatedObject_Loaded;
      AssociatedObject.Closing += AssociatedObject_Closing;
    }

    /// <summary>
    /// ビヘイビアがデタッチされていることを通知します。オーバーライドするときは、基本クラスのこのメソッドを呼び出してください。
    /// </summary>
    protected override sealed void OnDetaching()
    {
      base.OnDetaching();
      if (AssociatedObject == null)
        return;

      AssociatedObject.Loaded -= AssociatedObject_Loaded;
      AssociatedObject.Closing -= AssociatedObject_Closing;
    }
    #endregion

    #region 内部イベント処理メソッド
    /// <summary>
    /// Window が読み込まれた後に発生するイベントです。
    /// </summary>
    /// <param name="sender">イベントの発生源です。</param>
    /// <param name="e">イベントデータです。</param>
    private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
    {
      if (AssociatedObject == null)
        return;

      // 前回終了時の
      // ウィンドウの上下左右の位置、幅と高さ、及びウィンドウの状態のデータを取り出す。
      var wndtop = RegistryManager.WindowTop;
      var wndleft = RegistryManager.WindowLeft;
      var wndwidth = RegistryManager.WindowWidth;
      var wndheight = RegistryManager.WindowHeight;
      var wndstate = RegistryManager.WindowState;

      // ウィンドウ内の座標位置が、仮想画面領域内にあるかどうか調べる。
      var scrrect = GetTotalBound();
      var scrsz = new Drawing.Rectangle(scrrect.Left, scrrect.Top, scrrect.Width, scrrect.Height);
      // Only the two top corners are tested, so the title bar decides whether anything is visible.
      // For example, a saved left of 5000 on a single 1920-wide screen puts both corners outside,
      // and only the origin moves while the saved width and height are kept.
      var lt = new Drawing.Point((int) wndleft, (int) wndtop);
      var rt = new Drawing.Point((int) (wndleft + wndwidth), (int) wndtop);

      // ウィンドウが、全く画面外にあるのならば
      if (!scrsz.Contains(lt) && !scrsz.Contains(rt))
      {
        // メインモニタにウィンドウを表示する。
        wndleft = Forms.Screen.PrimaryScreen.WorkingArea.Left;
        wndtop = Forms.Screen.PrimaryScreen.WorkingArea.Top;
      }

      var isPlacementInvalid = false; // 取得したデータ値で異常があったかどうかの Flag
      var rect = new Drawing.Rectangle((int) wndleft, (int) wndtop, (int) wndwidth, (int) wndheight);

      // With no overlap, Intersect leaves an empty rectangle, so intsz becomes 0 and the check
      // below marks the placement invalid.
      rect.Intersect(scrsz);
      var intsz = rect.Width*rect.Height;
      var wndsz = (int) (wndwidth*wndheight);
      // At least one eighth of the window area must be on screen. For example, an 800x600 window
      // has an area of 480000; a visible 200x200 part gives 40000*8 = 320000, which is less, so
      // the placement is invalid.
      if (intsz*8 < wndsz) // 画面からはみ出し過ぎの時
        isPlacementInvalid = true;
      // The width and height must each be at least 30 and no larger than the whole multi-monitor
      // rectangle.
      if (wndwidth < 30 ||
          wndwidth > scrsz.Width ||
          wndheight < 30 ||
          wndheight > scrsz.Height) // 自ウィンドウのサイズが変だった時
        isPlacementInvalid = true;

      if (isPlacementInvalid)
      {
        // 設定値が異常値とみなされた場合は
        // メインモニタの最大化状態でウィンドウを表示する
        AssociatedObject.Left = Forms.Screen.PrimaryScreen.WorkingArea.Left;
        AssociatedObject.Top = Forms.Screen.PrimaryScreen.WorkingArea.Top;
        AssociatedObject.Width = Forms.Screen.PrimaryScreen.WorkingArea.Width;
        AssociatedObject.Height = Forms.Screen.PrimaryScreen.WorkingArea.Height;
        AssociatedObject.WindowState = WindowState.Maximized;
      }
      else
      {
        // 設定値が正常なら
        // 保存されていた通りの状態でウィンドウを表示する
        AssociatedObject.Top = wndtop;
        AssociatedObject.Left = wndleft;
        AssociatedObject.Width = wndwidth;
        AssociatedObject.Height = wndheight;
      }

      // The saved state is compared as the integer of WindowState. A saved Minimized overrides the
      // Maximized set above for invalid placements, and Normal leaves the state as it was set
      // above.
      if (wndstate == (int)WindowState.Maximized)
        AssociatedObject.WindowState = WindowState.Maximized;
      else if (wndstate == (int)WindowState.Minimized)
        AssociatedObject.WindowState = WindowState.Minimized;
    }

    /// <summary>
    /// Window が閉じられる前に発生するイベントです。
    /// 次回起動時に Loaded で取り出す位置、幅と高さ、及びウィンドウの状態を保存します。
    /// </summary>
    /// <param name="sender">イベントの発生源です。</param>
    /// <param name="e">イベントデータです。</param>
    private void AssociatedObject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // RestoreBounds holds the normal-state bounds even while the window is maximized or
      // minimized, so the next load gets the size to restore to.
      var bounds = AssociatedObject.RestoreBounds;
      RegistryManager.WindowTop = bounds.Top;
      RegistryManager.WindowLeft = bounds.Left;
      RegistryManager.WindowWidth = bounds.Width;
      RegistryManager.WindowHeight = bounds.Height;
      RegistryManager.WindowState = (int) AssociatedObject.WindowState;
    }
    #endregion

    #region メソッド
    /// <summary>
    /// 複数のモニタすべてを含む矩形を取得する
    /// </summary>
    /// <returns>複数のモニタすべてを含む矩形</returns>
    private Drawing.Rectangle GetTotalBound()
    {
      // 複数のモニタすべてを含む矩形を取得する

      var minX = 0;
      // All four extremes start at 0, so the result always includes the origin. For example, a
      // single monitor at (1920,0) sized 1920x1080 yields the rectangle (0,0,3840,1080).
      var maxX = 0;
      var minY = 0;
      var maxY = 0;

      // 複数のモニタで、左上の座標が最小の矩形、右下が最大の矩形を求める
      foreach (var currentScreen in Forms.Screen.AllScreens)
      {
        var intX = currentScreen.Bounds.X;
        var intY = currentScreen.Bounds.Y;
        var intX2 = currentScreen.Bounds.X + currentScreen.Bounds.Width;
        int intY2;
        {
          intY2 = currentScreen.Bounds.Y + currentScreen.Bounds.Height;
          if (intX < minX)
          {
            minX = intX;
          }
          if (intY < minY)
          {
            minY = intY;
          }
          if (maxX < intX2)
          {
            maxX = intX2;
          }
          if (maxY < intY2)
          {
            maxY = intY2;
          }
        }
      }
      {
        // The width and height are the span from the smallest to the largest edges found across
        // all screens.
        return new Drawing.Rectangle(minX, minY, maxX - minX, maxY - minY);
      }
    }
    #endregion
  }
}
