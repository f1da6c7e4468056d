/*
 * Shows the ducker settings as a tab. Loading publishes a request for AutomixViewMatrix. Each
 * reply on AutomixViewResponseEvent carries a collection of AutomixObj, which is copied into the
 * AutomixObjs array for binding. No connection-change handler is registered, so only a new reply
 * changes what is shown. The reply handler is live only between SubscribeEvents and
 * UnsubscribeEvents, and the two use the same method group.
 */
namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    using MELDARIA.ALControl.Infrastructure.Common;
    using MELDARIA.ALControl.Infrastructure.Events.Data;
    using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
    using MELDARIA.ALControl.Infrastructure.Events.Payloads;
    using MELDARIA.ALControl.Infrastructure.Livet;
    using MELDARIA.ALControl.Infrastructure.Properties;
    using MELDARIA.ALControl.Infrastructure.ViewModels;
    using MELDARIA.DynamicsCtrl.Logic;
    using System.Linq;
    using Microsoft.Practices.Prism.Regions;

    /// <summary>
    /// ダッカー ビューモデル
    /// </summary>
    internal sealed class DuckerViewModel : ViewModelBase, ITabViewModel
    {
        #region フィールド
        
        /// <summary>
        /// ダッカー
        /// </summary>
        private AutomixObj[] _automixObjs;
        
        #endregion

        #region プロパティ
        /// <summary>
        /// タブヘッダー
        /// </summary>
        public string TabHeader
        {
            get { return UIResources.TabHeaderDucker; }
        }

        /// <summary>
        /// ダッカー
        /// </summary>
        public AutomixObj[] AutomixObjs
        {
            get { return _automixObjs; }
            private set
            {
                // The check compares array references, not the items. A new array therefore always
                // counts as a change.
                if (_automixObjs == value)
                {
                    return;
                }
                _automixObjs = value;
                RaisePropertyChanged(() => AutomixObjs);
            }
        }

        #endregion

        #region  コンストラクタ・デストラクタ

        /// <summary>
        /// <see cref="DuckerViewModel"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        internal DuckerViewModel()
        {
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// この view から他の view へナビゲーションする時に呼び出されるメソッド。
        /// </summary>
        /// <param name="navigationContext">現在のナビゲーションの内容を含んだコンテキスト オブジェクト。</param>
        public sealed override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);

            // View が表示から削除される時に描画処理を行うコマンドを発行
            this.ViewUnloadedCommand.Execute();
        }

        /// <summary>
        /// この view へナビゲーションされた時に呼び出されるメソッド。
        /// </summary>
        /// <param name="navigationContext">現在のナビゲーションの内容を含んだコンテキスト オブジェクト。</param>
        public sealed override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // View が表示された時に描画処理を行うコマンドを発行
            this.ViewLoadedCommand.Execute();
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 初期化時の処理をオーバーライドする。
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();
            // The request asks for AutomixViewMatrix with no data type and no argument. Its answer
            // is handled in OnAutomixViewResponseEvent.
            this.GetEvent<RequestEvent>().Publish(
                new RequestPayload(RequestViewType.AutomixViewMatrix, RequestDataType.None, null));
        }

        /// <summary>
        /// イベント購読
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // レスポンス受信時に通知するイベントを登録する。
            this.GetEvent<AutomixViewResponseEvent>().Subscribe(this.OnAutomixViewResponseEvent);
        }

        /// <summary>
        /// イベント購読解除
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            // イベント購読解除
            this.GetEvent<AutomixViewResponseEvent>().Unsubscribe(this.OnAutomixViewResponseEvent);
        }

        /// <summary>
        /// ダッカー画面レスポンス
        /// </summary>
        /// <param name="payload">ダッカー画面レスポンスペイロード</param>
        private void OnAutomixViewResponseEvent(BoxButtonSelectedPayload<AutomixObj> payload)
        {
            // The whole set of duckers is taken from BoundObjects; SelectedObject is not read.
            var ducker = payload.BoundObjects;

            // A null or empty collection is ignored, so the tab keeps the last non-empty set it
            // received.
            if (ducker == null || ducker.Count == 0)
            {
                return;
            }

            // ToArray builds a new array on every reply. The setter therefore sees a new reference
            // and raises a change notification each time, even when the items are unchanged.
            var dataContext = ducker.ToArray();

            this.AutomixObjs = dataContext;
        }
        #endregion
    }
}
