namespace MELDARIA.CommonLib.Win32
{
    /// <summary>
    /// WS_EX_DLGMODALFRAME             0x00000001L
    /// WS_EX_NOPARENTNOTIFY            0x00000004L
    /// WS_EX_TOPMOST                   0x00000008L
    /// WS_EX_ACCEPTFILES               0x00000010L
    /// WS_EX_TRANSPARENT               0x00000020L
    /// WS_EX_MDICHILD                  0x00000040L
    /// WS_EX_TOOLWINDOW                0x00000080L
    /// WS_EX_WINDOWEDGE                0x00000100L
    /// WS_EX_CLIENTEDGE                0x00000200L
    /// WS_EX_OVERLAPPEDWINDOW          (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE)
    /// WS_EX_PALETTEWINDOW             (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST)
    /// WS_EX_CONTEXTHELP               0x00000400L
    /// WS_EX_RIGHT                     0x00001000L
    /// WS_EX_LEFT                      0x00000000L
    /// WS_EX_RTLREADING                0x00002000L
    /// WS_EX_LTRREADING                0x00000000L
    /// WS_EX_LEFTSCROLLBAR             0x00004000L
    /// WS_EX_RIGHTSCROLLBAR            0x00000000L
    /// WS_EX_CONTROLPARENT             0x00010000L
    /// WS_EX_STATICEDGE                0x00020000L
    /// WS_EX_APPWINDOW                 0x00040000L
    /// WS_EX_LAYERED                   0x00080000
    /// WS_EX_NOINHERITLAYOUT           0x00100000L // Disable inheritence of mirroring by children
    /// WS_EX_LAYOUTRTL                 0x00400000L // Right to left mirroring
    /// WS_EX_COMPOSITED                0x02000000
    /// WS_EX_NOACTIVATE                0x08000000
    /// </summary>
    public enum WindowStyleEx : uint
    {
        /// <summary>
        /// Each member is one bit written as a shift, e.g. 1 &lt;&lt; 9 = 0x00000200 for
        /// ClientEdge.
        /// </summary>
        DlgModalFrame	= 1 << 0,
        NoParentNotify	= 1 << 2,
        Topmost			= 1 << 3,
        AcceptFiles		= 1 << 4,
        Transparent		= 1 << 5,
        MdiChild		= 1 << 6,
        ToolWindow		= 1 << 7,

        WindowEdge		= 1 << 8,
        ClientEdge		= 1 << 9,

        ContextHelp		= 1 << 10,
        Right			= 1 << 12,
        /// <summary>
        /// Left, LtrReading and RightScrollBar are 0 and mean "bit not set". They cannot be tested
        /// with &amp;, only by checking that the opposite bit is clear.
        /// </summary>
        Left			= 0 << 12,
        RtlReading		= 1 << 13,
        LtrReading		= 0 << 13,
        LeftScrollBar	= 1 << 14,
        RightScrollBar	= 0 << 14,

        ControlParent   = 1 << 16,
        StaticEdge		= 1 << 17,
        AppWindow		= 1 << 18,

        /// <summary>
        /// 0x100 | 0x200 = 0x300.
        /// </summary>
        OverlappedWindow	= WindowEdge | ClientEdge,
        /// <summary>
        /// 0x100 | 0x80 | 0x8 = 0x188.
        /// </summary>
        PaletteWindow       = WindowEdge | ToolWindow | Topmost,

        Layered				= 1 << 19,
        NoInheritLayout		= 1 << 20, // Disable inheritence of mirroring by children
        LayoutRtl			= 1 << 22, // Right to left mirroring

        /// <summary>
        /// 1 &lt;&lt; 25 = 0x02000000, and 1 &lt;&lt; 27 = 0x08000000 for NoActivate.
        /// </summary>
        Composited			= 1 << 25,

        NoActivate			= 1 << 27
    }
}
