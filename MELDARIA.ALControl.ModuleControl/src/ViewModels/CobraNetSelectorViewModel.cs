/*
 * Backs the advanced-mode CobraNet selector. On load it requests CobraNetSelector data, and when
 * CobraNetSelectorViewResponseEvent delivers a stack, one CobraNetInputSelectInfo is built for
 * every BundleArea and ChannelPoint pair and exposed as SelectInfos. IsAdvancedMode reads and
 * writes the project's DefaultStackLink, the same flag CobraNetBundleViewModel uses. Unload clears
 * both the rows and the stack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.ModuleControl.Models;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    /// <summary>
    /// CobraNet セレクター（アドバンスドモード）画面のプレゼンテーションロジックです。
    /// バンドルのチャンネルごとに、スタックのどの入力に割り当てるかを選びます。
    /// </summary>
    internal sealed class CobraNetSelectorViewModel : ViewModelBase
    {
        private StackEntity _stack;
        private ReadOnlyCollection<CobraNetInputSelectInfo> _selectInfos;

        /// <summary>
        /// 対象のスタックを取得します。
        /// </summary>
        public StackEntity Stack
        {
            get { return _stack; }
            private set
            {
                if (_stack == value)
                {
                    return;
                }
                _stack = value;
                RaisePropertyChanged(() => Stack);
            }
        }

        /// <summary>
        /// バンドルのチャンネルごとの入力割り当てを取得します。
        /// </summary>
        public ReadOnlyCollection<CobraNetInputSelectInfo> SelectInfos
        {
            get { return _selectInfos; }
            private set
            {
                if (_selectInfos == value)
                {
                    return;
                }
                _selectInfos = value;
                RaisePropertyChanged(() => SelectInfos);
            }
        }

        /// <summary>
        /// アドバンスドモードかどうかを取得 / 設定します（切り替えると画面がバンドル画面に替わります）。
        /// </summary>
        public bool IsAdvancedMode
        {
            get { return ModelFacade.ProjectEntity.DefaultStackLink.IsAdvancedMode; }
            // The setter raises no PropertyChanged of its own; the response handler re-raises the
            // property instead.
            set { ModelFacade.ProjectEntity.DefaultStackLink.IsAdvancedMode = value; }
        }

        protected sealed override void OnLoaded()
        {
            base.OnLoaded();
            // The stack flagged IsSelectedByCobraNet arrives through CobraNetSelectorViewResponseEvent.
            var payload = new RequestPayload(RequestViewType.CobraNetSelector, RequestDataType.View, null);
            GetEvent<RequestEvent>().Publish(payload);
        }

        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();
            // Both are cleared so the view shows nothing from the old stack and the next response
            // builds fresh rows.
            SelectInfos = null;
            Stack = null;
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<CobraNetSelectorViewResponseEvent>().Subscribe(OnCobraNetSelectorViewResponse);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<CobraNetSelectorViewResponseEvent>().Unsubscribe(OnCobraNetSelectorViewResponse);
        }

        private void OnCobraNetSelectorViewResponse(StackEntity stack)
        {
            // A null stack leaves the current rows and stack untouched.
            if (stack == null)
            {
                return;
            }
            Stack = stack;
            // One row per bundle area and channel; each row notifies all rows, because choosing
            // an input for one row takes it from another.
            var infos = new List<CobraNetInputSelectInfo>();
            // Enum.GetValues lists members in ascending value order, so rows run area by area,
            // each area listing every channel point; for example, 2 areas and 8 points would give
            // 16 rows.
            foreach (BundleArea area in Enum.GetValues(typeof(BundleArea)))
            {
                foreach (ChannelPoint point in Enum.GetValues(typeof(ChannelPoint)))
                {
                    // The same list instance goes to every row while it is still being filled, so
                    // the list each row holds is complete only once both loops finish.
                    infos.Add(new CobraNetInputSelectInfo(stack, infos, area, point));
                }
            }
            // A new ReadOnlyCollection wrapper is always a different reference, so PropertyChanged
            // fires even when the same stack arrives again.
            SelectInfos = new ReadOnlyCollection<CobraNetInputSelectInfo>(infos);
            RaisePropertyChanged(() => IsAdvancedMode);
        }
    }
}
