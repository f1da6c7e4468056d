/*
 * Wraps a typed action and an optional typed predicate as a command WPF can call with an untyped
 * parameter. The explicit ICommand members cast the object to T and forward to the typed Execute
 * and CanExecute. They fall back to default(T) when the object is null or of another type. Without
 * a predicate the command is always executable. RaiseCanExecuteChanged lets callers prompt bound
 * controls to re-query CanExecute.
 */
using Livet.Commands;
using System;
using System.Windows.Input;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.Infrastructure.Commands
{
    /// <summary>
    /// パラメータコマンド
    /// </summary>
    /// <typeparam name="T">パラメータの型</typeparam>
    public sealed class ParameterCommand<T> : Command, ICommand
    {
        /// <summary>
        /// 実行処理
        /// </summary>
        private readonly Action<T> _execute;

        /// <summary>
        /// 実行可否フラグ
        /// </summary>
        private readonly Func<T, bool> _canExecute;

        /// <summary>
        /// コンストラク
        /// </summary>
        /// <param name="execute">実行処理</param>
        /// <param name="canExecute">ボタンの可否チェック</param>
        public ParameterCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            if (execute == null)
            {
                // The action is required, but canExecute may be null and is then treated as always
                // true.
                throw new ArgumentNullException(nameof(execute), MessageResources.ErrorParameterIsNull);
            }

            this._execute = execute;
            this._canExecute = canExecute;
        }

        /// <summary>
        /// 実行可否の再チェック
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Delegates to the Livet base class's change notification, so controls bound to this
            // command check CanExecute again.
            this.OnCanExecuteChanged();
        }

        /// <summary>
        /// パラメータ付きコマンド実行ハンドラ
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        public void Execute(T parameter = default(T))
        {
            this._execute(parameter);
        }

        /// <summary>
        /// 実行判定ハンドラ
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行判定</returns>
        public bool CanExecute(T parameter = default(T))
        {
            // A missing predicate short-circuits to true without calling anything.
            return this._canExecute == null || this._canExecute(parameter);
        }

        /// <summary>
        /// パラメータ付きコマンド判定ハンドラ
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行判定</returns>
        bool ICommand.CanExecute(object parameter)
        {
            // A parameter of another type is not converted: with T as int, a XAML string "5"
            // arrives here as 0.
            var value = parameter is T ? (T)parameter : default(T);
            return this.CanExecute(value);
        }

        /// <summary>
        /// パラメータ付きコマンド実行ハンドラ
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        void ICommand.Execute(object parameter)
        {
            // The same cast rule as CanExecute applies, so the action can receive default(T)
            // instead of the bound value.
            var value = parameter is T ? (T)parameter : default(T);
            this.Execute(value);
        }
    }
}
