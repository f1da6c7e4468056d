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

		/// <summary><see cref="ShellViewModel"/>クラスの新しいインスタンスを初期化します。</summary>
		public ShellViewModel()
		{
			MuteAll = new MuteAllControlViewModel();

			NewCommand = new ViewModelCommand(OnNew);
			OpenCommand = new ViewModelCommand(OnOpen);
			SaveCommand = new ViewModelCommand(OnSave);
			SaveAsCommand = new ViewModelCommand(OnSaveAs);
			ExitCommand = new ViewModelCommand(() => Messenger.Raise(new WindowActionMessage(AppConstant.MESSAGE_KEY_WINDOW_ACTION, WindowAction.Close)));
			AddStackCommand = new ViewModelCommand(OnAddStack);
			TreeMenuCommand = new ListenerCommand<SystemTreeMenu>(menu => GetEvent<SystemTreeMenuNotifiedEvent>().Publish(menu));
			EditPresetNameCommand = new ViewModelCommand(() => Transition(new EditPresetNameDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_EDIT_PRESET_NAME_DIALOG));
			LoadPresetCommand = new ListenerCommand<int>(no => ModelFacade.LoadPreset(no));
			StorePresetCommand = new ListenerCommand<int>(no => ModelFacade.StorePreset(no));
			BootPresetCommand = new ListenerCommand<int>(no => ModelFacade.SeupBootPresetNumber(no));
			// Connect and bulk receive start from offline, disconnect and bulk send need the units online.
			ConnectCommand = new ViewModelCommand(OnConnect, () => ModelFacade.IsOffline);
			DisconnectCommand = new ViewModelCommand(OnDisconnect, () => ModelFacade.IsOnline);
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
			EditRxBundleCommand = new ViewModelCommand(() => Transition(new EditBundleDialogViewModel(true), AppConstant.MESSAGE_KEY_TRANSITION_EDIT_BUNDLE_DIALOG));
			EditTxBundleCommand = new ViewModelCommand(() => Transition(new EditBundleDialogViewModel(false), AppConstant.MESSAGE_KEY_TRANSITION_EDIT_BUNDLE_DIALOG));
			CobraNetParameterCommand = new ViewModelCommand(() => Transition(new CobraNetParameterDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_COBRANET_PARAMETER_DIALOG));
			VersionCommand = new ViewModelCommand(() => Messenger.Raise(new TransitionMessage(AppConstant.MESSAGE_KEY_TRANSITION_VERSION_DIALOG)));

			// 1..32 はプリセット番号、0 は起動メモリーの「最後のメモリー」（ライブラリーでは 1..32 以外）です。
			LoadPresets = CreatePresetMenuItems(LoadPresetCommand, false);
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

		/// <summary>開いているプロジェクトです（タイトルのファイル名）。</summary>
		public ProjectEntity ProjectEntity
		{
			get { return ModelFacade.ProjectEntity; }
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();
			GetEvent<ProjectOpenEvent>().Subscribe(OpenProject);
			GetEvent<StartupNotifiedEvent>().Subscribe(OnStartupNotified);
			GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
			// The tree publishes AddStack for its own menu and leaves opening the wizard to the shell.
			GetEvent<SystemTreeMenuNotifiedEvent>().Subscribe(OnSystemTreeMenuNotified, ThreadOption.PublisherThread, false, menu => menu == SystemTreeMenu.AddStack);
			ModelFacade.TransactionComplete += OnTransactionComplete;
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			GetEvent<ProjectOpenEvent>().Unsubscribe(OpenProject);
			GetEvent<StartupNotifiedEvent>().Unsubscribe(OnStartupNotified);
			GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
			GetEvent<SystemTreeMenuNotifiedEvent>().Unsubscribe(OnSystemTreeMenuNotified);
			ModelFacade.TransactionComplete -= OnTransactionComplete;
		}

		#region ファイル
		private void OnNew()
		{
			GetEvent<ProjectUnloadEvent>().Publish(null);
			ModelFacade.CreateProject();
			GetEvent<RefreshViewEvent>().Publish(null);
		}

		private void OnOpen()
		{
			var message = Messenger.GetResponse(new OpeningFileSelectionMessage(AppConstant.MESSAGE_KEY_FILE_OPEN_DIALOG) { Title = UIResources.MenuOpen });
			if (message.Response != null)
			{
				OpenProject(message.Response);
			}
		}

		private void OpenProject(string filePath)
		{
			GetEvent<ProjectUnloadEvent>().Publish(null);
			ModelFacade.BeginOpenProject(filePath);
		}

		private void OnSave()
		{
			// A project never saved has no file yet, so it is saved under a name.
			if (string.IsNullOrEmpty(ModelFacade.ProjectEntity.ProjectFileName))
			{
				OnSaveAs();
				return;
			}
			ModelFacade.BeginSaveProject();
		}

		private void OnSaveAs()
		{
			var message = Messenger.GetResponse(new SavingFileSelectionMessage(AppConstant.MESSAGE_KEY_FILE_SAVE_DIALOG) { Title = UIResources.MenuSaveAs, FileName = ModelFacade.ProjectEntity.ProjectFileName });
			if (message.Response != null)
			{
				ModelFacade.BeginSaveProjectAs(message.Response);
			}
		}

		private void OnTransactionComplete(uint transactionId, uint transactionType, int result)
		{
			// A project read from a file replaces what the views show.
			if (transactionType == (uint)ALControlLibIF.TransactionTypeENUM.ProjectImporting)
			{
				WpfUtility.BeginInvoke(() => GetEvent<RefreshViewEvent>().Publish(null));
			}
			// The units are online now: their check follows.
			if (transactionType == (uint)ALControlLibIF.TransactionTypeENUM.Online)
			{
				WpfUtility.BeginInvoke(CheckConnection);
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
		#endregion

		#region 編集
		private void OnSystemTreeMenuNotified(SystemTreeMenu menu)
		{
			OnAddStack();
		}

		private void OnAddStack()
		{
			Transition(new WizardAddStackDialogViewModel(), AppConstant.MESSAGE_KEY_TRANSITION_ADD_STACK_DIALOG);
		}
		#endregion

		#region 通信
		/// <summary>接続してユニットを確認し、必要なら接続設定を行ってから同期確認します。</summary>
		private void OnConnect()
		{
			// False: the Online requests are queued, and the check follows their completion (OnTransactionComplete).
			ModelFacade.BeginOpenConnection();
		}

		private void CheckConnection()
		{
			var check = new CheckConnectionDialogViewModel();
			check.Reset();
			Transition(check, AppConstant.MESSAGE_KEY_TRANSITION_CHECK_CONNECTION_DIALOG);

			switch (check.Result)
			{
				case CheckConnectionDialogViewModel.ResultKind.DoConfigure:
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
		}

		/// <summary>接続設定ウィザードを開き、[完了]で閉じたかどうかを返します。</summary>
		private bool OpenConnectionSetting(bool isSkipEnable)
		{
			var wizard = new WizardConnectionSettingDialogViewModel();
			wizard.Reset();
			wizard.IsSkipEnable = isSkipEnable;
			Transition(wizard, AppConstant.MESSAGE_KEY_TRANSITION_WIZARD_CONNECTION_SETTING_DIALOG);
			return wizard.Result == WizardConnectionSettingDialogViewModel.ResultKind.Finish;
		}

		private void OpenCommunication(CommunicationEntityBase.DirectionKind direction)
		{
			var communication = new CommunicationDialogViewModel();
			communication.Reset(direction);
			Transition(communication, AppConstant.MESSAGE_KEY_TRANSITION_COMMUNICATION_DIALOG);
		}

		/// <summary>一括受信: ユニットの一覧から系統を確定し、ユニットからデータを受信します。</summary>
		private void OnBulkRx()
		{
			var receiveBulk = new ReceiveBulkDialogViewModel();
			receiveBulk.Reset();
			Transition(receiveBulk, AppConstant.MESSAGE_KEY_TRANSITION_RECEIVE_BULK_DIALOG);
			if (receiveBulk.Result == ReceiveBulkDialogViewModel.ResultKind.Start)
			{
				OpenCommunication(CommunicationEntityBase.DirectionKind.UnitToPc);
			}
		}

		private void OnConnectionChanged(bool isOnline)
		{
			ConnectCommand.RaiseCanExecuteChanged();
			DisconnectCommand.RaiseCanExecuteChanged();
			BulkTxCommand.RaiseCanExecuteChanged();
			BulkRxCommand.RaiseCanExecuteChanged();
		}
		#endregion

		#region オプション
		private void OnAuthOperator()
		{
			ModelFacade.LogoutAdministrator();
			GetEvent<UserAuthorityChangedEvent>().Publish(UserAuthorityChangedEvent.Authority.User);
		}
		#endregion

		/// <summary>014 の起動画面で選ばれた操作を行います。</summary>
		private void OnStartupNotified(StartupEvent startup)
		{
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
			var items = Enumerable.Range(1, 32)
				.Select(no => new PresetMenuItem(no, UIResources.ResourceManager.GetString(string.Format("MenuMemory{0:00}", no), UIResources.Culture), command))
				.ToList();
			if (withLast)
			{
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
