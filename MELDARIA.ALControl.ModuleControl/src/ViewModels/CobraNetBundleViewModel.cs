/*
 * Backs the normal-mode CobraNet bundle screen. On load it publishes a RequestEvent for
 * CobraNetBundleSetupView and takes the stack collection from CobraNetBundleViewResponseEvent;
 * unload drops it. IsAdvancedMode reads and writes the project's DefaultStackLink directly, so it
 * shares its flag with CobraNetSelectorViewModel. Both edit commands open the same
 * EditBundleDialogViewModel, differing only in the receive flag.
 */
using System.Collections.ObjectModel;
using Livet.Commands;
using Livet.Messaging;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Control;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    /// <summary>
    /// CobraNet ルーティング（通常モード）画面のプレゼンテーションロジックです。
    /// スタックごとの受信バンドル番号を表示し、バンドルの編集ダイアログを開きます。
    /// </summary>
    internal sealed class CobraNetBundleViewModel : ViewModelBase
    {
        private ReadOnlyObservableCollection<StackEntity> _stacks;
        private ViewModelCommand _editRxBundleCommand;
        private ViewModelCommand _editTxBundleCommand;

        /// <summary>
        /// スタックのコレクションを取得します。
        /// </summary>
        public ReadOnlyObservableCollection<StackEntity> Stacks
        {
            get { return _stacks; }
            private set
            {
                if (_stacks == value)
                {
                    return;
                }
                _stacks = value;
                RaisePropertyChanged(() => Stacks);
            }
        }

        /// <summary>
        /// アドバンスドモードかどうかを取得 / 設定します（切り替えると画面がセレクターに替わります）。
        /// </summary>
        public bool IsAdvancedMode
        {
            // There is no backing field or change notification here; the view sees a new value
            // only when OnCobraNetBundleViewResponse raises PropertyChanged.
            get { return ModelFacade.ProjectEntity.DefaultStackLink.IsAdvancedMode; }
            set { ModelFacade.ProjectEntity.DefaultStackLink.IsAdvancedMode = value; }
        }

        /// <summary>
        /// 受信バンドル編集コマンドを取得します。
        /// </summary>
        public ViewModelCommand EditRxBundleCommand
        {
            get
            {
                if (_editRxBundleCommand == null)
                {
                    // Built lazily on first get; true marks the receive side, while the transmit
                    // command below passes false.
                    _editRxBundleCommand = new ViewModelCommand(() => ShowEditBundleDialog(true));
                }
                return _editRxBundleCommand;
            }
        }

        /// <summary>
        /// 送信バンドル編集コマンドを取得します。
        /// </summary>
        public ViewModelCommand EditTxBundleCommand
        {
            get
            {
                if (_editTxBundleCommand == null)
                {
                    _editTxBundleCommand = new ViewModelCommand(() => ShowEditBundleDialog(false));
                }
                return _editTxBundleCommand;
            }
        }

        protected sealed override void OnLoaded()
        {
            base.OnLoaded();
            // The stacks arrive through CobraNetBundleViewResponseEvent.
            var payload = new RequestPayload(RequestViewType.CobraNetBundleSetupView, RequestDataType.View, null);
            GetEvent<RequestEvent>().Publish(payload);
        }

        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();
            // Dropping the collection releases the view's binding to the stacks until the next
            // load brings a response.
            Stacks = null;
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<CobraNetBundleViewResponseEvent>().Subscribe(OnCobraNetBundleViewResponse);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<CobraNetBundleViewResponseEvent>().Unsubscribe(OnCobraNetBundleViewResponse);
        }

        private void OnCobraNetBundleViewResponse(ReadOnlyObservableCollection<StackEntity> stacks)
        {
            Stacks = stacks;
            // Re-raised here because IsAdvancedMode has no notifying setter and the shared flag
            // may have changed while this screen was not loaded.
            RaisePropertyChanged(() => IsAdvancedMode);
        }

        private void ShowEditBundleDialog(bool isReceive)
        {
            var dialog = new EditBundleDialogViewModel(isReceive);
            // Livet's Messenger raises a TransitionMessage keyed TransitionEditBundleDialog; the
            // view needs a messenger action with that key for the dialog to open.
            Messenger.Raise(new TransitionMessage(dialog, "TransitionEditBundleDialog"));
        }
    }
}
