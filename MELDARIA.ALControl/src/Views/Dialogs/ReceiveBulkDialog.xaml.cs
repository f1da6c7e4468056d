/*
 * Window code-behind whose only work is the generated InitializeComponent call. That call builds
 * the elements declared in the paired XAML, and any behavior comes from that markup and whatever
 * it binds to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Microsoft.Practices.Prism.Regions;

using MELDARIA.ALControl.Infrastructure;

namespace MELDARIA.ALControl.Views.Dialogs
{
    //----------------------------------------------------------------------
    /// <summary>
    /// スレーブ局からの取得用ダイアログ。
    /// </summary>
    //----------------------------------------------------------------------
    public sealed partial class ReceiveBulkDialog : Window
    {
        //----------------------------------------------------------------------
        /// <summary>
        /// 生成処理を行う。
        /// </summary>
        //----------------------------------------------------------------------
        public ReceiveBulkDialog()
        {
            InitializeComponent();
        }
    }
}
