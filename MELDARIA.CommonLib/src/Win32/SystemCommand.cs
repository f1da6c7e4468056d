namespace MELDARIA.CommonLib.Win32
{
    /// <summary>
    /// SC_SIZE                         0xF000
    /// SC_MOVE                         0xF010
    /// SC_MINIMIZE                     0xF020
    /// SC_MAXIMIZE                     0xF030
    /// SC_NEXTWINDOW                   0xF040
    /// SC_PREVWINDOW                   0xF050
    /// SC_CLOSE                        0xF060
    /// SC_VSCROLL                      0xF070
    /// SC_HSCROLL                      0xF080
    /// SC_MOUSEMENU                    0xF090
    /// SC_KEYMENU                      0xF100
    /// SC_ARRANGE                      0xF110
    /// SC_RESTORE                      0xF120
    /// SC_TASKLIST                     0xF130
    /// SC_SCREENSAVE                   0xF140
    /// SC_HOTKEY                       0xF150
    /// SC_DEFAULT                      0xF160
    /// SC_MONITORPOWER                 0xF170
    /// SC_CONTEXTHELP                  0xF180
    /// SC_CLOSEMDICHILD                0xF190
    /// SC_SETPOSITION                  0xF019 // low nibble is used by dcaption zoom buttons!
    /// </summary>
    public enum SystemCommand : uint
    {
        Size			= 0xF000,
        Move			= 0xF010,
        Minimize		= 0xF020,
        Maximize		= 0xF030,
        NextWindow      = 0xF040,
        PrevWindow      = 0xF050,
        Close			= 0xF060,
        VScroll			= 0xF070,
        HScroll			= 0xF080,
        MouseMenu       = 0xF090,
        KeyMenu			= 0xF100,
        Restore         = 0xF120,
        TaskList		= 0xF130,
        ScreenSave		= 0xF140,
        HotKey			= 0xF150,
        Default			= 0xF160,
        MonitorPower	= 0xF170,
        ContextHelp		= 0xF180
    }
}
