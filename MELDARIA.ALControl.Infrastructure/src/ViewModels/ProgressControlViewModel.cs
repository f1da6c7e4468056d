/*
 * View model for a general progress display, exposing a message, font settings and an optional
 * stop link. A click on that link is turned into the CloseRequested event. The link's visibility
 * is derived from CloseCaption, so setting a non-blank caption shows it. Subscribers are held in a
 * delegate that starts as a no-op and is reset to one on unload, so CloseRequest can invoke it
 * without a null check. Add and remove use a compare-and-swap loop so subscriptions made at the
 * same time on different threads do not overwrite each other.
 */
using Livet.Commands;
using System;
using System.Threading;
using System.Windows;
using MELDARIA.ALControl.Infrastructure.Livet;

namespace MELDARIA.ALControl.Infrastructure.ViewModels
{
    /// <summary>
    /// 汎用プログレスビュー モデル
    /// </summary>
    public sealed class ProgressControlViewModel : ViewModelBase
    {
        #region Event
        /// <summary>
        /// 停止
        /// </summary>
        public event Action CloseRequested
        {
            add
            {
                // Reads the current delegate, builds the combined one, and swaps it in only if the
                // field still holds what was read; otherwise it retries with the newer value.
                var prev = m_CloseRequested;
                Action curr;
                do
                {
                    curr = prev;
                    var next = (Action)Delegate.Combine(curr, value);
                    // CompareExchange returns the value the field held; when that equals curr the
                    // swap happened and the loop ends.
                    prev = Interlocked.CompareExchange(ref m_CloseRequested, next, curr);
                }
                while (prev != curr);
            }
            remove
            {
                var prev = m_CloseRequested;
                Action curr;
                do
                {
                    curr = prev;
                    // Removal uses the same retry loop; removing a handler that was never added
                    // leaves the delegate unchanged.
                    var next = (Action)Delegate.Remove(curr, value);
                    prev = Interlocked.CompareExchange(ref m_CloseRequested, next, curr);
                }
                while (prev != curr);
            }
        }
        /// <summary>
        /// Starting with a no-op keeps the invocation list non-null, which CloseRequest relies on.
        /// </summary>
        private Action m_CloseRequested = () =>
        {
            // Do nothing.
        };
        #endregion

        #region ViewModelCommand
        private ViewModelCommand _closeRequestCommand;
        /// <summary>
        /// 停止コマンド
        /// </summary>
        public ViewModelCommand CloseRequestCommand
        {
            get
            {
                if (this._closeRequestCommand == null)
                {
                    // Created once on first read, so every binding shares the same command
                    // instance.
                    this._closeRequestCommand = new ViewModelCommand(this.CloseRequest);
                }
                return this._closeRequestCommand;
            }
        }
        #endregion

        #region Message
        private string _message = string.Empty;
        /// <summary>
        /// メッセージ
        /// </summary>
        public string Message
        {
            get { return this._message; }
            set
            {
                // An unchanged message raises no notification.
                if (this._message == value)
                {
                    return;
                }
                this._message = value;
                this.RaisePropertyChanged(() => this.Message);
            }
        }
        #endregion

        #region FontSize
        /// <summary>
        /// このオブジェクトまたは親プロパティの FontSize の値を取得または設定します。
        /// </summary>
        private Double _fontSize = 12.0;
        /// <summary>
        /// このオブジェクトまたは親プロパティの FontSize の値を取得または設定します。
        /// </summary>
        public Double FontSize
        {
            #region Getter
            get { return this._fontSize; }
            #endregion

            #region Setter
            set
            {
                // An equal font size raises no notification.
                if (this._fontSize == value)
                {
                    return;
                }

                this._fontSize = value;

                this.RaisePropertyChanged(() => this.FontSize);
            }
            #endregion
        }
        #endregion

        #region FontWeight
        /// <summary>
        /// このオブジェクトまたは親プロパティの FontWeight の値を取得または設定します。
        /// </summary>
        private FontWeight _fontWeight = FontWeights.Normal;
        /// <summary>
        /// このオブジェクトまたは親プロパティの FontWeight の値を取得または設定します。
        /// </summary>
        public FontWeight FontWeight
        {
            #region Getter
            get { return this._fontWeight; }
            #endregion

            #region Setter
            set
            {
                if (this._fontWeight == value)
                {
                    return;
                }

                this._fontWeight = value;

                this.RaisePropertyChanged(() => this.FontWeight);
            }
            #endregion
        }
        #endregion

        #region CloseCaption
        private String _closeCaption;
        /// <summary>
        /// 停止リンク ラベル
        /// </summary>
        public string CloseCaption
        {
            get { return _closeCaption; }
            set
            {
                if (_closeCaption == value)
                {
                    return;
                }

                _closeCaption = value;

                this.RaisePropertyChanged(() => this.CloseCaption);
                // CloseVisibility has no backing field and is computed from CloseCaption, so it
                // must be notified together with the caption.
                this.RaisePropertyChanged(() => this.CloseVisibility);
            }
        }

        /// <summary>
        /// 停止リンク 表示状態
        /// </summary>
        public Visibility CloseVisibility
        {
            get
            {
                // A null, empty or whitespace-only caption collapses the link; any other caption
                // shows it.
                return string.IsNullOrWhiteSpace(CloseCaption) ?
                       Visibility.Collapsed : Visibility.Visible;
            }
        }
        #endregion

        #region IsCloseClicked
        /// <summary>
        /// 停止リンクを押下したかを取得または設定します。
        /// </summary>
        public Boolean IsCloseClicked { get; set; }
        #endregion

        #region Public Method
        /// <summary>
        /// After unload, handlers added earlier are no longer called; a view that is loaded again
        /// must subscribe again.
        /// </summary>
        protected override void OnUnloaded()
        {
            // Dropping the delegates releases subscribers; the no-op delegate stays for CloseRequest.
            this.m_CloseRequested = () => { };
            base.OnUnloaded();
        }
        #endregion

        #region Private Method
        /// <summary>
        /// X閉じるイベント要求
        /// </summary>
        private void CloseRequest()
        {
            // Invokes every subscriber in order, starting with the no-op; IsCloseClicked is not
            // set here.
            this.m_CloseRequested();
        }
        #endregion
    }
}
