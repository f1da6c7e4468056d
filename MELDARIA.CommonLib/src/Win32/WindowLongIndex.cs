namespace MELDARIA.CommonLib.Win32
{
    /// <summary>
    /// GWL_WNDPROC 					 (-4)
    /// GWL_HINSTANCE					 (-6)
    /// GWL_HWNDPARENT					 (-8)
    /// GWL_STYLE						(-16)
    /// GWL_EXSTYLE						(-20)
    /// GWL_USERDATA					(-21)
    /// GWL_ID							(-12)
    /// DWL_MSGRESULT					0
    /// DWL_DLGPROC						4
    /// DWL_USER						8
    /// </summary>
    public enum WindowLongIndex : int
    {
        ExStyle		= -20,
        Style		= -16,
        WndProc		= -4,
        HInstance	= -6,
        HwndParent	= -8,
        ID			= -12,
        UserData	= -21,

        DlgProc		= 4,
        MsgResult	= 0,
        User 		= 8
    }
}
