/*
 * Builds a two-entry context menu that switches fine resolution on or off for frequency and for
 * gain separately. Each entry has a RoutedCommand named "Freq" or "Gain" and is checked if its
 * flag was true at construction. A click flips the matching flag held by this menu, then passes
 * both flags to the Action<bool, bool> callback, frequency first and gain second.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// 分解能ファインコース切り替えメニュー
    /// </summary>
    public class ResolutionMenu : ContextMenu
    {
        #region フィールド
        /// <summary>
        /// ファインコース設定デリゲートハンドラ
        /// </summary>
        private Action<bool, bool> m_dlgSetResolution;
        /// <summary>
        /// 周波数ファインフラグ
        /// </summary>
        private bool m_bIsFineFreq;
        /// <summary>
        /// レベルファインフラグ
        /// </summary>
        private bool m_bIsFineGain;
        #endregion

        #region 構築/消滅
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dlgSetResolution">ファインコース設定デリゲート</param>
        /// <param name="bIsFineFreq">周波数ファインフラグ</param>
        /// <param name="bIsFineGain">レベルファインフラグ</param>
        public ResolutionMenu(
            Action<bool, bool> dlgSetResolution,
            bool bIsFineFreq,
            bool bIsFineGain)
        {
            try
            {
                m_dlgSetResolution = dlgSetResolution;
                m_bIsFineFreq = bIsFineFreq;
                // Both flags are kept because every click reports the pair, not just the flag that
                // changed.
                m_bIsFineGain = bIsFineGain;

                //周波数ファイン設定
                AddQItem(Properties.Resources.IDS_RESOLUTION_FREQ, "Freq", m_bIsFineFreq);
                //レベルファイン設定
                AddQItem(Properties.Resources.IDS_RESOLUTION_GAIN, "Gain", m_bIsFineGain);

                
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the caller receives the exception instead of a menu that
                // may be missing an entry.
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region デリゲート(Commmand)

        /// <summary>
        /// コマンド メニューの [実行] ボタンの処理
        /// メニュークリック時にQ設定のデリゲートを実行する。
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
                    // Only "Freq" or "Gain" flip a flag. Any other name skips the switch, but the
                    // callback below still runs with the unchanged pair.
                    switch (command.Name)
                    {
                        case "Freq":
                            // Only this menu's stored copy is flipped; this code does not update
                            // IsChecked on either item. For example, starting from (false, true),
                            // a click on the frequency entry sends (true, true).
                            m_bIsFineFreq = !m_bIsFineFreq;
                            break;
                        case "Gain":
                            m_bIsFineGain = !m_bIsFineGain;
                            break;
                    }

                    //デリゲートを叩く
                    m_dlgSetResolution(m_bIsFineFreq, m_bIsFineGain);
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
            // Returning true keeps both entries enabled at all times.
            e.CanExecute = true;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Q設定メニューの生成＆設定
        /// </summary>
        /// <param name="sHeader">メニューのテキスト</param>
        /// <param name="sCommandName">コマンド名</param>
        /// <param name="IsFineResolution">ファインコースチェックフラグ</param>
        void AddQItem(
            string sHeader,
            string sCommandName,
            bool IsFineResolution)
        {
            //メニュー用コマンドを作成
            RoutedCommand rcmdMenu = new RoutedCommand(sCommandName, typeof(ResolutionMenu));

            //コマンドとイベントの紐付け
            CommandBinding cmdBinding = new CommandBinding(rcmdMenu);
            // Both entries share these handlers, so the command names "Freq" and "Gain" are what
            // tell cmdBind_Executed which flag to flip.
            cmdBinding.Executed += cmdBind_Executed;
            cmdBinding.CanExecute += cmdBind_CanExecute;

            //Qメニューの作成
            MenuItem mnuQ = new MenuItem();
            mnuQ.Header = sHeader;
            mnuQ.Command = rcmdMenu;

            //ファインコースフラグはそのままチェック状態の設定に使用可能。
            mnuQ.IsChecked = IsFineResolution;

            // The frequency entry is built first, so it appears above the gain entry. Each call
            // adds its item and its binding together.
            this.Items.Add(mnuQ);//Qメニューの追加
            this.CommandBindings.Add(cmdBinding);//コマンドの追加
        }

        #endregion
    }
}
