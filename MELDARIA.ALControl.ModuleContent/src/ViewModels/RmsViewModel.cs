/*
 * Shows RMS level meters as a tab, using the same flow as the input meter tab but with its own
 * request and response event. Loading publishes a request for RmsView. The reply on
 * RmsViewResponseEvent carries a collection of LevelStatus, which is copied into LevelStatuses. A
 * connection change makes each stored meter report its online state again. Both handlers are live
 * only between SubscribeEvents and UnsubscribeEvents.
 */
namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    using System.Linq;
    using MELDARIA.ALControl.Infrastructure.Common;
    using MELDARIA.ALControl.Infrastructure.Events.Data;
    using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
    using MELDARIA.ALControl.Infrastructure.Events.Model;
    using MELDARIA.ALControl.Infrastructure.Events.Payloads;
    using MELDARIA.ALControl.Infrastructure.Livet;
    using MELDARIA.ALControl.Infrastructure.Properties;
    using MELDARIA.ALControl.Infrastructure.ViewModels;
    using MELDARIA.MeterPanel;
    using Microsoft.Practices.Prism.Regions;

    /// <summary>
    /// RMS グラフ ビューモデル
    /// </summary>
    internal sealed class RmsViewModel : ViewModelBase, ITabViewModel
    {
        #region フィールド

        /// <summary>
        /// 入力メーター
        /// </summary>
        private LevelStatus[] _levelStatuses;

        #endregion

        #region プロパティ

        /// <summary>
        /// タブヘッダー
        /// </summary>
        public string TabHeader
        {
            // The tab header uses the TextMeter resource, not a header resource named after RMS.
            get { return UIResources.TextMeter; }
        }

        /// <summary>
        /// 入力メーター
        /// </summary>
        public LevelStatus[] LevelStatuses
        {
            get { return _levelStatuses; }
            private set
            {
                if (_levelStatuses == value)
                {
                    return;
                }
                _levelStatuses = value;
                RaisePropertyChanged(() => LevelStatuses);
            }
        }

        #endregion

        #region  コンストラクタ・デストラクタ

        /// <summary>
        /// <see cref="RmsViewModel"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        internal RmsViewModel()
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

            // 初期化時の電文送出
            RequestPayload payload = new RequestPayload(RequestViewType.RmsView, RequestDataType.None, null);
            // The request asks for RmsView with no data type and no argument. The answer arrives
            // on RmsViewResponseEvent.
            this.GetEvent<RequestEvent>().Publish(payload);
        }
        /// <summary>
        /// イベント購読
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // レスポンス受信時と接続状態変更時に通知するイベントを登録する。
            this.GetEvent<RmsViewResponseEvent>().Subscribe(this.OnRmsViewResponse);
            this.GetEvent<ConnectionChangedEvent>().Subscribe(this.OnConnectionChanged);
        }

        /// <summary>
        /// イベント購読解除
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            // イベント購読解除
            this.GetEvent<RmsViewResponseEvent>().Unsubscribe(this.OnRmsViewResponse);
            this.GetEvent<ConnectionChangedEvent>().Unsubscribe(this.OnConnectionChanged);
        }

        /// <summary>
        /// RMS グラフ レスポンス
        /// </summary>
        /// <param name="payload">RMS グラフ レスポンスペイロード</param>
        private void OnRmsViewResponse(BoxButtonSelectedPayload<LevelStatus> payload)
        {
            var inputMeters = payload.BoundObjects;

            // A null or empty collection is ignored, so the previously bound meters stay in place.
            if (inputMeters == null || inputMeters.Count == 0)
            {
                return;
            }

            // ToArray gives a new array on each reply. The reference check in the setter then
            // always sees a change and raises the notification.
            var dataContext = inputMeters.ToArray();

            this.LevelStatuses = dataContext;
        }

        /// <summary>
        /// 接続状態変更時の通知
        /// </summary>
        private void OnConnectionChanged(bool isOnline)
        {
            // Before the first non-empty reply there is nothing to notify, so connection changes
            // are ignored. The isOnline flag is unused because each meter reports its own state.
            if (LevelStatuses == null)
            {
                return;
            }

            // Null entries are skipped, so every non-null meter is still notified.
            foreach (var level in LevelStatuses.Where(level => level != null))
            {
                level.NotifyOnlineStatus();
            }
        }

        #endregion
    }
}
