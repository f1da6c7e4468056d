/*
 * Builds a small context menu with one entry for each of the three QDispMode values:
 * QValueDecimal, OctBandFraction and OctBandDecimal. The entry that matches the mode passed to the
 * constructor is shown checked. Each entry gets its own RoutedCommand, named after its enum value,
 * and a CommandBinding on this menu. Clicking an entry reaches cmdBind_Executed, which turns the
 * command name back into the enum value and passes it to the constructor's callback.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// Q量表示単位切り替えメニュー
    /// </summary>
    public class QDispModeMenu : ContextMenu
    {
        #region フィールド
        /// <summary>
        /// Q量表示単位切り替えデリゲート
        /// </summary>
        private Action<QDispMode> m_dlgSetQDispMode;
        /// <summary>
        /// 現在のQ量表示単位切り替え
        /// </summary>
        private QDispMode m_nDispMode;
        #endregion

        #region 構築/消滅
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dlgSetQDispMode">Q量表示単位切り替えデリゲート</param>
        /// <param name="nDispMode">現在のQ量表示単位切り替え</param>
        public QDispModeMenu(
            Action<QDispMode> dlgSetQDispMode,
            QDispMode nDispMode
            )
        {
            try
            {
                // The callback and the current mode are stored before any item is built, because
                // AddQItem reads m_nDispMode to decide which entry gets the check mark.
                m_dlgSetQDispMode = dlgSetQDispMode;
                m_nDispMode = nDispMode;

                this.FontSize = 11.0;

                //10進数設定
                AddQItem(Properties.Resources.IDS_QDISP_QVALUEDECIMAL, QDispMode.QValueDecimal);
                //オクターブ設定(分数表示)
                AddQItem(Properties.Resources.IDS_QDISP_OCTBANDFRACTION, QDispMode.OctBandFraction);
                //オクターブ設定(10進数表示)
                AddQItem(Properties.Resources.IDS_QDISP_OCTBANDDECIMAL, QDispMode.OctBandDecimal);
            }
            catch (Exception ex)
            {
                // A failure while building the items is logged and then rethrown, so the caller
                // gets the exception instead of a partly filled menu.
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region デリゲート(Commmand)

        /// <summary>
        /// コマンド メニューの [実行] ボタンの処理
        /// メニュークリック時にQ表示単位切り替えのデリゲートを実行する。
        /// (非UIスレッドからの動作を想定しているため、updateUI()等は無し)
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        private void cmdBind_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                //コマンド実行の場合はRoutedCommandで送信されるので、サブメニュークリック以外をはじく。
                RoutedCommand command = e.Command as RoutedCommand;

                //Nullの場合は何もしない
                if (command != null) 
                {
                    // Enum.Parse reverses the nDispMode.ToString() that AddQItem used as the
                    // command name; for example, the command named "OctBandFraction" yields
                    // QDispMode.OctBandFraction. A name that is not a member throws, and the catch
                    // below logs it.
                    QDispMode dispMode = (QDispMode)Enum.Parse(typeof(QDispMode), command.Name);
                    // Only the callback learns of the choice; m_nDispMode and the check marks on
                    // the items are left as they were built.
                    m_dlgSetQDispMode(dispMode);
                }
            }
            catch (Exception ex)
            {
                //非UIスレッドからの動作を想定していること、
                //ここはデリゲート側のロギングがそのまま行われる。
                //加えて、ここはLIVETの仕様でvoidメソッドでなければならないため
                //throwができない。
                WPFHelper.LoggingHelper.ErrorLog(ex);

            }
        }

        /// <summary>
        /// コマンド メニューの [実行可能] ボタンの処理
        /// 常に実行可能とする。
        /// Executedはこのメソッドがtrueを返した際に実行される。
        /// </summary>
        private void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Returning true for every command keeps all three entries enabled; WPF disables a
            // MenuItem whose command reports that it cannot execute.
            e.CanExecute = true;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Q量表示単位メニューの生成＆設定
        /// </summary>
        /// <param name="sHeader">メニューのテキスト</param>
        /// <param name="nDispMode">表示単位キー</param>
        void AddQItem(
            string sHeader,
            QDispMode nDispMode)
        {
            //メニュー用コマンドを作成
            RoutedCommand rcmdMenu = new RoutedCommand(nDispMode.ToString(), typeof(QDispModeMenu));

            //コマンドとイベントの紐付け
            CommandBinding cmdBinding = new CommandBinding(rcmdMenu);
            // All entries share these two handlers, so the command name is the only thing that
            // tells the handlers which entry was clicked.
            cmdBinding.Executed += cmdBind_Executed;
            cmdBinding.CanExecute += cmdBind_CanExecute;

            //Qメニューの作成
            MenuItem mnuQ = new MenuItem();
            mnuQ.Header = sHeader;
            mnuQ.Command = rcmdMenu;

            //カレント表示単位はチェック状態にする
            if (m_nDispMode == nDispMode) { mnuQ.IsChecked = true; }

            // The item and its binding are added as a pair on each call, so every entry's command
            // has a binding in this menu's CommandBindings.
            this.Items.Add(mnuQ);//Qメニューの追加
            this.CommandBindings.Add(cmdBinding);//コマンドの追加
        }

        #endregion
    }
}
