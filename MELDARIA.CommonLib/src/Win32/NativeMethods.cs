namespace MELDARIA.CommonLib.Win32
{
    using System;
    using System.Runtime.InteropServices;

    public static class NativeMethods
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error tell a real 0 value from a failure.
        /// SetWindowLong is declared without it, so its errors cannot be read that way.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowLong(IntPtr hWnd, int index);

        /// <summary>
        /// The index takes a WindowLongIndex value cast to int, and newLong takes WindowStyle or
        /// WindowStyleEx bits.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hWnd, int index, uint newLong);

        /// <summary>
        /// シスメニューのハンドルを取得する Win32 API
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="isRevert"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool isRevert);

        /// <summary>
        /// メニュー項目を削除する Win32 API
        /// </summary>
        /// <param name="hMenu"></param>
        /// <param name="uPosition"></param>
        /// <param name="uFlags"></param>
        /// <returns></returns>
        /// <remarks>
        /// ・削除対象メニューアイテムの ID または位置を指定する場合、
        /// *.uFlags ＝ ( MF_BYPOSITION, MF_BYCOMMAND ) を指定する必要がある。
        /// </remarks>
        [DllImport("user32.dll")]
        public static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);
    }
}
