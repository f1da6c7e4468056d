/*
 * Shows the status of one selected speaker and clears its latched hold flags. A speaker arrives
 * either from SpeakerSelectedEvent or from StatusViewResponseEvent, and both go through
 * UpdateBinding. UpdateBinding checks the speaker, stores it in Speaker and builds Infos, one
 * SpeakerUnitInfo per status pair together with its two single-status entries. Loading and
 * RefreshViewEvent publish a data request, while ConnectionChangedEvent only re-announces
 * IsOnline, which is read from the current speaker. ClearHoldCommand writes false into hold flags
 * of the bound entities.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControl.ModuleControl.Models;
using MELDARIA.ALControl.Infrastructure.Commands;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data.Control;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    /// <summary>
    /// ステータス統括のプレゼンテーションロジック
    /// </summary>
    internal sealed class StatusViewModel : ViewModelBase
    {
        private SpeakerEntity _speaker;
        /// <summary>
        /// スピーカー情報
        /// </summary>
        /// <value>スピーカー情報を設定する。</value>
        public SpeakerEntity Speaker
        {
            get
            {
                return _speaker;
            }

            private set
            {
                if (this._speaker == value) return;
                this._speaker = value;
                RaisePropertyChanged(() => Speaker);
                // IsOnline is read from the speaker, so it changes with it.
                RaisePropertyChanged(() => IsOnline);
            }
        }

        private ReadOnlyCollection<SpeakerUnitInfo> _infos;
        /// <summary>
        /// スピーカー単体情報リスト
        /// </summary>
        /// <value>スピーカー単体情報リスト</value>
        public ReadOnlyCollection<SpeakerUnitInfo> Infos
        {
            get
            {
                return _infos;
            }

            private set
            {
                if (this._infos == value) return;
                this._infos = value;
                RaisePropertyChanged(() => Infos);
            }
        }

        #region Commands

        private ParameterCommand<ClearHoldType> _clearHoldCommand;
        /// <summary>
        /// ホールド状態解除コマンド
        /// </summary>
        public ParameterCommand<ClearHoldType> ClearHoldCommand
        {
            get
            {
                if (_clearHoldCommand == null)
                {
                    // Created on first read and reused, so every binding gets the same command
                    // instance.
                    _clearHoldCommand = new ParameterCommand<ClearHoldType>(ClearHold);
                }

                return _clearHoldCommand;
            }
        }
        #endregion

        public bool IsOnline
        {
            get
            {
                // With no speaker bound, the view reports offline.
                if (_speaker == null)
                {
                    return false;
                }

                return _speaker.IsOnline;
            }
        }

        #region Behaviors

        /// <summary>
        /// ホールドを解除
        /// </summary>
        /// <param name="type">ホールドの種別</param>
        private void ClearHold(ClearHoldType type)
        {
            if (Speaker == null)
            {
                return;
            }

            // Temperature and Current clear a flag on each status pair, and Limiter clears three
            // flags on each single status; any other value falls through the switch and changes
            // nothing.
            switch (type)
            {
                case ClearHoldType.Temperature:
                    foreach (var item in this.Speaker.StatusPairEntities)
                    {
                        item.IsTemperatureErrorHold = false;
                    }
                    break;

                case ClearHoldType.Current:
                    foreach (var item in this.Speaker.StatusPairEntities)
                    {
                        item.IsCurrentErrorHold = false;
                    }
                    break;

                case ClearHoldType.Limiter:
                    foreach (var item in this.Speaker.StatusSingleEntities)
                    {
                        {
                            item.IsLFCompLimiterHold = false;
                        }

                        {
                            item.IsHFCompLimiterHold = false;
                        }

                        {
                            item.IsLimiterHold = false;
                        }
                    }
                    break;
            }
        }
        #endregion

        #region Override
        protected override sealed void OnLoaded()
        {
            base.OnLoaded();

            RequestData();
        }

        protected override sealed void OnUnloaded()
        {
            base.OnUnloaded();

            // Clearing both lets UpdateBinding start from an empty state; Infos becomes null
            // again, so it is rebuilt for the next speaker.
            if (Infos != null)
            {
                Infos = null;
            }

            if (Speaker != null)
            {
                Speaker = null;
            }
        }
        #endregion

        #region Events

        protected override sealed void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Every event subscribed here is unsubscribed in UnsubscribeEvents with the same
            // handler.
            GetEvent<StatusViewResponseEvent>().Subscribe(OnStatusViewResponse);
            GetEvent<SpeakerSelectedEvent>().Subscribe(OnSpeakerSelected);
            GetEvent<Infrastructure.Events.Model.ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
            GetEvent<RefreshViewEvent>().Subscribe(OnRefreshView);
        }

        protected override sealed void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            GetEvent<StatusViewResponseEvent>().Unsubscribe(OnStatusViewResponse);
            GetEvent<SpeakerSelectedEvent>().Unsubscribe(OnSpeakerSelected);
            GetEvent<Infrastructure.Events.Model.ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
            GetEvent<RefreshViewEvent>().Unsubscribe(OnRefreshView);
        }

        /// <summary>
        /// ConnectionChanged を処理
        /// </summary>
        /// <param name="isOnline">オンライン判定</param>
        private void OnConnectionChanged(bool isOnline)
        {
            // The argument is not used: IsOnline is taken from the bound speaker, so the view only
            // needs to read it again.
            RaisePropertyChanged(() => IsOnline);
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
        /// SpeakerSelected を処理
        /// </summary>
        /// <param name="data">スピーカー情報</param>
        private void OnSpeakerSelected(SpeakerEntity data)
        {
            UpdateBinding(data);
        }

        /// <summary>
        /// StatusViewResponse を処理
        /// </summary>
        /// <param name="data">スピーカー情報</param>
        private void OnStatusViewResponse(SpeakerEntity data)
        {
            UpdateBinding(data);
        }
        #endregion

        #region Bindings

        /// <summary>
        /// バインディングを更新
        /// </summary>
        /// <param name="data">　スピーカー情報</param>
        private void UpdateBinding(SpeakerEntity data)
        {
            // Both status lists must be non-null; a speaker with an empty one is ignored and the
            // previous display stays.
            if (data == null || data.StatusPairEntities.Count == 0 || data.StatusSingleEntities.Count == 0)
            {
                return;
            }

            // Reuses the unload path to clear Speaker and Infos, which also runs base.OnUnloaded;
            // since Infos is then null, the check below always rebuilds it.
            OnUnloaded();

            Speaker = data;

            if (Infos == null)
            {
                // Status pair i takes single statuses 2i and 2i+1. With 3 pairs and 6 singles,
                // pair 0 gets singles 0 and 1 and pair 2 gets 4 and 5. With only 5 singles, pair 2
                // gets a one-element array, and any pair past the end gets an empty one.
                var infos = data.StatusPairEntities
                    .Select((item, index) =>
                    {
                        var singles = data.StatusSingleEntities
                            .Skip(index * 2)
                            .Take(2)
                            .ToArray();
                        return new SpeakerUnitInfo(item, singles);
                    });
                // ToArray runs the deferred query once, so Infos holds fixed SpeakerUnitInfo
                // objects rather than rebuilding them on each enumeration.
                Infos = new ReadOnlyCollection<SpeakerUnitInfo>(infos.ToArray());
            }
        }
        #endregion

        #region RequestData

        /// <summary>
        /// RequestDataEvent を発行
        /// </summary>
        private void RequestData()
        {
            // Asks for general data; any speaker that comes back through StatusViewResponseEvent
            // passes through UpdateBinding just like a selection does.
            var payload = new RequestPayload(RequestViewType.PresetView, RequestDataType.General);
            GetEvent<Infrastructure.Events.Data.RequestEvent>().Publish(payload);
        }
        #endregion
    }
}
