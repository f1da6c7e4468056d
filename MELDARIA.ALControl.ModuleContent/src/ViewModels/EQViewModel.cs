/*
 * Shows one EQ channel as a tab. Loading publishes a request for EQView. The reply on
 * EQViewResponseEvent carries the selected EQChnlObj, which becomes EQChnlObj for the view to bind
 * to. There is no connection-change handler, so only a later reply replaces the bound channel. The
 * reply handler is registered in SubscribeEvents and removed in UnsubscribeEvents with the same
 * method group.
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
    using MELDARIA.EQCtrl.Logic;
    using Microsoft.Practices.Prism.Regions;

    /// <summary>
    /// EQ ビューモデル
    /// </summary>
    internal sealed class EQViewModel : ViewModelBase, ITabViewModel
    {
        #region フィールド

        /// <summary>
        /// EQ
        /// </summary>
        private EQChnlObj _eqChnlObj;

        #endregion

        #region プロパティ
        /// <summary>
        /// タブヘッダー
        /// </summary>
        public string TabHeader
        {
            get { return UIResources.TabHeaderEQ; }
        }

        /// <summary>
        /// EQ
        /// </summary>
        public EQChnlObj EQChnlObj
        {
            get { return _eqChnlObj; }
            private set
            {
                // Assigning the channel already held returns early, so a reply that repeats the
                // same object raises no change notification.
                if (_eqChnlObj == value)
                {
                    return;
                }
                _eqChnlObj = value;
                RaisePropertyChanged(() => EQChnlObj);
            }
        }

        #endregion

        #region  コンストラクタ・デストラクタ

        /// <summary>
        /// <see cref="EQViewModel"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        internal EQViewModel()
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
            // The request asks for EQView with no data type and no argument. Its answer is handled
            // in OnEQViewResponse.
            this.GetEvent<RequestEvent>().Publish(
                new RequestPayload(RequestViewType.EQView, RequestDataType.None, null));
        }

        /// <summary>
        /// イベント購読
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // レスポンス受信時に通知するイベントを登録する。
            this.GetEvent<EQViewResponseEvent>().Subscribe(this.OnEQViewResponse);
        }

        /// <summary>
        /// イベント購読解除
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            // イベント購読解除
            this.GetEvent<EQViewResponseEvent>().Unsubscribe(this.OnEQViewResponse);
        }

        /// <summary>
        /// EQ 画面初期化レスポンス
        /// </summary>
        /// <param name="payload">EQ 画面初期化レスポンスペイロード</param>
        private void OnEQViewResponse(BoxButtonSelectedPayload<EQChnlObj> payload)
        {
            // Only SelectedObject is used; any BoundObjects in the payload are ignored here.
            var eqChnlObj = payload.SelectedObject;

            // A reply with no selected channel leaves the current EQChnlObj in place, so the view
            // keeps showing the last channel it received.
            if (eqChnlObj == null)
            {
                return;
            }

            this.EQChnlObj = eqChnlObj;
        }
        #endregion
    }
}
