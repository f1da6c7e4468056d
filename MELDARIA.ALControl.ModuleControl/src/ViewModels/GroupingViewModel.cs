/*
 * Holds the stacks shown by the grouping view and keeps them current through the event aggregator.
 * Loading, or a RefreshViewEvent, publishes a GroupingView data request, and a
 * GroupingViewResponseEvent hands over a stack collection. UpdateBinding checks that collection
 * and swaps it into Stacks. A change of user authority makes every speaker in those stacks
 * announce its security filters again, so bindings on them re-read them. Subscriptions are made
 * and removed in the overridden ViewModelBase hooks.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Events.Data.Control;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    /// <summary>
    /// グルーピングのプレゼンテーションロジック
    /// </summary>
    internal sealed class GroupingViewModel : ViewModelBase
    {
        private ReadOnlyObservableCollection<StackEntity> _stacks;
        /// <summary>
        /// スタックのリスト
        /// </summary>
        public ReadOnlyObservableCollection<StackEntity> Stacks
        {
            get
            {
                return _stacks;
            }

            private set
            {
                // Only a different reference raises PropertyChanged. Because UpdateBinding first
                // clears Stacks to null, handing in the same collection again still notifies.
                if (this._stacks == value) return;
                this._stacks = value;
                RaisePropertyChanged(() => Stacks);
            }
        }

        internal GroupingViewModel()
        {
        }

        #region Override
        protected override sealed void OnLoaded()
        {
            base.OnLoaded();

            RequestData();
        }

        protected override sealed void OnUnloaded()
        {
            base.OnUnloaded();

            if (Stacks != null)
            {
                // Dropping the collection releases the stacks while the view is unloaded;
                // UpdateBinding also relies on this to clear the old value.
                Stacks = null;
            }
        }
        #endregion

        #region Events

        protected override sealed void SubscribeEvents()
        {
            base.SubscribeEvents();

            GetEvent<GroupingViewResponseEvent>().Subscribe(OnGroupingViewResponse);
            GetEvent<RefreshViewEvent>().Subscribe(OnRefreshView);
            GetEvent<UserAuthorityChangedEvent>().Subscribe(OnUserAuthorityChanged);
        }

        protected override sealed void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            GetEvent<GroupingViewResponseEvent>().Unsubscribe(OnGroupingViewResponse);
            GetEvent<RefreshViewEvent>().Unsubscribe(OnRefreshView);
            GetEvent<UserAuthorityChangedEvent>().Unsubscribe(OnUserAuthorityChanged);
        }

        /// <summary>
        /// RefreshView を処理
        /// </summary>
        /// <param name="payload">RefreshViewEvent発行ペイロード</param>
        private void OnRefreshView(object payload)
        {
            RequestData();
        }

        /// <summary>
        /// GroupingViewResponse を処理
        /// </summary>
        /// <param name="data">スタック情報のコンテナ</param>
        private void OnGroupingViewResponse(ReadOnlyObservableCollection<StackEntity> data)
        {
            UpdateBinding(data);
        }
        #endregion

        #region Bindings

        /// <summary>
        /// バインディングを更新
        /// </summary>
        /// <param name="data">スタックのコンテナ</param>
        private void UpdateBinding(ReadOnlyObservableCollection<StackEntity> data)
        {
            // A null, empty or null-containing response is ignored and the previous Stacks stay
            // bound; for example, three stacks with one null entry change nothing.
            if (data == null || data.Count == 0 || data.Any(item => item == null))
            {
                return;
            }

            // Reuses the unload path to clear Stacks before the new data is assigned, which also
            // runs base.OnUnloaded on every accepted response.
            OnUnloaded();

            Stacks = data;
        }
        #endregion

        #region RequestData

        /// <summary>
        /// RequestDataEvent を発行
        /// </summary>
        private void RequestData()
        {
            var payload = new RequestPayload(RequestViewType.GroupingView, RequestDataType.General);
            GetEvent<Infrastructure.Events.Data.RequestEvent>().Publish(payload);
        }
        #endregion

        #region Security

        /// <summary>
        /// ユーザ権限を監視
        /// </summary>
        /// <param name="userLevel">ユーザレベル</param>
        public void OnUserAuthorityChanged(UserAuthorityChangedEvent.Authority userLevel)
        {
            OnSecurityChanged();
        }

        private void OnSecurityChanged()
        {
            if (this.Stacks == null) return;
            // Null stacks are skipped, but every speaker of the others is notified, including
            // those whose filters did not change.
            foreach (var stack in this.Stacks.Where(item => item != null))
            {
                foreach (var speaker in stack.SpeakerEntities)
                {
                    // Raising a change for SecurityFilterEntities without replacing it makes
                    // bindings on that property read it again under the new user level.
                    speaker.BeginRaisePropertyChanged(() => speaker.SecurityFilterEntities);
                }
            }
        }
        #endregion
    }
}
