/*
 * Code-behind for a log display window. The constructor only runs InitializeComponent to build the
 * layout declared in the paired XAML, so the window's content and bindings live entirely in that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;

namespace MELDARIA.ALControl.Views.Dialogs
{
    //------------------------------------------------------------------------------
    /// <summary>	ログ表示用ウィンドウクラス。 </summary>
    //------------------------------------------------------------------------------
    public sealed partial class OperationLogDialog : Window
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// 	ログ表示用ウィンドウクラスのインスタンスを生成する。
        /// </summary>
        //--------------------------------------------------------------------------
        public OperationLogDialog()
        {
            InitializeComponent();
        }
    }
}
