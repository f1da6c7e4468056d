/*
 * Holds the stack shown on the beam steering screen and relays its steering data. On load it
 * requests BeamSteeringView data; that answer, or any later StackSelectedEvent, goes through
 * UpdateBinding, which stores the stack and publishes BeamSteeringLoadedEvent. RequestEvent calls
 * for SystemLayout or BeamSteeringSimulationView are then answered with a
 * BeamSteeringSimulationPayload built from the stored stack. IsSimulating is re-raised on every
 * transaction change.
 */
using System.Linq;
using Livet.Commands;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Data.Control;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControlLib.Entities;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;

namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    /// <summary>
    /// ビームステアリング画面のプレゼンテーションロジックです。
    /// 選択中のスタックをツリーから受け取り、コンテント領域にシミュレーション画面を開かせ、
    /// その画面からのスタックのステアリング設定の要求に応答します。
    /// </summary>
    internal sealed class BeamSteeringViewModel : ViewModelBase
    {
        private StackEntity _stack;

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
        /// ビームステアリングのシミュレーション中かどうかを取得します。設定は計算中は変更できません。
        /// </summary>
        public bool IsSimulating
        {
            // Read live from the shared TransactionManager list on each get, so the view sees a
            // new value only when OnTransactionChanged raises PropertyChanged.
            get { return TransactionManager.Instance.TransactionList.Contains(TransactionTypeENUM.BeamSteeringSimurating); }
        }

        private ViewModelCommand _adjustBeamCommand;

        /// <summary>
        /// ビームを観客エリアに合わせるコマンドを取得します。
        /// </summary>
        public ViewModelCommand AdjustBeamCommand
        {
            // Created on first access and reused afterwards.
            get { return _adjustBeamCommand ?? (_adjustBeamCommand = new ViewModelCommand(AdjustBeam)); }
        }

        private void AdjustBeam()
        {
            // With no stack bound, as before the first response or after unload, the command does
            // nothing.
            if (Stack == null)
            {
                return;
            }
            // Only the stack ID is passed; the adjustment itself runs in ModelFacade.
            ModelFacade.AdjustBeamToAudience(Stack.ID);
        }

        protected sealed override void OnLoaded()
        {
            base.OnLoaded();
            // The selected stack arrives through BeamSteeringViewResponseEvent.
            var payload = new RequestPayload(RequestViewType.BeamSteeringView, RequestDataType.View, null);
            // This class also subscribes to RequestEvent, but OnRequest answers no
            // BeamSteeringView case, so its own request passes through unhandled here.
            GetEvent<RequestEvent>().Publish(payload);
        }

        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();
            // With the stack cleared, OnRequest and AdjustBeam ignore calls until a new stack is
            // bound.
            Stack = null;
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<BeamSteeringViewResponseEvent>().Subscribe(OnBeamSteeringViewResponse);
            GetEvent<StackSelectedEvent>().Subscribe(OnStackSelected);
            GetEvent<RequestEvent>().Subscribe(OnRequest);
            GetEvent<TransactionChangedEvent>().Subscribe(OnTransactionChanged);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<BeamSteeringViewResponseEvent>().Unsubscribe(OnBeamSteeringViewResponse);
            GetEvent<StackSelectedEvent>().Unsubscribe(OnStackSelected);
            GetEvent<RequestEvent>().Unsubscribe(OnRequest);
            GetEvent<TransactionChangedEvent>().Unsubscribe(OnTransactionChanged);
        }

        private void OnTransactionChanged(TransactionChangedPayload payload)
        {
            // Any transaction change re-raises IsSimulating; the payload is not examined.
            RaisePropertyChanged(() => IsSimulating);
        }

        private void OnBeamSteeringViewResponse(StackEntity stack)
        {
            UpdateBinding(stack);
        }

        private void OnStackSelected(StackEntity stack)
        {
            UpdateBinding(stack);
        }

        private void UpdateBinding(StackEntity stack)
        {
            // A null stack is ignored, so the previous stack stays bound and no load event is
            // sent.
            if (stack == null)
            {
                return;
            }
            // The setter notifies only for a different reference, but the load event below is
            // published every time, even for the same stack.
            Stack = stack;
            // The content area opens the simulation and SPL graph views, which then ask for the
            // stack's steering data (OnRequest).
            GetEvent<BeamSteeringLoadedEvent>().Publish(stack.Steering);
        }

        /// <summary>
        /// Answers the steering views' requests (simulation: SystemLayout, SPL graph:
        /// BeamSteeringSimulationView) with the stack's steering data.
        /// </summary>
        private void OnRequest(RequestPayload payload)
        {
            // Requests are dropped unless a bound stack has both a steering environment and
            // steering data.
            if (payload == null || Stack == null || Stack.SteeringEnvironment == null || Stack.Steering == null)
            {
                return;
            }
            switch (payload.ViewType)
            {
                case RequestViewType.SystemLayout:
                case RequestViewType.BeamSteeringSimulationView:
                    // The speaker count is taken from the stack's SpeakerEntities at the moment of
                    // the request.
                    var response = new BeamSteeringSimulationPayload(Stack.ID, Stack.SpeakerEntities.Count, Stack.SteeringEnvironment, Stack.Steering);
                    GetEvent<BeamSteeringSimulationViewResponseEvent>().Publish(response);
                    break;
            }
        }
    }
}
