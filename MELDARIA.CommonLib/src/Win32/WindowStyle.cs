namespace MELDARIA.CommonLib.Win32
{
    /// <summary>
    /// WS_BORDER                       0x00800000L
    /// WS_CAPTION                      0x00C00000L     /* WS_BORDER | WS_DLGFRAME  */
    /// WS_CHILD                        0x40000000L
    /// WS_CHILDWINDOW                  (WS_CHILD)
    /// WS_CLIPCHILDREN                 0x02000000L
    /// WS_CLIPSIBLINGS                 0x04000000L
    /// WS_DISABLED                     0x08000000L
    /// WS_DLGFRAME                     0x00400000L
    /// WS_GROUP                        0x00020000L
    /// WS_HSCROLL                      0x00100000L
    /// WS_ICONIC                       (WS_MINIMIZE)
    /// WS_MAXIMIZE                     0x01000000L
    /// WS_MAXIMIZEBOX                  0x00010000L
    /// WS_MINIMIZE                     0x20000000L
    /// WS_MINIMIZEBOX                  0x00020000L
    /// WS_OVERLAPPED                   0x00000000L
    /// WS_OVERLAPPEDWINDOW             (WS_OVERLAPPED     | \
    ///                                  WS_CAPTION        | \
    ///                                  WS_SYSMENU        | \
    ///                                  WS_THICKFRAME     | \
    ///                                  WS_MINIMIZEBOX    | \
    ///                                  WS_MAXIMIZEBOX)
    /// WS_POPUP                        0x80000000L
    /// WS_POPUPWINDOW                  (WS_POPUP          | \
    ///                                  WS_BORDER         | \
    ///                                  WS_SYSMENU)
    /// WS_SIZEBOX                      WS_THICKFRAME
    /// WS_SYSMENU                      0x00080000L
    /// WS_TABSTOP                      0x00010000L
    /// WS_THICKFRAME                   0x00040000L
    /// WS_TILED                        WS_OVERLAPPED
    /// WS_TILEDWINDOW                  WS_OVERLAPPEDWINDOW
    /// WS_VISIBLE                      0x10000000L
    /// WS_VSCROLL                      0x00200000L
    /// </summary>
    public enum WindowStyle : uint
    {
        Overlapped			= 0x00000000,
        Tiled				= 0x00000000,
        Popup				= 0x80000000,
        Child				= 0x40000000,
        ChildWindow			= 0x40000000,
        Minimize			= 0x20000000,
        Iconic				= 0x20000000,
        Visible				= 0x10000000,
        Disabled			= 0x08000000,
        ClipSiblings		= 0x04000000,
        ClipChildren		= 0x02000000,
        Maximize			= 0x01000000,
        Border				= 0x00800000,
        DlgFrame			= 0x00400000,
        /// <summary>
        /// Caption spans two bits, 0x00800000 | 0x00400000 = 0x00C00000. A window with only Border
        /// is not captioned, so test with (style &amp; Caption) == Caption.
        /// </summary>
        Caption				= Border | DlgFrame, // 0x00C00000,
        VScroll				= 0x00200000,
        HScroll				= 0x00100000,
        SysMenu				= 0x00080000,
        ThickFrame			= 0x00040000,
        SizeBox				= ThickFrame,
        /// <summary>
        /// Group and MinimizeBox share bit 0x00020000, and TabStop and MaximizeBox share
        /// 0x00010000. Which meaning applies depends on whether the window is a dialog control or a
        /// top-level window.
        /// </summary>
        Group				= 0x00020000,
        TabStop				= 0x00010000,
        MinimizeBox			= 0x00020000,
        MaximizeBox			= 0x00010000,
        /// <summary>
        /// 0 | 0x00C00000 | 0x00080000 | 0x00040000 | 0x00020000 | 0x00010000 = 0x00CF0000.
        /// </summary>
        OverlappedWindow	= Overlapped |
                                Caption |
                                SysMenu |
                                ThickFrame |
                                MinimizeBox |
                                MaximizeBox, // 0x00CF0000,
        /// <summary>
        /// 0x80000000 | 0x00800000 | 0x00080000 = 0x80880000.
        /// </summary>
        PopupWindow			= Popup |
                                Border |
                                SysMenu, // 0x80880000,
    }
}
