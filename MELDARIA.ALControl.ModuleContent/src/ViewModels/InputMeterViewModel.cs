/*
 * Shows the recording input level meters as a tab. Loading publishes a request for InputMeterView.
 * The reply on InputMeterViewResponseEvent carries a collection of LevelStatus, which is copied
 * into LevelStatuses for binding. When the connection changes, each stored meter reports its
 * online state again, so no new request is needed. Both handlers are live only between
 * SubscribeEvents and UnsubscribeEvents.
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
    /// REC入力 メーター ビューモデル
    /// </summary>
    internal sealed class InputMeterViewModel : ViewModelBase, ITabViewModel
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
            get { return UIResources.TabHeaderInputMeter; }
        }

        /// <summary>
        /// 入力メーター
        /// </summary>
        public LevelStatus[] LevelStatuses
        {
            get { return _levelStatuses; }
            private set
            {
                // The check compares array references, so a newly built array always raises a
                // change notification.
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
        /// <see cref="InputMeterViewModel"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        internal InputMeterViewModel()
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
            RequestPayload payload = new RequestPayload(RequestViewType.InputMeterView, RequestDataType.None, null);
            // The request asks for InputMeterView with no data type and no argument. The answer
            // arrives on InputMeterViewResponseEvent.
            this.GetEvent<RequestEvent>().Publish(payload);
        }
        /// <summary>
        /// イベント購読
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // レスポンス受信時と接続状態変更時に通知するイベントを登録する。
            this.GetEvent<InputMeterViewResponseEvent>().Subscribe(this.OnInputMeterViewResponse);
            // The connection handler is registered next to the response handler so that meters
            // received earlier can refresh their online display.
            this.GetEvent<ConnectionChangedEvent>().Subscribe(this.OnConnectionChanged);
        }

        /// <summary>
        /// イベント購読解除
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            // イベント購読解除
            this.GetEvent<InputMeterViewResponseEvent>().Unsubscribe(this.OnInputMeterViewResponse);
            this.GetEvent<ConnectionChangedEvent>().Unsubscribe(this.OnConnectionChanged);
        }

        /// <summary>
        /// REC入力 メーター レスポンス
        /// </summary>
        /// <param name="payload">REC入力 メーター レスポンスペイロード</param>
        private void OnInputMeterViewResponse(BoxButtonSelectedPayload<LevelStatus> payload)
        {
            var inputMeters = payload.BoundObjects;

            // A null or empty collection is ignored, so the previous meters stay bound and keep
            // receiving connection notices.
            if (inputMeters == null || inputMeters.Count == 0)
            {
                return;
            }

            // ToArray gives a new array on each reply. The setter therefore treats every non-empty
            // reply as a change.
            var dataContext = inputMeters.ToArray();

            this.LevelStatuses = dataContext;
        }

        /// <summary>
        /// 接続状態変更時の通知
        /// </summary>
        private void OnConnectionChanged(bool isOnline)
        {
            // Before the first non-empty reply there are no meters, so connection changes are
            // ignored. The isOnline value is unused because each meter reports its own state.
            if (LevelStatuses == null)
            {
                return;
            }

            // Null entries in the array are skipped, so one empty slot does not stop the other
            // meters from being notified.
            foreach (var level in LevelStatuses.Where(level => level != null))
            {
                level.NotifyOnlineStatus();
            }
        }

        #endregion
    }
}
