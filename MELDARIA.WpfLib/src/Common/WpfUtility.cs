/*
 * Runs actions on a WPF dispatcher, either waiting for them or queueing them. Each public method
 * gets its dispatcher from GetValidDispatcher, which prefers the one passed in and otherwise uses
 * the current Application's. When neither exists, the method returns null and the action is never
 * run.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Livet;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.WpfLib.Common
{
    #region [Using Directives] !Auto-Generated!

    #endregion [Using Directives]

    /// <summary>
    ///     WPF用のユーティリティクラス
    /// </summary>
    public static class WpfUtility
    {
        #region Function

        /// <summary>指定した Action をUIスレッドで実行します。</summary>
        /// <param name="action">呼び出し待ちキューに入力されたアクションを表す delegate。</param>
        /// <param name="priority">Action の呼び出し優先順位 (「System.Windows.Threading.DispatcherPriority」参照)。</param>
        /// <param name="dispatcher">呼び出し対象のディスパッチャー。指定がない場合、「System.Windows.Application.Dispatcher」になります。</param>
        /// <returns>オペレーションの結果 (操作が System.Windows.Threading.Dispatcher によってキャンセルされた場合は null)。</returns>
        public static object Invoke(Action action, DispatcherPriority priority = DispatcherPriority.Normal, Dispatcher dispatcher = null)
        {
            // A timeout of -1 milliseconds is the dispatcher's infinite wait, so this overload
            // blocks until the action has run.
            return Invoke(action, TimeSpan.FromMilliseconds(-1), priority, dispatcher);
        }

        /// <summary>指定した Action をUIスレッドで、指定された時間内に実行します。</summary>
        /// <param name="action">呼び出し待ちキューに入力されたアクションを表す delegate。</param>
        /// <param name="timeout">Action の実行に許可されている時間量。</param>
        /// <param name="priority">Action の呼び出し優先順位 (「System.Windows.Threading.DispatcherPriority」参照)。</param>
        /// <param name="dispatcher">呼び出し対象のディスパッチャー。指定がない場合、「System.Windows.Application.Dispatcher」になります。</param>
        /// <returns>オペレーションの結果 (操作が System.Windows.Threading.Dispatcher によってキャンセルされた場合は null)。</returns>
        public static object Invoke(Action action, TimeSpan timeout, DispatcherPriority priority = DispatcherPriority.Normal, Dispatcher dispatcher = null)
        {
            var actualDispatcher = GetValidDispatcher(dispatcher);
            // With no dispatcher the action is dropped and null comes back, which callers cannot
            // tell apart from a cancelled operation.
            if (actualDispatcher == null)
            {
                return null;
            }

            // Blocks the calling thread until the action finishes on the dispatcher thread or the
            // timeout runs out.
            return actualDispatcher.Invoke(action, timeout, priority);
        }

        /// <summary>指定した Action を UIスレッドで非同期で実行します。</summary>
        /// <param name="action">呼び出し待ちキューに入力されたアクションを表す delegate。</param>
        /// <param name="priority">Action の呼び出し優先順位 (「System.Windows.Threading.DispatcherPriority」参照)。</param>
        /// <param name="dispatcher">呼び出し対象のディスパッチャー。指定がない場合、「System.Windows.Application.Dispatcher」になります。</param>
        /// <returns>呼び出し待ちキューから要求されたメソッドを取り出して実行可能にしたものを表す、処理の結果。</returns>
        public static DispatcherOperation BeginInvoke(Action action, DispatcherPriority priority = DispatcherPriority.Normal, Dispatcher dispatcher = null)
        {
            var actualDispatcher = GetValidDispatcher(dispatcher);
            if (actualDispatcher == null)
            {
                // Callers must check for null here before waiting on or aborting the returned
                // operation.
                return null;
            }

            // Returns at once; the action runs later on the dispatcher thread at the given
            // priority.
            return actualDispatcher.BeginInvoke(action, priority);
        }

        /// <summary>有効なディスパッチャを取得します。
        /// 指定されたディスパッチャを優先し、未指定の場合はカレントのインスタンスのディスパッチャを返します。</summary>
        /// <param name="dispatcher">対象ディスパッチャ</param>
        /// <returns>有効なディスパッチャ</returns>
        private static Dispatcher GetValidDispatcher(Dispatcher dispatcher)
        {
            // An explicit dispatcher always wins; Application.Current is null when no WPF
            // Application object exists in this process.
            return dispatcher ??
                ((Application.Current == null) ? null : Application.Current.Dispatcher);
        }

        #endregion Function
    }
}
