/*
 * Drives the dialog that collects connected units in bulk and decides whether the system structure
 * can be built from them. OnLoaded opens the receive session, picks the PC network address and
 * starts fetching the unit list. Transaction events open and close a progress overlay, and every
 * change to the unit list reruns CheckSpeakerInformation. The state stored in _structState selects
 * the result message and enables either Start (Normal) or Skip (LackOfUnit). Start builds the
 * structure and closes the window with Result set to Start. OnUnloaded then ends the session,
 * passing whether Start was chosen. Reset must run before each showing because it creates the
 * add-unit view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using Livet;
using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Common;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControlLib.Entities;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.WpfLib.Common;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.ALControl.ViewModels
{
    /// <summary>接続スピーカー設定ダイアログのViewModelを提供します。</summary>
    internal sealed class ReceiveBulkDialogViewModel : ViewModelBase
    {
        /// <summary>進行状況画面のフィールド変数の実態を提供します。</summary>
        private ViewModelBase _progress;

        /// <summary>選択されたユニットのフィールド変数の実態を提供します。</summary>
        private ConnectionEntity _selectedBulk;

        /// <summary>
        /// Holds the last state returned by CheckSpeakerInformation. ResultMessage, CanStart,
        /// CanSkip and OnFindSpeakerComplete all read it.
        /// </summary>
        private SpeakerInformationState _structState;

        /// <summary>PCのIPアドレス選択肢のフィールド変数の実態を提供します。</summary>
        private int _selectedPcIpIndex = -1;

        /// <summary>ユニットの全消し実行命令のバックフィールドの実体を提供します。</summary>
        private ViewModelCommand _deleteUnitCommand;

        /// <summary>確定実行命令のバックフィールドの実体を提供します。</summary>
        private ViewModelCommand _startCommand;

        /// <summary>確定実行命令のバックフィールドの実体を提供します。</summary>
        private ViewModelCommand _skipCommand;

        /// <summary>進行状況表示画面を取得/設定します。</summary>
        public ViewModelBase Progress
        {
            get { return _progress; }
            private set
            {
                // Compares by reference, so assigning a different progress view model always
                // refreshes the overlay, and assigning the same one does nothing.
                if( ReferenceEquals( _progress, value ) ) { return; }
                _progress = value;
                RaisePropertyChanged( () => Progress );
            }
        }

        /// <summary>
        /// Reads the project's address list on every access, so indexes into it are only meaningful
        /// while that list stays the same.
        /// </summary>
        public ReadOnlyCollection<IPAddress> PcIpAdresses
        {
            get { return ModelFacade.ProjectEntity.PcIpList; }
        }

        /// <summary>選択されたPCのIPアドレスのインデックスを取得/設定します。</summary>
        public int SelectedPcIpIndex
        {
            get { return _selectedPcIpIndex; }
            set
            {
                if( _selectedPcIpIndex == value ) { return; }
                _selectedPcIpIndex = value;
                RaisePropertyChanged( () => SelectedPcIpIndex );
            }
        }

        /// <summary>一括受信ユニットのリストを取得します。</summary>
        public ReadOnlyObservableCollection<ConnectionEntity> ReceiveBulkList
        {
            get { return ModelFacade.ProjectEntity.ReceiveBulkList; }
        }

        /// <summary>一括受信ユニットのリストで選択されているユニットを取得/設定します。</summary>
        public ConnectionEntity SelectedBulk
        {
            get { return _selectedBulk; }
            set
            {
                if( ReferenceEquals( _selectedBulk, value ) ) { return; }
                _selectedBulk = value;
                RaisePropertyChanged( () => SelectedBulk );
                // CanDelete depends on the selection, so the delete command is told to re-query
                // whenever the selection changes.
                DeleteUnitCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>結果のメッセージを取得します。</summary>
        public string ResultMessage
        {
            get {
                string msg;
                // Each known state has its own message. Any other state falls to the generic
                // structure error text.
                switch( _structState )
                {
                    case SpeakerInformationState.Normal:
                        msg = MessageResources.InfoBulkRxNormal;
                        break;
                    case SpeakerInformationState.Abnormal:
                        msg = MessageResources.InfoConnectionSettingHaveIdProblem;
                        break;
                    case SpeakerInformationState.NoUnit:
                        msg = MessageResources.InfoUnitsNotFound;
                        break;
                    case SpeakerInformationState.MultiCircle:
                        msg = MessageResources.InfoMultiCircle;
                        break;
                    case SpeakerInformationState.LackOfUnit:
                        msg = MessageResources.InfoLackOfUnit;
                        break;
                    default:
                        msg = MessageResources.InfoStructError;
                        break;
                }
                return msg;
            }
        }

        /// <summary>ユニットの削除実行命令を取得します。</summary>
        public ViewModelCommand DeleteUnitCommand
        {
            get
            {
                // The command is created on first access and reused afterwards. Reset is typically
                // the first caller, through RaiseCanExecuteChanged.
                if( _deleteUnitCommand == null )
                {
                    _deleteUnitCommand = new ViewModelCommand( OnDelete, CanDelete );
                }
                return _deleteUnitCommand;
            }
        }

        /// <summary>確定実行命令を取得します。</summary>
        public ViewModelCommand StartCommand
        {
            get
            {
                if( _startCommand == null )
                {
                    _startCommand = new ViewModelCommand( OnStart, CanStart );
                }
                return _startCommand;
            }
        }

        /// <summary>無視して閉じる命令を取得します。</summary>
        public ViewModelCommand SkipCommand
        {
            get
            {
                if( _skipCommand == null )
                {
                    _skipCommand = new ViewModelCommand( OnSkip, CanSkip );
                }
                return _skipCommand;
            }
        }

        /// <summary>結果を取得します。</summary>
        internal ResultKind Result { get; private set; }

        /// <summary>IPアドレスを指定して確定予備を行うViewの為のViewModelを取得します。</summary>
        public AddUnitDialogViewModel AddUnitDialogViewModel { get; private set; }

        /// <summary>進行状況画面の表示</summary>
        /// <param name="message">進行状況のメッセージ</param>
        private void ShowProgressDialog( string message, Action cancelRequested = null )
        {
            // A fresh progress view model is built for each transaction, so a Stop handler never
            // carries over from an earlier scan.
            var vm = new ProgressControlViewModel
            {
                Message = message,
            };
            // Only when a cancel action is given does the overlay get a Stop caption, and pressing
            // it invokes that action.
            if( cancelRequested != null )
            {
                vm.CloseCaption = Infrastructure.Properties.UIResources.ButtonStop;
                vm.CloseRequested += cancelRequested;
            }
            // Setting Progress is what shows the overlay. CloseProgressDialog hides it by clearing
            // the property to null.
            Progress = vm;
        }

        /// <summary>進行状況画面を閉じる</summary>
        private void CloseProgressDialog()
        {
            Progress = null;
        }

        #region Public Method

        /// <summary>リセットします。</summary>
        public void Reset()
        {
            // A new add-unit view model is created on every Reset. OnUnloaded clears it to null,
            // so ShowAddUnit needs Reset to have run since the last unload.
            AddUnitDialogViewModel = new AddUnitDialogViewModel();
            // Starting at Cancel means that closing the window any way other than Start passes
            // false to EndReceiveBulk.
            Result = ResultKind.Cancel;
            SelectedBulk = null;
            // NoUnit leaves both Start and Skip disabled until a status check runs.
            _structState = SpeakerInformationState.NoUnit;

            StartCommand.RaiseCanExecuteChanged();
            SkipCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged( () => ResultMessage );
        }

        #endregion

        #region Override Method

        /// <summary>ビューの初期化時に呼び出されます。</summary>
        protected sealed override void OnLoaded()
        {
            // The base call comes first, before the receive session starts and the unit fetch
            // begins.
            base.OnLoaded();

            // ユニット情報受信開始
            ModelFacade.StartReceiveBulk();

            // NICが分かっていれば設定
            int idx = PcIpAdresses.IndexOf(RegistryManager.SelectedNIC);
            // With no addresses the index becomes -1, so AcquireBulkList returns without fetching.
            // If the saved NIC is absent, the first address is used. For example, with three
            // addresses and the saved one at position 2, the index becomes 2.
            if (PcIpAdresses.Count == 0)
            {
                SelectedPcIpIndex = -1;
            }
            else if (idx == -1)
            {
                SelectedPcIpIndex = 0;
            }
            else
            {
                SelectedPcIpIndex = idx;
            }

            // ユニット一覧取得
            AcquireBulkList();
        }

        /// <summary>ビューの終了時に呼び出されます。</summary>
        protected sealed override void OnUnloaded()
        {
            // The add-unit view model is dropped first, and EndReceiveBulk is then told whether
            // the structure was confirmed, true only when Result is Start.
            base.OnUnloaded();

            AddUnitDialogViewModel = null;

            // ユニット受信終了
            ModelFacade.EndReceiveBulk( Result == ResultKind.Start );
        }

        #region EventSubscribe

        /// <summary>派生クラスのイベントを登録する際にオーバーライドします。</summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Each subscription here has a matching removal in UnsubscribeEvents, which must
            // remove the same handlers from the same sources.
            GetEvent<TransactionChangedEvent>().Subscribe( OnTransactionChanged );
            ModelFacade.TransactionComplete += OnTransactionComplete;
            ModelFacade.ProjectEntity.BulkUnitChanged += OnBulkUnitChanged;
        }

        /// <summary>派生クラスのイベントを解除する際にオーバーライドします。</summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            GetEvent<TransactionChangedEvent>().Unsubscribe( OnTransactionChanged );
            ModelFacade.TransactionComplete -= OnTransactionComplete;
            ModelFacade.ProjectEntity.BulkUnitChanged -= OnBulkUnitChanged;
        }

        #endregion

        #endregion

        #region OtherMethod

        /// <summary>
        /// Starts an asynchronous fetch of the unit list on the chosen PC address. The result
        /// arrives through the transaction and BulkUnitChanged events rather than as a return
        /// value.
        /// </summary>
        public void AcquireBulkList()
        {
            // An index of -1 means no address is available or selected, so nothing is fetched.
            if( _selectedPcIpIndex == -1 ) { return; }
            // The chosen address is saved as SelectedNIC so that the next OnLoaded can select it
            // again.
            RegistryManager.SelectedNIC = PcIpAdresses[SelectedPcIpIndex];

            IPAddress pcIPAddress = PcIpAdresses[_selectedPcIpIndex];

            ModelFacade.BeginGettingReceiveBulkList( pcIPAddress );
        }

        #region CommandCallback

        /// <summary>ユニットの全消しを行います。</summary>
        private void OnDelete()
        {
            // Runs only through DeleteUnitCommand, whose CanDelete guard ensures SelectedBulk is
            // not null here.
            ModelFacade.DeleteReceiveBulkUnit( SelectedBulk.ID );
        }

        /// <summary>ユニットの全消しが実行可能かどうかを返します。</summary>
        private bool CanDelete()
        {
            return SelectedBulk != null;
        }

        /// <summary>確定を実行します。</summary>
        private void OnStart()
        {
            // The structure is built before Result is set and the close message is raised. Closing
            // then unloads the view, and OnUnloaded reports Result Start to EndReceiveBulk.
            ModelFacade.MakeSystemStructure();

            Result = ResultKind.Start;

            // The view is expected to close its window when it receives a WindowAction.Close
            // message under this key.
            var msg = new WindowActionMessage( "WindowsActionMessage", WindowAction.Close );
            Messenger.Raise( msg );
        }

        /// <summary>確定が実行可能かどうかを返します。</summary>
        private bool CanStart()
        {
            return _structState == SpeakerInformationState.Normal;
        }

		/// <summary>メッセージを出して確認を行い無視して閉じるを実行する。</summary>
        private void OnSkip()
        {
        	// 本当に無視して閉じるのかを表示する。
			
			ConfirmationMessage message = new ConfirmationMessage(
				Infrastructure.Properties.MessageResources.InfoConfirmBulkSkip,
				Infrastructure.Properties.UIResources.AppTitle,
				System.Windows.MessageBoxImage.Warning,
				System.Windows.MessageBoxButton.OKCancel,
				"ConfirmationDialog"
				);
			// GetResponse returns only after the confirmation dialog has been answered, so the
			// code below sees the user's choice.
			ConfirmationMessage cm = Messenger.GetResponse( message );
			// Cancel gives a null response (ConfirmationDialogInteractionMessageAction), which
			// stops it; OK proceeds.
			if( cm == null || !cm.Response.HasValue ) { return; }
            // A confirmed skip reuses OnStart, so it also builds the structure and closes with
            // Result Start.
            OnStart();
		}

		/// <summary>無視して閉じるが実行可能かどうかを返します。</summary>
		private bool CanSkip()
		{
			// Skip is offered only for the LackOfUnit state, while Start needs Normal; the two never
			// overlap.
			return _structState == SpeakerInformationState.LackOfUnit;
		}

        /// <summary>IPアドレス指定ユニット確定予備画面を表示し、閉じたら<see cref="OnAddUnitClosed"/>を実行します。</summary>
        public void ShowAddUnit()
        {
            // Reset clears the add-unit view model's earlier input before the dialog opens again.
            AddUnitDialogViewModel.Reset();
            Messenger.Raise( new TransitionMessage( AddUnitDialogViewModel, AppConstant.MESSAGE_KEY_TRANSITION_ADD_UNIT_DIALOG ) );
            // This runs as soon as Raise returns, and it reads the add-unit dialog's Result at
            // that point.
            OnAddUnitClosed();
        }

        /// <summary>IPアドレス指定ユニット確定予備画面が閉じた時の処理。</summary>
        public void OnAddUnitClosed()
        {
            // A unit is added only when the add-unit dialog ended with Ok. Clean runs afterwards
            // in either case.
            if( AddUnitDialogViewModel.Result == AddUnitDialogViewModel.ResultKind.Ok )
            {
                // ユニット追加実行
                AddUnit( AddUnitDialogViewModel.IpAddress );
            }
            AddUnitDialogViewModel.Clean();
        }

        #endregion

        /// <summary>IPアドレス指定ユニットを、IPアドレスを指定してリストに追加する</summary>
        /// <param name="ipAddress">IPアドレス</param>
        private void AddUnit( IPAddress ipAddress )
        {
            // The addition is asynchronous. It reports through a TcpFindSpeaker transaction, which
            // shows its own progress overlay and completion handling.
            ModelFacade.BeginAddReceiveBulkUnit( ipAddress );
        }

        /// <summary>ユニット情報受信をキャンセルする。</summary>
        private void CancelUdpScanning()
        {
            // Used as the Stop action of the UDP scan's progress overlay.
            ModelFacade.TerminateGettingReceiveBulkList();
        }

        /// <summary>トランザクションの状態が変わった際、進行状況表示画面を開閉する。</summary>
        /// <param name="payload">トランザクション状態変更イベントペイロード</param>
        private void OnTransactionChanged( Infrastructure.Events.Payloads.TransactionChangedPayload payload )
        {
            // The overlay for the transaction that just ended is closed first, and any overlay for
            // the new transaction is opened after it. Transaction types other than the two find
            // types neither open nor close it.
            switch( payload.PreviousType )
            {
                case TransactionTypeENUM.UdpFindSpeaker:
                case TransactionTypeENUM.TcpFindSpeaker:
                    CloseProgressDialog();
                    break;
            }

            switch( payload.CurrentType )
            {
                case TransactionTypeENUM.UdpFindSpeaker:
                    // Only the UDP scan can be stopped by the user. The TCP addition shows an
                    // overlay without a Stop button.
                    ShowProgressDialog(
                        MessageResources.InfoGettingData,
                        CancelUdpScanning );
                    break;
                case TransactionTypeENUM.TcpFindSpeaker:
                    ShowProgressDialog( MessageResources.InfoProgressAddUnit );
                    break;
            }
        }

        /// <summary>データ送信が完了した際の処理を行う。</summary>
        /// <param name="transactionID">トランザクションID</param>
        /// <param name="transactionType">トランザクション種別</param>
        /// <param name="result">実行結果</param>
        private void OnTransactionComplete( uint transactionID, uint transactionType, Int32 result )
        {
            // The transaction type arrives as a uint and is cast to TransactionTypeENUM. Other
            // types are ignored.
            Action actErr = null;
            switch( (TransactionTypeENUM)transactionType )
            {
                case TransactionTypeENUM.UdpFindSpeaker:
                    OnFindSpeakerComplete();
                    break;
                case TransactionTypeENUM.TcpFindSpeaker:
                    // エラー表示はアプリケーションメインスレッドから呼ばなければならない為、別スレッドから呼ぶ
                    if( result == 0 ) {
                        OnFindSpeakerComplete();
                        break;
                    }
                    if( actErr == null ) {
                        actErr = () => {
                            var informationMessage = new InformationMessage {
                                Text         = MessageResources.ErrorBulkFindSpeaker,
                                Image        = MessageBoxImage.Error,
                                MessageKey   = "InformationDialog",
                            };
                            Messenger.RaiseAsync( informationMessage );
                        };
                    }
                    WpfUtility.BeginInvoke( actErr );
                    break;
            }
        }

        /// <summary>一括受信ユニットが変更された際の処理を行う。</summary>
        private void OnBulkUnitChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // Any change to the unit list, whether an add, a remove or a reset, reruns the status
            // check.
            UpdateStatus();
        }

        /// <summary>状態情報を更新する</summary>
        private void UpdateStatus()
        {
            // The state is stored before the message and both commands are notified, so all of
            // them read the new value.
            _structState = ModelFacade.CheckSpeakerInformation();
            RaisePropertyChanged( () => ResultMessage );
            StartCommand.RaiseCanExecuteChanged();
            SkipCommand.RaiseCanExecuteChanged();
        }

        /// <summary>スピーカ取得が完了した際の処理を行う。</summary>
        private void OnFindSpeakerComplete()
        {
            // Uses the state from the last UpdateStatus rather than checking again. Only the
            // MultiCircle state opens the circle-selection transition.
            if( _structState == SpeakerInformationState.MultiCircle )
            {
                // 画面に通信系統選択のvmを送信する画面を表示
                TransitionMessage msg = new TransitionMessage(
                    "TransitionSelectCircleDialog"
                );
                Messenger.Raise( msg );
            }
        }

        #endregion

        #region Declaration

        /// <summary>
        /// Cancel is the first member and therefore the enum's default value. Reset sets it
        /// explicitly as well.
        /// </summary>
        internal enum ResultKind
        {
            /// <summary>キャンセルの場合を示す値です。</summary>
            Cancel,

            /// <summary>確定して開始する場合を示す値です。</summary>
            Start
        }

        #endregion
    }
}
