using System;

namespace MELDARIA.CommonLib.Win32
{
    /// <summary>
    /// MF_ENABLED 										0x00000000L
    /// MF_GRAYED										0x00000001L
    /// MF_DISABLED										0x00000002L
    /// MF_UNCHECKED										0x00000000L
    /// MF_CHECKED										0x00000008L
    /// MF_USECHECKBITMAPS								0x00000200L
    /// MF_STRING										0x00000000L
    /// MF_BITMAP										0x00000004L
    /// MF_OWNERDRAW										0x00000100L
    /// MF_POPUP											0x00000010L
    /// MF_MENUBARBREAK									0x00000020L
    /// MF_MENUBREAK										0x00000040L
    /// MF_UNHILITE										0x00000000L
    /// MF_HILITE										0x00000080L
    /// MF_DEFAULT										0x00001000L
    /// MF_SYSMENU										0x00002000L
    /// MF_HELP											0x00004000L
    /// MF_RIGHTJUSTIFY									0x00004000L
    /// MF_MOUSESELECT									0x00008000L
    /// MF_END											0x00000080L
    /// MF_BYCOMMAND										0x00000000L
    /// MF_BYPOSITION                   0x00000400L
    /// MF_SEPARATOR										0x00000800L
    /// MF_ROUTINEPROC1                 0x00001000L
    /// MF_ROUTINEPROC2                 0x00002000L
    /// MF_ROUTINEPROC3                 0x00003000L
    /// MF_ROUTINEPROC4                 0x00004000L
    /// MF_NOUSERPROC1                  0x000F1000L
    /// MF_NOUSERPROC2                  0x000F2000L
    /// MF_NOUSERPROC3                  0x000F3000L
    /// MF_NOUSERPROC4                  0x000F4000L
    /// MF_INSERT										0x00000000L
    /// MF_CHANGE										0x00000080L
    /// MF_APPEND										0x00000100L
    /// MF_DELETE										0x00000200L
    /// MF_REMOVE										0x00001000L
    /// </summary>
    [Flags]
    public enum MenuSpecs : uint
    {
        /// <summary>
        /// ByCommand is 0, so it is the default when no flag is given. HasFlag(ByCommand) is always
        /// true, so test the ByPosition bit instead.
        /// </summary>
        ByCommand		= 0x00000000,
        /// <summary>
        /// With ByPosition, the item argument of RemoveMenu is a zero-based index rather than a
        /// command id.
        /// </summary>
        ByPosition		= 0x00000400
    }
}
