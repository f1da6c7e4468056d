/*
 * Drives the main window: the constructor builds every menu command, and the handlers either call
 * ModelFacade directly or open a dialog through Transition, which returns only when the dialog
 * closes. Loading, saving and sometimes connecting only start work in the facade; their
 * completions arrive through TransactionComplete and are handled inside WpfUtility.BeginInvoke.
 * Two fields carry state across that gap: _afterSave holds what must run after a successful
 * export, and _isConnecting marks a connect that waits for its Online completion. Every event
 * hooked in SubscribeEvents is unhooked in UnsubscribeEvents.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;
using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Common;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.ModuleControl.ViewModels;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.ALControl.ViewModels
{
	/// <summary>
	/// シェル（メイン ウィンドウ）のビューモデルです。
	/// メニューの各項目はモデルの既存の処理を呼び出し、ダイアログは<see cref="AppConstant"/>のメッセージキーで開きます。
	/// </summary>
	internal sealed class ShellViewModel : ViewModelBase
	{
		private bool _isMuteAllVisible;
		/// <summary>
		/// Non-null only while an import or export transaction is current; OnTransactionChanged
		/// sets and clears it.
		/// </summary>
		private ViewModelBase _progress;
		/// <summary>保存の確認で[はい]を選んだとき、保存が済んでから行う操作です。</summary>
		private Action _afterSave;
		/// <summary>接続のOnlineトランザクションの完了を待っている間、trueです。</summary>
		private bool _isConnecting;

		/// <summary><see cref="ShellViewModel"/>クラスの新しいインスタンスを初期化します。</summary>
		public ShellViewModel()
		{
			MuteAll = new MuteAllControlViewModel();

			NewCommand = new ViewModelCommand(OnNew);
			OpenCommand = new ViewModelCommand(OnOpen);
			SaveCommand = new ViewModelCommand(OnSave);
			SaveAsCommand = new ViewModelCommand(OnSaveAs);
			ExitCommand = new ViewModelCommand(() => Messenger.Raise(new WindowActionMessage(AppConstant.MESSAGE_KEY_WINDOW_ACTION, WindowAction.Close)));
			// CanAddStack is asked again whenever the command re-queries, and OnAddStack repeats
			// it before opening the wizard.
			AddStackCommand = new ViewModelCommand(OnAddStack, CanAddStack);
			// AddStack chosen here comes back to this class through its own filtered subscription
			// and ends in OnAddStack.
			TreeMenuCommand = new ListenerCommand<SystemTreeMenu>(menu => GetEvent<SystemTreeMenuNotifiedEvent>().Publish(menu));
			EditPresetNameCommand = new ViewModelCommand(() => Transition(new EditPresetNameDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_EDIT_PRESET_NAME_DIALOG));
			// Loading and boot selection act at once; only storing asks for confirmation first.
			LoadPresetCommand = new ListenerCommand<int>(no => ModelFacade.LoadPreset(no));
			StorePresetCommand = new ListenerCommand<int>(OnStorePreset);
			BootPresetCommand = new ListenerCommand<int>(no => ModelFacade.SetupBootPresetNumber(no));
			// Connect and bulk receive start from offline, disconnect and bulk send need the units online.
			ConnectCommand = new ViewModelCommand(OnConnect, () => ModelFacade.IsOffline && !_isConnecting);
			DisconnectCommand = new ViewModelCommand(OnDisconnect, () => ModelFacade.IsOnline);
			// Bulk send opens the communication dialog straight away, while bulk receive first
			// goes through its selection dialog.
			BulkTxCommand = new ViewModelCommand(() => OpenCommunication(CommunicationEntityBase.DirectionKind.PcToUnit), () => ModelFacade.IsOnline);
			BulkRxCommand = new ViewModelCommand(OnBulkRx, () => ModelFacade.IsOffline);
			ComSettingCommand = new ViewModelCommand(() => OpenConnectionSetting(false));
			ProtectSettingCommand = new ViewModelCommand(() => Transition(new BoxProtectionDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_BOX_PROTECTION_DIALOG));
			AuthAdminCommand = new ViewModelCommand(() => Transition(new UserChangeDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_USER_CHANGE_DIALOG));
			AuthOperatorCommand = new ViewModelCommand(OnAuthOperator);
			OperationLogSettingCommand = new ViewModelCommand(() => Transition(new OperationLogSettingDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_OPERATION_LOG_SETTING_DIALOG));
			OperationLogReferenceCommand = new ViewModelCommand(() => Transition(new OperationLogDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_OPERATION_LOG_DIALOG));
			ErrorLogSettingCommand = new ViewModelCommand(() => Transition(new ErrorLogSettingDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_ERROR_LOG_SETTING_DIALOG));
			ErrorLogReferenceCommand = new ViewModelCommand(() => Transition(new ErrorLogDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_ERROR_LOG_DIALOG));
			SteeringParameterCommand = new ViewModelCommand(() => Transition(new SteeringSettingDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_STEERING_SETTING_DIALOG));
			// Both bundle commands use one message key; the flag passed to the view model decides
			// receive or transmit.
			EditRxBundleCommand = new ViewModelCommand(() => Transition(new EditBundleDialogViewModel(true), AppConstant.MESSAGE_KEY_TRANSITION_EDIT_BUNDLE_DIALOG));
			EditTxBundleCommand = new ViewModelCommand(() => Transition(new EditBundleDialogViewModel(false), AppConstant.MESSAGE_KEY_TRANSITION_EDIT_BUNDLE_DIALOG));
			CobraNetParameterCommand = new ViewModelCommand(() => Transition(new CobraNetParameterDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_COBRANET_PARAMETER_DIALOG));
			// The version dialog is opened by key alone, with no view model passed.
			VersionCommand = new ViewModelCommand(() => Messenger.Raise(new TransitionMessage(AppConstant.MESSAGE_KEY_TRANSITION_VERSION_DIALOG)));

			// 1..32 はプリセット番号、0 は起動メモリーの「最後のメモリー」（ライブラリーでは 1..32 以外）です。
			LoadPresets = CreatePresetMenuItems(LoadPresetCommand, false);
			// Only the boot list gets the extra 0 entry.
			StorePresets = CreatePresetMenuItems(StorePresetCommand, false);
			BootPresets = CreatePresetMenuItems(BootPresetCommand, true);
		}

		#region メニュー コマンド
		public ViewModelCommand NewCommand { get; private set; }
		public ViewModelCommand OpenCommand { get; private set; }
		public ViewModelCommand SaveCommand { get; private set; }
		public ViewModelCommand SaveAsCommand { get; private set; }
		public ViewModelCommand ExitCommand { get; private set; }
		public ViewModelCommand AddStackCommand { get; private set; }
		/// <summary>スタック・スピーカーの操作はシステム ツリーの処理（<see cref="SystemTreeMenuNotifiedEvent"/>）に任せます。</summary>
		public ListenerCommand<SystemTreeMenu> TreeMenuCommand { get; private set; }
		public ViewModelCommand EditPresetNameCommand { get; private set; }
		public ListenerCommand<int> LoadPresetCommand { get; private set; }
		public ListenerCommand<int> StorePresetCommand { get; private set; }
		public ListenerCommand<int> BootPresetCommand { get; private set; }
		public ViewModelCommand ConnectCommand { get; private set; }
		public ViewModelCommand DisconnectCommand { get; private set; }
		public ViewModelCommand BulkTxCommand { get; private set; }
		public ViewModelCommand BulkRxCommand { get; private set; }
		public ViewModelCommand ComSettingCommand { get; private set; }
		public ViewModelCommand ProtectSettingCommand { get; private set; }
		public ViewModelCommand AuthAdminCommand { get; private set; }
		public ViewModelCommand AuthOperatorCommand { get; private set; }
		public ViewModelCommand OperationLogSettingCommand { get; private set; }
		public ViewModelCommand OperationLogReferenceCommand { get; private set; }
		public ViewModelCommand ErrorLogSettingCommand { get; private set; }
		public ViewModelCommand ErrorLogReferenceCommand { get; private set; }
		public ViewModelCommand SteeringParameterCommand { get; private set; }
		public ViewModelCommand EditRxBundleCommand { get; private set; }
		public ViewModelCommand EditTxBundleCommand { get; private set; }
		public ViewModelCommand CobraNetParameterCommand { get; private set; }
		public ViewModelCommand VersionCommand { get; private set; }
		#endregion

		/// <summary>メモリー呼び出しのメニュー項目（メモリー 1..32）です。</summary>
		public ReadOnlyCollection<PresetMenuItem> LoadPresets { get; private set; }

		/// <summary>メモリー保存のメニュー項目（メモリー 1..32）です。</summary>
		public ReadOnlyCollection<PresetMenuItem> StorePresets { get; private set; }

		/// <summary>起動メモリーのメニュー項目（メモリー 1..32 と最後のメモリー）です。</summary>
		public ReadOnlyCollection<PresetMenuItem> BootPresets { get; private set; }

		/// <summary>全ミュートのビューモデルです。</summary>
		public MuteAllControlViewModel MuteAll { get; private set; }

		/// <summary>全ミュートを表示するかどうか（[表示]メニュー）を取得・設定します。</summary>
		public bool IsMuteAllVisible
		{
			get { return _isMuteAllVisible; }
			set
			{
				if (_isMuteAllVisible == value) return;
				_isMuteAllVisible = value;
				RaisePropertyChanged(() => IsMuteAllVisible);
			}
		}

		/// <summary>プロジェクトの読み込み・保存中の進捗表示のビューモデルです。</summary>
		public ViewModelBase Progress
		{
			get { return _progress; }
			private set
			{
				if (_progress == value) return;
				_progress = value;
				RaisePropertyChanged(() => Progress);
			}
		}

		/// <summary>開いているプロジェクトです（タイトルのファイル名）。</summary>
		public ProjectEntity ProjectEntity
		{
			// Read straight from the facade; no change notification is raised here.
			get { return ModelFacade.ProjectEntity; }
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();
			GetEvent<ProjectOpenEvent>().Subscribe(OnProjectOpen);
			GetEvent<TransactionChangedEvent>().Subscribe(OnTransactionChanged);
			GetEvent<StartupNotifiedEvent>().Subscribe(OnStartupNotified);
			GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
			// The tree publishes AddStack for its own menu and leaves opening the wizard to the shell.
			GetEvent<SystemTreeMenuNotifiedEvent>().Subscribe(OnSystemTreeMenuNotified, ThreadOption.PublisherThread, false, menu => menu == SystemTreeMenu.AddStack);
			// TransactionComplete is a plain .NET event, so it is removed again in
			// UnsubscribeEvents; otherwise the facade would keep this instance alive.
			ModelFacade.TransactionComplete += OnTransactionComplete;
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			GetEvent<ProjectOpenEvent>().Unsubscribe(OnProjectOpen);
			GetEvent<TransactionChangedEvent>().Unsubscribe(OnTransactionChanged);
			GetEvent<StartupNotifiedEvent>().Unsubscribe(OnStartupNotified);
			GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
			GetEvent<SystemTreeMenuNotifiedEvent>().Unsubscribe(OnSystemTreeMenuNotified);
			ModelFacade.TransactionComplete -= OnTransactionComplete;
		}

		#region ファイル
		private void OnNew()
		{
			// Runs inside ReplaceProject, so nothing happens while online or after Cancel; views
			// are told to unload before the project is created and to refresh afterwards.
			ReplaceProject(() =>
			{
				GetEvent<ProjectUnloadEvent>().Publish(null);
				ModelFacade.CreateProject();
				GetEvent<RefreshViewEvent>().Publish(null);
			});
		}

		private void OnOpen()
		{
			ReplaceProject(() =>
			{
				var message = Messenger.GetResponse(new OpeningFileSelectionMessage(AppConstant.MESSAGE_KEY_FILE_OPEN_DIALOG) { Title = UIResources.MenuOpen });
				// A cancelled file dialog gives a null response and leaves the current project
				// open.
				if (message.Response != null)
				{
					OpenProject(message.Response);
				}
			});
		}

		/// <summary>ウィンドウに落とされたファイルを開きます。</summary>
		private void OnProjectOpen(string filePath)
		{
			// The drop's own event returns first; the save question follows it.
			WpfUtility.BeginInvoke(() => ReplaceProject(() => OpenProject(filePath)));
		}

		private void OpenProject(string filePath)
		{
			GetEvent<ProjectUnloadEvent>().Publish(null);
			// Only starts the load; the refresh and any error message follow from the
			// ProjectImporting completion.
			ModelFacade.BeginOpenProject(filePath);
		}

		/// <summary>
		/// プロジェクトを置き換えます。オンライン中はライブラリーが新規作成も読み込みも断るので、何もしません
		/// （ビューにアンロードを通知する前に確かめます）。
		/// </summary>
		private void ReplaceProject(Action replace)
		{
			// Checked before ConfirmSave, so no save question appears while online.
			if (ModelFacade.IsOnline)
			{
				return;
			}
			ConfirmSave(replace);
		}

		/// <summary>
		/// 編集されたプロジェクトを保存するか確かめてから<paramref name="next"/>を行います。
		/// [はい]は保存が済んでから、[いいえ]はすぐに行い、[キャンセル]は行いません。
		/// </summary>
		private void ConfirmSave(Action next)
		{
			// An unedited project skips the question and runs next at once.
			if (ModelFacade.ProjectEntity.IsEditedForProject)
			{
				var message = Messenger.GetResponse(new ConfirmationMessage(MessageResources.InfoConfirmSaveFile, UIResources.AppTitle, MessageBoxImage.Question, MessageBoxButton.YesNoCancel, InfraConstant.MESSAGE_KEY_CONFIRM_DIALOG));
				// Null is Cancel and true is Yes; No falls through to next() without saving.
				if (message.Response == null)
				{
					return;
				}
				if (message.Response == true)
				{
					_afterSave = next;
					// If the save cannot start, for example when Save As is cancelled, the action
					// is dropped so a later export cannot run it.
					if (!Save())
					{
						_afterSave = null;
					}
					return;
				}
			}
			next();
		}

		/// <summary>シェルを閉じてよいかを返します。保存してから閉じるときは、保存が済んでから閉じ直します。</summary>
		internal bool CanClose()
		{
			// Not edited or No: ConfirmSave runs the lambda at once and true is returned. Cancel:
			// false. Yes: the lambda is stored in _afterSave and false is returned; a close is
			// raised again when the export completes, and then IsEditedForProject is false, so it
			// passes.
			var canClose = false;
			ConfirmSave(() => canClose = true);
			if (_afterSave != null)
			{
				// The stored lambda would only set a local that is gone after return, so it is
				// replaced with a new close request.
				_afterSave = () => Messenger.Raise(new WindowActionMessage(AppConstant.MESSAGE_KEY_WINDOW_ACTION, WindowAction.Close));
			}
			return canClose;
		}

		private void OnSave()
		{
			Save();
		}

		/// <summary>保存を始め、始められたかどうかを返します。</summary>
		private bool Save()
		{
			// A project never saved has no file yet, so it is saved under a name.
			if (string.IsNullOrEmpty(ModelFacade.ProjectEntity.ProjectFileName))
			{
				return SaveAs();
			}
			// Returns whether the export could start, not whether it succeeded.
			return ModelFacade.BeginSaveProject();
		}

		private void OnSaveAs()
		{
			SaveAs();
		}

		private bool SaveAs()
		{
			var message = Messenger.GetResponse(new SavingFileSelectionMessage(AppConstant.MESSAGE_KEY_FILE_SAVE_DIALOG) { Title = UIResources.MenuSaveAs, FileName = ModelFacade.ProjectEntity.ProjectFileName });
			// Pre-filled with the current file name; a cancelled dialog returns false without
			// starting an export.
			return message.Response != null && ModelFacade.BeginSaveProjectAs(message.Response);
		}

		private void OnTransactionComplete(uint transactionId, uint transactionType, int result)
		{
			// Any result other than Success counts as failure.
			var succeeded = result == (int)ALControlLibIF.TransactionResultENUM.Success;
			// A project read from a file replaces what the views show.
			if (transactionType == (uint)ALControlLibIF.TransactionTypeENUM.ProjectImporting)
			{
				// Runs whether or not the import succeeded, so the views show whatever the model
				// holds afterwards.
				WpfUtility.BeginInvoke(() =>
				{
					GetEvent<RefreshViewEvent>().Publish(null);
					if (!succeeded)
					{
						Messenger.Raise(new InformationMessage(MessageResources.ErrorProjectImport, UIResources.AppTitle, MessageBoxImage.Error, InfraConstant.MESSAGE_KEY_INFORMATION_DIALOG));
					}
				});
			}
			// A saved project is no longer edited; what waited for the save runs now.
			else if (transactionType == (uint)ALControlLibIF.TransactionTypeENUM.ProjectExporting)
			{
				WpfUtility.BeginInvoke(() =>
				{
					// Taken and cleared first, so a failed export also drops the waiting action: a
					// pending close or replacement does not happen and the edited project stays
					// open.
					var next = _afterSave;
					_afterSave = null;
					if (!succeeded)
					{
						Messenger.Raise(new InformationMessage(MessageResources.ErrorProjectExport, UIResources.AppTitle, MessageBoxImage.Error, InfraConstant.MESSAGE_KEY_INFORMATION_DIALOG));
						return;
					}
					// Only a successful export clears the edited flag.
					ModelFacade.ProjectEntity.IsEditedForProject = false;
					if (next != null)
					{
						next();
					}
				});
			}
			// The units are online now: their check follows.
			if (transactionType == (uint)ALControlLibIF.TransactionTypeENUM.Online)
			{
				WpfUtility.BeginInvoke(() =>
				{
					// Online completions that no connect is waiting for are ignored, and clearing
					// the flag first lets only one of them open the check.
					if (!_isConnecting) return;
					_isConnecting = false;
					ConnectCommand.RaiseCanExecuteChanged();
					CheckConnection();
				});
			}
			// The speakers read offline only once the Offline transaction has cleared the units. It leaves
			// the TCP layer offline too, which goes online again for the next scan and connection.
			if (transactionType == (uint)ALControlLibIF.TransactionTypeENUM.Offline)
			{
				WpfUtility.BeginInvoke(() =>
				{
					ModelFacade.PrepareOnline();
					GetEvent<ConnectionChangedEvent>().Publish(false);
				});
			}
		}

		/// <summary>プロジェクトの読み込み・保存の間、進捗を表示します。</summary>
		private void OnTransactionChanged(TransactionChangedPayload payload)
		{
			if (payload.PreviousType == ALControlLibIF.TransactionTypeENUM.ProjectImporting
				|| payload.PreviousType == ALControlLibIF.TransactionTypeENUM.ProjectExporting)
			{
				// Cleared on leaving either file transaction before any new one is set, so a
				// direct switch from import to export replaces the display.
				Progress = null;
			}

			if (payload.CurrentType == ALControlLibIF.TransactionTypeENUM.ProjectImporting)
			{
				Progress = new ProgressControlViewModel { Message = MessageResources.InfoProgressProjectImporting };
			}
			else if (payload.CurrentType == ALControlLibIF.TransactionTypeENUM.ProjectExporting)
			{
				Progress = new ProgressControlViewModel { Message = MessageResources.InfoProgressProjectExporting };
			}
		}
		#endregion

		#region 編集
		private void OnSystemTreeMenuNotified(SystemTreeMenu menu)
		{
			// The subscription filter lets only AddStack through, so the argument is not needed.
			OnAddStack();
		}

		private void OnAddStack()
		{
			// The same guard as the tree's command: offline, not locked, fewer than four stacks.
			if (!CanAddStack())
			{
				return;
			}
			Transition(new WizardAddStackDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_ADD_STACK_DIALOG);
		}

		private bool CanAddStack()
		{
			// Read from the default stack link each time, so it reflects the current project.
			return ModelFacade.ProjectEntity.DefaultStackLink.CanAddStack;
		}
		#endregion

		#region メモリー
		/// <summary>確認してから、現在の設定をプリセットに保存します。</summary>
		private void OnStorePreset(int no)
		{
			var message = Messenger.GetResponse(new ConfirmationMessage(MessageResources.InfoConfirmStorePreset, UIResources.AppTitle, MessageBoxImage.Question, MessageBoxButton.YesNo, InfraConstant.MESSAGE_KEY_CONFIRM_DIALOG));
			// Only an explicit Yes stores; No or a closed dialog leaves the preset unchanged.
			if (message.Response == true)
			{
				ModelFacade.StorePreset(no);
			}
		}
		#endregion

		#region 通信
		/// <summary>接続してユニットを確認し、必要なら接続設定を行ってから同期確認します。</summary>
		private void OnConnect()
		{
			// False: the Online requests are queued, and the check follows their completion (OnTransactionComplete).
			if (ModelFacade.BeginOpenConnection())
			{
				CheckConnection();
				return;
			}
			// The flag disables Connect until the Online completion clears it and opens the check.
			_isConnecting = true;
			ConnectCommand.RaiseCanExecuteChanged();
		}

		private void CheckConnection()
		{
			var check = new CheckConnectionDialogViewModel();
			// Reset runs before the dialog opens, and Result is read after Transition returns,
			// when the dialog has closed.
			check.Reset();
			Transition(check, AppConstant.MESSAGE_KEY_TRANSITION_CHECK_CONNECTION_DIALOG);

			switch (check.Result)
			{
				case CheckConnectionDialogViewModel.ResultKind.DoConfigure:
					// With DoConfigure the communication dialog opens only if the wizard ended
					// with Finish; results not listed here open nothing.
					if (OpenConnectionSetting(true))
					{
						OpenCommunication(CommunicationEntityBase.DirectionKind.None);
					}
					break;
				case CheckConnectionDialogViewModel.ResultKind.SkipConfiguring:
				case CheckConnectionDialogViewModel.ResultKind.AllOk:
					OpenCommunication(CommunicationEntityBase.DirectionKind.None);
					break;
			}
		}

		/// <summary>切断します。オフラインは Offline トランザクションの完了で、オンラインは通信ダイアログが通知します。</summary>
		private void OnDisconnect()
		{
			ModelFacade.BeginCloseConnection();
			// Command states are re-queried at once, and again when the Offline completion
			// publishes ConnectionChangedEvent(false).
			OnConnectionChanged(false);
		}

		/// <summary>接続設定ウィザードを開き、[完了]で閉じたかどうかを返します。</summary>
		private bool OpenConnectionSetting(bool isSkipEnable)
		{
			var wizard = new WizardConnectionSettingDialogViewModel();
			wizard.Reset();
			// True only on the path after a connection check; the menu opens the wizard with
			// skipping disabled.
			wizard.IsSkipEnable = isSkipEnable;
			Transition(wizard, AppConstant.MESSAGE_KEY_TRANSITION_WIZARD_CONNECTION_SETTING_DIALOG);
			return wizard.Result == WizardConnectionSettingDialogViewModel.ResultKind.Finish;
		}

		private void OpenCommunication(CommunicationEntityBase.DirectionKind direction)
		{
			var communication = new CommunicationDialogViewModel();
			// None after connecting, PcToUnit for bulk send and UnitToPc after bulk receive.
			communication.Reset(direction);
			Transition(communication, AppConstant.MESSAGE_KEY_TRANSITION_COMMUNICATION_DIALOG);
		}

		/// <summary>一括受信: ユニットの一覧から系統を確定し、ユニットからデータを受信します。</summary>
		private void OnBulkRx()
		{
			var receiveBulk = new ReceiveBulkDialogViewModel();
			receiveBulk.Reset();
			Transition(receiveBulk, AppConstant.MESSAGE_KEY_TRANSITION_RECEIVE_BULK_DIALOG);
			// Communication starts only when the receive dialog ended with Start.
			if (receiveBulk.Result == ReceiveBulkDialogViewModel.ResultKind.Start)
			{
				OpenCommunication(CommunicationEntityBase.DirectionKind.UnitToPc);
			}
		}

		private void OnConnectionChanged(bool isOnline)
		{
			// The argument is not used: each command's can-execute reads the facade's state
			// itself.
			ConnectCommand.RaiseCanExecuteChanged();
			DisconnectCommand.RaiseCanExecuteChanged();
			BulkTxCommand.RaiseCanExecuteChanged();
			BulkRxCommand.RaiseCanExecuteChanged();
		}
		#endregion

		#region オプション
		private void OnAuthOperator()
		{
			// The model is logged out before the change of authority is published to the views.
			ModelFacade.LogoutAdministrator();
			GetEvent<UserAuthorityChangedEvent>().Publish(UserAuthorityChangedEvent.Authority.User);
		}
		#endregion

		/// <summary>ALControlModuleControl の起動画面で選ばれた操作を行います。</summary>
		private void OnStartupNotified(StartupEvent startup)
		{
			// Other startup values do nothing.
			switch (startup)
			{
				case StartupEvent.AddStack:
					OnAddStack();
					break;
				case StartupEvent.OpenProject:
					OnOpen();
					break;
				case StartupEvent.BulkReceive:
					OnBulkRx();
					break;
			}
		}

		private static ReadOnlyCollection<PresetMenuItem> CreatePresetMenuItems(ListenerCommand<int> command, bool withLast)
		{
			// Each number picks its header by resource key: 5 becomes "MenuMemory05" through the
			// two-digit format, and a missing key gives a null header.
			var items = Enumerable.Range(1, PresetEntity.MAX_PRESET)
				.Select(no => new PresetMenuItem(no, UIResources.ResourceManager.GetString(string.Format("MenuMemory{0:00}", no), UIResources.Culture), command))
				.ToList();
			if (withLast)
			{
				// Added after the numbered items, so the last-memory entry is the final one in the
				// menu.
				items.Add(new PresetMenuItem(0, UIResources.MenuMemoryLast, command));
			}
			return new ReadOnlyCollection<PresetMenuItem>(items);
		}

		/// <summary>ビューモデルをデータ コンテキストにしてダイアログを開きます（閉じるまで戻りません）。</summary>
		private void Transition(ViewModelBase viewModel, string messageKey)
		{
			Messenger.Raise(new TransitionMessage(viewModel, messageKey));
		}

		/// <summary>メモリー メニューの 1 項目です。</summary>
		internal sealed class PresetMenuItem
		{
			/// <summary>
			/// Every item in one list shares the same command; only Number tells them apart.
			/// </summary>
			internal PresetMenuItem(int number, string header, ListenerCommand<int> command)
			{
				Number = number;
				Header = header;
				Command = command;
			}

			/// <summary>項目を選んだときのコマンド（引数はプリセット番号）です。</summary>
			public ListenerCommand<int> Command { get; private set; }

			/// <summary>プリセット番号（起動メモリーの「最後のメモリー」は 0）です。</summary>
			public int Number { get; private set; }

			/// <summary>メニューの表示文字列です。</summary>
			public string Header { get; private set; }
		}
	}
}
