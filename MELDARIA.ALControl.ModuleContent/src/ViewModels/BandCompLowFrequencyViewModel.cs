/*
 * Shows the low band of a band compressor as a tab. Loading publishes a request for BandComp1View.
 * The reply comes back on BandCompViewResponseEvent as a BandCompLevelerObj, and its LF member
 * becomes CompObj for binding. A connection change only makes that object announce its online
 * state again. Both handlers are active only between SubscribeEvents and UnsubscribeEvents.
 */
namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    using MELDARIA.ALControl.Infrastructure.Common;
    using MELDARIA.ALControl.Infrastructure.Events.Data;
    using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
    using MELDARIA.ALControl.Infrastructure.Events.Model;
    using MELDARIA.ALControl.Infrastructure.Events.Payloads;
    using MELDARIA.ALControl.Infrastructure.Livet;
    using MELDARIA.ALControl.Infrastructure.Properties;
    using MELDARIA.ALControl.Infrastructure.ViewModels;
    using MELDARIA.DynamicsCtrl.Logic;
    using Microsoft.Practices.Prism.Regions;

    /// <summary>
    /// バンドコンプ 低域 ビューモデル
    /// </summary>
    internal sealed class BandCompLowFrequencyViewModel : ViewModelBase, ITabViewModel
    {
        #region フィールド

        /// <summary>
        /// バンドコンプ 低域
        /// </summary>
        private CompLevelerObj _compObj;

        #endregion

        #region プロパティ
        /// <summary>
        /// タブヘッダー
        /// </summary>
        public string TabHeader
        {
            get { return UIResources.TabHeaderBandCompLow; }
        }

        /// <summary>
        /// バンドコンプ 低域
        /// </summary>
        public CompLevelerObj CompObj
        {
            get { return _compObj; }
            private set
            {
                // Assigning the object already held returns early, so a reply that carries the
                // same LF object raises no change notification.
                if (_compObj == value)
                {
                    return;
                }
                _compObj = value;
                RaisePropertyChanged(() => CompObj);
            }
        }

        #endregion

        #region  コンストラクタ・デストラクタ

        /// <summary>
        /// <see cref="BandCompLowFrequencyViewModel"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        internal BandCompLowFrequencyViewModel()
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
            // This request differs from the high-band tab only in asking for BandComp1View. Its
            // answer arrives on the same BandCompViewResponseEvent.
            this.GetEvent<RequestEvent>().Publish(
                new RequestPayload(RequestViewType.BandComp1View, RequestDataType.None, null));
        }

        /// <summary>
        /// イベント購読
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // レスポンス受信時と接続状態変更時に通知するイベントを登録する。

            this.GetEvent<BandCompViewResponseEvent>().Subscribe(this.OnBandCompLowFrequencyViewResponse);
            // The connection handler is registered next to the response handler so that a CompObj
            // received earlier can refresh its online display.
            this.GetEvent<ConnectionChangedEvent>().Subscribe(this.OnConnectionChanged);
        }

        /// <summary>
        /// イベント購読解除
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            // イベント購読解除
            this.GetEvent<BandCompViewResponseEvent>().Unsubscribe(this.OnBandCompLowFrequencyViewResponse);
            // Unsubscribe is passed the same method groups as Subscribe. A handler renamed in one
            // place only would stay subscribed.
            this.GetEvent<ConnectionChangedEvent>().Unsubscribe(this.OnConnectionChanged); 
        }

        /// <summary>
        /// バンドコンプ 低域 画面レスポンス
        /// </summary>
        /// <param name="payload">バンドコンプ 低域 画面レスポンスペイロード</param>
        private void OnBandCompLowFrequencyViewResponse(BoxButtonSelectedPayload<BandCompLevelerObj> payload)
        {
            // This handler takes every BandCompViewResponseEvent reply and reads only LF. If the
            // reply has no object or no LF part, the current CompObj is kept.
            if (payload.SelectedObject == null || payload.SelectedObject.LF == null)
            {
                return;
            }

            this.CompObj = payload.SelectedObject.LF;
            // The online status is pushed right after the assignment, so a new object shows the
            // current connection state without waiting for a connection change.
            this.CompObj.NotifyOnlineStatus();
           
        }

        /// <summary>
        /// 接続状態変更時の通知
        /// </summary>
        private void OnConnectionChanged(bool isOnline)
        {
            // Nothing is bound before the first reply, so connection changes are ignored until
            // then. The isOnline value is unused because the object reports its own state.
            if (this.CompObj == null)
            {
                return;
            }

            this.CompObj.NotifyOnlineStatus();
        }
        #endregion
    }
}
