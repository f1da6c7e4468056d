/*
 * View model for a three-page connection setup wizard. The page shown is whichever entry of
 * ControlVisibilities is Visible: page 0 lists unit IP addresses, page 1 lists firmware versions
 * and page 2 lists unit IDs, each split into recognised (Good) and unrecognised (Bad) lists read
 * live from ModelFacade.ProjectEntity. User actions start asynchronous ModelFacade operations.
 * TransactionChangedEvent then opens and closes the progress dialog and sets the status messages,
 * and TransactionComplete runs follow-up work such as a deletion parked in _afterLedCtrl or moving
 * on after a unit check. The child dialog view models exist only after Reset, which also shows
 * page 0. Each Good/Bad selection pair is kept mutually exclusive, with -1 meaning nothing
 * selected, and every button-enabled property is derived from those indices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using Livet.Messaging;
using Livet.Messaging.Windows;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Common;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.ALControl.ViewModels
{
	/// <summary>
	/// 接続設定ウィザードのウインドウ用ViewModel
	/// </summary>
	internal sealed class WizardConnectionSettingDialogViewModel : ViewModelBase
    {
		#region External Properties
		/// <summary>
		/// プログレスダイアログ用のViewModel。
		/// </summary>
		public ViewModelBase Progress
		{
			// Assigning a new view model shows the progress dialog in the view, and assigning null
			// hides it; ShowProgressDialog and CloseProgressDialog are the only writers.
			get { return _progress; }
			private set
			{
				// Reference comparison, so a freshly built ProgressControlViewModel always counts
				// as a change and is announced.
				if (_progress == value)
					return;
				_progress = value;
				RaisePropertyChanged(() => Progress);
			}
		}
		/// <summary>
		/// Write-only from outside; ShowNextControl is the only reader, and automatic page skipping
		/// happens only while this is true. Reset sets it back to false.
		/// </summary>
		public bool IsSkipEnable { private get; set; }
		private ViewModelBase _progress;

		/// <summary>
		/// 実効IP配置用VModel取得
		/// </summary>
		public IPSettingDialogViewModel IPSettingDialogViewModel { get; private set; }

		/// <summary>
		/// ユニット追加用VModel取得
		/// </summary>
		public AddUnitDialogViewModel AddUnitDialogViewModel { get; private set; }

		/// <summary>
		/// PCのIP一覧取得
		/// </summary>
		public ReadOnlyCollection<IPAddress> PcIpAdresses { get { return ModelFacade.ProjectEntity.PcIpList; } }

		/// <summary>
		/// PCのIPインデックス取得
		/// </summary>
		public int SelectedPcIpIndex
		{
            get { return _selectedPcIpIndex; }
            set
            {
                if (this._selectedPcIpIndex == value) return;
                this._selectedPcIpIndex = value;
                this.RaisePropertyChanged(() => SelectedPcIpIndex);
            }
        }
        /// <summary>
        /// -1 means no PC address is chosen, in which case AcquireIpList does nothing.
        /// </summary>
        private int _selectedPcIpIndex = -1;
        /// <summary>
        /// PC address used for the last IP scan and for every UDP LED command on page 0; it stays
        /// null until AcquireIpList runs and is cleared again on unload, and
        /// WizardMachineIpSelectionChanged does nothing while it is null.
        /// </summary>
        private IPAddress _AcquiredPcIp = null;

		/// <summary>
		/// LED制御完了後に実行する処理
		/// </summary>
		private Action _afterLedCtrl;

		/// <summary>
		/// 認識済ユニットIP一覧取得
		/// </summary>
		public ReadOnlyObservableCollection<MachineEntity> GoodIps
		{
			get { return ModelFacade.ProjectEntity.GoodIps; }
		}

		/// <summary>
		/// 未認識ユニットIP一覧取得
		/// </summary>
		public ReadOnlyObservableCollection<MachineEntity> BadIps
		{
			get { return ModelFacade.ProjectEntity.BadIps; }
		}

		/// <summary>
		/// 認識済み選択インデックス取得
		/// </summary>
		public int SelectedGoodIpIndex
		{
            get { return _selectedGoodIpIndex; }
            set
            {
                if (_selectedGoodIpIndex == value) return;
                _selectedGoodIpIndex = value;
                RaisePropertyChanged(() => SelectedGoodIpIndex);
                // The other list's backing field is written directly rather than through its
                // setter, so clearing it does not call back into this setter; at most one of the
                // two lists is selected.
                this._selectedBadIpIndex = -1;
                RaisePropertyChanged(() => SelectedBadIpIndex);
				RaisePropertyChanged(() => IsDelFromIpListEnabled);
				RaisePropertyChanged(() => IsChangeIpInIpSettingEnabled);
            }
        }
        private int _selectedGoodIpIndex = -1;

		/// <summary>
		/// 未認識選択インデックス
		/// </summary>
		public int SelectedBadIpIndex
		{
            get { return _selectedBadIpIndex; }
            set
            {
                if (_selectedBadIpIndex == value) return;
                _selectedBadIpIndex = value;
                RaisePropertyChanged(() => SelectedBadIpIndex);
                // Mirror of SelectedGoodIpIndex: selecting an unrecognised unit drops the
                // recognised selection, and both button states are re-announced.
                this._selectedGoodIpIndex = -1;
                RaisePropertyChanged(() => SelectedGoodIpIndex);
				RaisePropertyChanged(() => IsDelFromIpListEnabled);
				RaisePropertyChanged(() => IsChangeIpInIpSettingEnabled);
            }
        }
        private int _selectedBadIpIndex = -1;

		/// <summary>
		/// Send IP configuration button's Enabled changed
		/// </summary>
		public bool IsSendIpConfigurationEnabled
		{
			get { return _isSendIpConfigurationEnabled; }
			internal set
			{
				// IsNextEnable is raised as well, because page 0 keeps Next disabled while an IP
				// configuration is waiting to be sent.
				if(_isSendIpConfigurationEnabled == value) return;
					_isSendIpConfigurationEnabled = value;
				RaisePropertyChanged(() => IsSendIpConfigurationEnabled);
				RaisePropertyChanged(() => IsNextEnable);
			}
		}
		private bool _isSendIpConfigurationEnabled;

		/// <summary>
		/// Delete from List button's Enabled changed
		/// </summary>
		public bool IsDelFromIpListEnabled
		{
			// True when either list has a selection; because the setters clear each other, the two
			// indices are never both set by them.
			get { return SelectedGoodIpIndex != -1 || SelectedBadIpIndex != -1; }
		}
		/// <summary>
		/// Change IP in IP Setting button's Enabled changed
		/// </summary>
		public bool IsChangeIpInIpSettingEnabled
		{
			get
			{
				MachineEntity entity = null;
				// The Good list takes precedence. Example: Good index -1 and Bad index 2 give
				// BadIps[2], and the button is enabled only if that unit reports
				// CanUdpCommunication.
				if (SelectedGoodIpIndex != -1)
					entity = GoodIps[SelectedGoodIpIndex];
				else if (SelectedBadIpIndex != -1)
					entity = BadIps[SelectedBadIpIndex];
				return (entity != null) && entity.CanUdpCommunication;
			}
		}

		/// <summary>
		/// 認識済みファームウェアバージョン一覧取得
		/// </summary>
		public ReadOnlyObservableCollection<MachineEntity> GoodFirmwares
		{
			get { return ModelFacade.ProjectEntity.GoodFirmwares; }
		}

		/// <summary>
		/// 未認識ファームウェアバージョン一覧取得
		/// </summary>
		public ReadOnlyObservableCollection<MachineEntity> BadFirmwares
		{
			get { return ModelFacade.ProjectEntity.BadFirmwares; }
		}

		/// <summary>
		/// 認識済インデックス取得、設定
		/// </summary>
		public int SelectedGoodFirmwareIndex
		{
            get { return _selectedGoodFirmwareIndex; }
            set
            {
                if (_selectedGoodFirmwareIndex == value) return;
                _selectedGoodFirmwareIndex = value;
                RaisePropertyChanged(() => SelectedGoodFirmwareIndex);
                _selectedBadFirmwareIndex = -1;
                RaisePropertyChanged(() => SelectedBadFirmwareIndex);
				RaisePropertyChanged(() => IsDelFromFirmwareListEnabled);
				RaisePropertyChanged(() => IsFirmwareUpdateEnabled);
            }
        }	
        private int _selectedGoodFirmwareIndex = -1;

		/// <summary>
		/// 未認識インデックス取得、設定
		/// </summary>
		public int SelectedBadFirmwareIndex
		{
			get { return _selectedBadFirmwareIndex; }
			set
			{
				if (_selectedBadFirmwareIndex == value) return;
				_selectedBadFirmwareIndex = value;
				RaisePropertyChanged(() => SelectedBadFirmwareIndex);
                _selectedGoodFirmwareIndex = -1;
				RaisePropertyChanged(() => SelectedGoodFirmwareIndex);
				RaisePropertyChanged(() => IsDelFromFirmwareListEnabled);
				RaisePropertyChanged(() => IsFirmwareUpdateEnabled);
			}
		}
		private int _selectedBadFirmwareIndex = -1;

		/// <summary>
		/// Delete from List button's Enabled changed
		/// </summary>
		public bool IsDelFromFirmwareListEnabled
		{
			get { return SelectedGoodFirmwareIndex != -1 || SelectedBadFirmwareIndex != -1; }
		}
		/// <summary>
		/// Firmware Update button's Enabled changed
		/// </summary>
		public bool IsFirmwareUpdateEnabled
		{
			get
			{
                // Only a unit in the unrecognised firmware list can be updated, and never one
                // whose status is CommError. Example: Bad index 1 with CommError gives false, and
                // any Good selection leaves Bad at -1, which also gives false.
                if ((SelectedBadFirmwareIndex != -1) && (ModelFacade.ProjectEntity.BadFirmwares[SelectedBadFirmwareIndex].Status == MachineEntity.StatusKind.CommError))
                    return false;
				else
					return (SelectedBadFirmwareIndex != -1);
			}
		}

		/// <summary>
		/// ユニットIDを表示
		/// </summary>
		public ReadOnlyObservableCollection<MachineEntity> GoodUnitIds
		{
			get { return ModelFacade.ProjectEntity.GoodUnitIds; }
		}

		/// <summary>
		/// ユニットIDを認識しなかった
		/// </summary>
		public ReadOnlyObservableCollection<MachineEntity> BadUnitIds
		{
			get { return ModelFacade.ProjectEntity.BadUnitIds; }
		}

		/// <summary>
		/// 認識済みユニットIDのインデックスを取得して設定
		/// </summary>
		public int SelectedGoodUnitIdIndex
		{
			get { return _selectedGoodUnitIdIndex; }
			set
			{
				if (_selectedGoodUnitIdIndex == value) return;
				_selectedGoodUnitIdIndex = value;
				RaisePropertyChanged(() => SelectedGoodUnitIdIndex);
				// Same exclusive-selection pattern as the IP lists; IsBlinkLedEnabled is
				// re-announced too, since the LED buttons act on the unit ID selection.
				_selectedBadUnitIdIndex = -1;
				RaisePropertyChanged(() => SelectedBadUnitIdIndex);
				RaisePropertyChanged(() => IsDelFromUnitIdListEnabled);
				RaisePropertyChanged(() => IsModifyUnitIdEnabled);
                RaisePropertyChanged(() => IsBlinkLedEnabled);

			}
		}
        private int _selectedGoodUnitIdIndex = -1;

		/// <summary>
		/// 未認識ユニットIDのインデックスを取得して設定
		/// </summary>
		public int SelectedBadUnitIdIndex
		{
			get { return _selectedBadUnitIdIndex; }
			set
			{
				if (_selectedBadUnitIdIndex == value) return;
				_selectedBadUnitIdIndex = value;
				RaisePropertyChanged(() => SelectedBadUnitIdIndex);
				_selectedGoodUnitIdIndex = -1;
				RaisePropertyChanged(() => SelectedGoodUnitIdIndex);
				RaisePropertyChanged(() => IsDelFromUnitIdListEnabled);
				RaisePropertyChanged(() => IsModifyUnitIdEnabled);
                RaisePropertyChanged(() => IsBlinkLedEnabled);
			}
		}
        private int _selectedBadUnitIdIndex = -1;
		
		/// <summary>
		/// ユニットIDリストから削除ボタンを有効にするか
		/// </summary>
		public bool IsDelFromUnitIdListEnabled
		{
			get { return SelectedGoodUnitIdIndex != -1 || SelectedBadUnitIdIndex != -1; }
		}

		/// <summary>
		/// ユニットID変更ボタンを有効にするか
		/// </summary>
		public bool IsModifyUnitIdEnabled
		{
			get
			{
				bool isEnable = SelectedGoodUnitIdIndex != -1 || SelectedBadUnitIdIndex != -1;
				// Also requires at least one unit name matching the selected unit's IsMain flag;
				// otherwise the ID dialog would have nothing to choose from.
				return isEnable && UnitNames.Count() > 0;
			}
		}

		/// <summary>
		/// Send ユニットIDボタン有効状態取得(IP配置)
		/// </summary>
		public bool IsSendUnitIdEnabled
		{
			get { return _isSendUnitIdEnabled; }
			private set
			{
				if (_isSendUnitIdEnabled == value) return;
				_isSendUnitIdEnabled = value;
				RaisePropertyChanged(() => IsSendUnitIdEnabled);
				RaisePropertyChanged(() => IsNextEnable);
			}
		}
		private bool _isSendUnitIdEnabled;

        /// <summary>
        /// LED点滅、LED消灯有効状態取得
        /// </summary>
        public bool IsBlinkLedEnabled
        {
			get { return SelectedGoodUnitIdIndex != -1 || SelectedBadUnitIdIndex != -1; }
        }

        /// <summary>
        /// ユニット名を取得
        /// </summary>
        public IEnumerable<UnitNameEntity> UnitNames
        {
            get
            {
              
                // The result is a lazy Where query that is re-evaluated on each enumeration, so
                // its contents follow the current selection. SelectedUnitNameIndex indexes this
                // filtered sequence, which means changing the unit selection changes what a given
                // index points to.
                MachineEntity selected = null;
                if (SelectedGoodUnitIdIndex != -1)
                    selected = GoodUnitIds[SelectedGoodUnitIdIndex];
                else if(SelectedBadUnitIdIndex != -1)
                    selected = BadUnitIds[SelectedBadUnitIdIndex];

                // With no unit selected, all names are offered unfiltered.
                if (selected != null)
                    return ModelFacade.ProjectEntity.UnitNames.Where(spk => spk.IsMain == selected.IsMain);
                else
                    return ModelFacade.ProjectEntity.UnitNames;

             }
         }

        /// <summary>
        /// ユニット名インデックス取得、設定
        /// </summary>
        public int SelectedUnitNameIndex { get; set; }

		/// <summary>
		/// メッセージ設定(IP設定)
		/// </summary>
		public string MessageOfIp
		{
			get { return _messageOfIp; }
			set
			{
				// Ordinal string comparison; setting the same text again raises no notification.
				if (_messageOfIp == value) return;
				_messageOfIp = value;
				RaisePropertyChanged(() => MessageOfIp);
			}
		}
        private string _messageOfIp;

		/// <summary>
		/// メッセージファームバージョン設定
		/// </summary>
		public string MessageOfFirmware
		{
			get { return _messageOfFirmware; }
			set
			{
				if (_messageOfFirmware == value) return;
				_messageOfFirmware = value;
				RaisePropertyChanged(() => MessageOfFirmware);
			}
		}
        private string _messageOfFirmware;

		/// <summary>
		/// メッセージファームバージョン設定(ユニットID)
		/// </summary>
		public string MessageOfUnitId
		{
			get { return _messageOfUnit; }
			set
			{
				if (_messageOfUnit == value) return;
				_messageOfUnit = value;
				RaisePropertyChanged(() => MessageOfUnitId);
			}
		}
		private string _messageOfUnit;
		#endregion


		#region Internal Properties
		/// <summary>
		/// ダイアログの処置。
		/// </summary>
		internal enum ResultKind
		{
            /// <summary>
            /// キャンセル
            /// </summary>
			Cancel,
			/// <summary>
			/// 終了
			/// </summary>
			Finish,
		}
		/// <summary>
		/// ダイアログの処置。
		/// </summary>
		internal ResultKind Result { get; private set; }
		#endregion

		#region Other
		/// <summary>
		/// [次へ]で遷移されたフラグ
		/// </summary>
		public bool IsMoveByNextButton { get; set; }

		/// <summary>
		/// 各コントロールの可視性のリストです。
		/// </summary>
		public ObservableCollection<Visibility> ControlVisibilities { get; private set; }

		/// <summary>
		/// ダイアログのタイトルです。
		/// </summary>
		public string Title
		{
			get { return _title; }
			private set
			{
				if (_title == value)
					return;
				_title = value;
				RaisePropertyChanged(() => Title);
			}
		}
		/// <summary>
		/// Starts with the page 0 title because the constructor makes page 0 the visible page.
		/// </summary>
		private string _title = UIResources.DialogConnectionSetting100Title;

        /// <summary>
		/// OKボタンの表示状態を取得します。
		/// </summary>
		public Visibility IsOKVisibled
		{
			get { return _isOKVisibled; }
			private set
			{
				if (_isOKVisibled == value)
					return;
				_isOKVisibled = value;
				RaisePropertyChanged(() => IsOKVisibled);
			}
		}
		/// <summary>
		/// Hidden at first; ShowControl makes OK visible only on the last page.
		/// </summary>
		private Visibility _isOKVisibled = Visibility.Collapsed;

		/// <summary>
		/// [次へ]ボタンの表示状態を取得します。
		/// </summary>
		public Visibility IsNextVisibled
		{
			get { return _isNextVisibled; }
			private set
			{
				if (_isNextVisibled == value)
					return;
				_isNextVisibled = value;
				RaisePropertyChanged(() => IsNextVisibled);
			}
		}
		/// <summary>
		/// Left at default(Visibility), which is Visible, so Next shows on the first page before
		/// ShowControl ever runs.
		/// </summary>
		private Visibility _isNextVisibled;

		/// <summary>
		/// [戻る]ボタンの表示状態を取得します。
		/// </summary>
		public Visibility IsReturnVisibled
		{
			get { return _isReturnVisibled; }
			private set
			{
				if (_isReturnVisibled == value)
					return;
				_isReturnVisibled = value;
				RaisePropertyChanged(() => IsReturnVisibled);
			}
		}
		private Visibility _isReturnVisibled = Visibility.Collapsed;

		/// <summary>
		/// [次へ]ボタンの有効状態を取得します。
		/// </summary>
		public bool IsNextEnable
		{
			get
			{
				// The current page is the index of the first Visible entry. Each page needs at
				// least one recognised unit and no unrecognised ones, and pages 0 and 2 also need
				// no pending send. Example: GoodIps 3, BadIps 0 and no pending IP send give true.
				// With no page visible the index is -1, and the method returns true.
				switch (ControlVisibilities.IndexOf(Visibility.Visible))
				{
					case 0:
                        return (GoodIps.Count > 0) && (BadIps.Count == 0) && (!IsSendIpConfigurationEnabled);
					case 1:
						return (GoodFirmwares.Count > 0) && (BadFirmwares.Count == 0);
					case 2:
						return (GoodUnitIds.Count > 0) && (BadUnitIds.Count == 0) && (!IsSendUnitIdEnabled);
				}
				return true;
			}
		}
		#endregion


		#region Events
		/// <summary>
		/// コンストラクタ。最初の画面だけを表示状態にします。
		/// </summary>
		internal WizardConnectionSettingDialogViewModel()
		{

			// One entry per page in page order. ShowControl keeps exactly one entry Visible, and
			// everything that asks for the current page relies on that.
			ControlVisibilities = new ObservableCollection<Visibility>
			{
				Visibility.Visible,
				Visibility.Collapsed,
				Visibility.Collapsed,
			};
		}
		/// <summary>
		/// アンロード時に子ViewModelや保持している情報を破棄します。
		/// </summary>
		protected sealed override void OnUnloaded()
		{
			// The selection clear and EndIpSetting that ShowControl performs when leaving page 0
			// are repeated here when the window closes on that page.
			base.OnUnloaded();
			// Closed on the IP setting page: the IP setting ends as when the page is left.
			if (ControlVisibilities[0] == Visibility.Visible)
				WizardMachineIpSettingControlHided();
			// The parent link of the IP dialog view model is removed before both child references
			// are dropped. Reset must have created them, or these calls would dereference null.
			IPSettingDialogViewModel.CleanParent();
		    AddUnitDialogViewModel = null;
			IPSettingDialogViewModel = null;
			_messageOfFirmware = null;
			_messageOfIp = null;
			_messageOfUnit = null;
			_AcquiredPcIp = null;
            // Unless OnFinish marked the wizard finished, closing the window, whether by cancel or
            // otherwise, starts closing the connection.
            if (Result != ResultKind.Finish)
            {
                ModelFacade.BeginCloseConnection();
            }
		}
		/// <summary>
		/// このオブジェクトが利用するイベントを購読します。
		/// </summary>
		protected sealed override void SubscribeEvents()
		{
			base.SubscribeEvents();
			// Every subscription here has a matching removal in UnsubscribeEvents, and the two
			// lists must be kept in step.
			GetEvent<TransactionChangedEvent>().Subscribe(OnTransactionChanged);
            ModelFacade.TransactionComplete += OnTransactionComplete;
			ModelFacade.ProjectEntity.IpsChanged += OnProjectEntityChanged;
			ModelFacade.ProjectEntity.FirmwaresChanged += OnProjectEntityChanged;
			ModelFacade.ProjectEntity.UnitIdsChanged += OnProjectEntityChanged;
			// Replacing an element of ControlVisibilities raises CollectionChanged, which is how a
			// page switch reaches IsNextEnable.
			ControlVisibilities.CollectionChanged += OnControlVisibilitiesChanged;
		}
		/// <summary>
		/// このオブジェクトが利用するイベントの購読を解除します。
		/// </summary>
		protected sealed override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			GetEvent<TransactionChangedEvent>().Unsubscribe(OnTransactionChanged);
            ModelFacade.TransactionComplete -= OnTransactionComplete;
			ModelFacade.ProjectEntity.IpsChanged -= OnProjectEntityChanged;
			ModelFacade.ProjectEntity.FirmwaresChanged -= OnProjectEntityChanged;
			ModelFacade.ProjectEntity.UnitIdsChanged -= OnProjectEntityChanged;
			ControlVisibilities.CollectionChanged -= OnControlVisibilitiesChanged;
		}

		/// <summary>
		/// ユニット一覧が変化したらメッセージを更新します。
		/// </summary>
		private void OnProjectEntityChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// All three messages are rebuilt on a change to any list, because UpdateMessages has
			// no per-list variant; it also re-announces IsNextEnable.
			UpdateMessages();
		}

		/// <summary>
		/// 表示画面が変化したら[次へ]ボタンの有効状態を通知します。
		/// </summary>
		private void OnControlVisibilitiesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// ShowControl writes two elements, so this runs twice per page switch; each run just
			// re-reads the current page.
			RaisePropertyChanged(() => IsNextEnable);
		}

		/// <summary>
		/// 設定完了、処置の確定。
		/// </summary>
		public void OnFinish()
		{
            // Result is set before LinkSpeaker so that OnUnloaded sees Finish and keeps the
            // connection open.
            Result = ResultKind.Finish;
            ModelFacade.LinkSpeaker();
		}

		/// <summary>
		/// 設定を破棄。
		/// </summary>
		public void OnCancel()
		{
            Result = ResultKind.Cancel;
		}

		/// <summary>
		/// [次へ]ボタン押下。
		/// </summary>
		public void OnNext()
		{
			var index = ControlVisibilities.IndexOf(Visibility.Visible);
			// ShowControl clamps the target, so Next on the last page or Return on the first
			// leaves the page unchanged.
			ShowControl(index + 1);
		}

		/// <summary>
		/// [戻る]ボタン押下。
		/// </summary>
		public void OnReturn()
		{
			var index = ControlVisibilities.IndexOf(Visibility.Visible);
			ShowControl(index - 1);
		}

        #region トランザクション系
        /// <summary>
        /// トランザクションが完了したら呼ばれます
        /// </summary>
        private void OnTransactionComplete(uint transactionId, uint transType, int result)
        {
			//UIスレッドに戻す
			WpfUtility.BeginInvoke(() =>
			{
				// transType arrives as a raw uint and is cast to the library's transaction enum.
				switch ((ALControlLibIF.TransactionTypeENUM)transType)
				{
					case ALControlLibIF.TransactionTypeENUM.ControlLed:
						// One-shot continuation: it is cleared after running so that a later LED
						// transaction does not repeat a deletion or a rescan.
						if (_afterLedCtrl != null)
						{
							_afterLedCtrl();
							_afterLedCtrl = null;
						}
						break;

					case ALControlLibIF.TransactionTypeENUM.GetUnknowUnitList:
						// When the unknown-unit list has been fetched, the unit check runs again
						// through AcquireUnitList.
						AcquireUnitList();
						break;

					case ALControlLibIF.TransactionTypeENUM.CheckSpeaker:
						// Only a successful check (result 0) may advance the wizard. After that,
						// if ModelFacade.IsNeedGuiUpdate reports true, a warning is shown and the
						// window is closed.
						if (result == 0)
						{
							ShowNextControl();
							if (ModelFacade.IsNeedGuiUpdate())
							{
								this.Messenger.Raise(new InformationMessage(MessageResources.ErrorDetectNewerVersion, UIResources.AppTitle, MessageBoxImage.Warning, "InformationDialog"));
								this.Messenger.Raise(new WindowActionMessage("WindowsActionMessage", WindowAction.Close));
							}

						}
						break;
					default:
						break;
				}

			}, DispatcherPriority.Normal);
		}

		/// <summary>
		/// 指定したウィザード画面まで移動します。
		/// </summary>
		/// <param name="next">次に移動する画面の番号</param>
		private void ShowControl(int next)
		{
			// A missing Visible entry (-1) is treated as page 0, and the target is clamped to the
			// page range. Example: with 3 pages, next 5 becomes 2 and next -1 becomes 0.
			var before = ControlVisibilities.IndexOf(Visibility.Visible);
			before = Math.Min(Math.Max(before, 0), ControlVisibilities.Count-1);
			next = Math.Min(Math.Max(next, 0), ControlVisibilities.Count-1);
			if (before == next)
				return;

			// The old page is collapsed before the new one is shown, so at most one entry is
			// Visible at any time; each write raises CollectionChanged.
			ControlVisibilities[before] = Visibility.Collapsed;
			ControlVisibilities[next] = Visibility.Visible;
			// Leaving the IP setting page ends the IP setting.
			if (before == 0)
				WizardMachineIpSettingControlHided();
			RaisePropertyChanged(() => ControlVisibilities);

			// Example: next 2 of 3 pages makes OK visible, hides Next and shows Return; next 0
			// hides Return and OK.
			IsOKVisibled = next == ControlVisibilities.Count - 1 ? Visibility.Visible : Visibility.Collapsed;
			IsNextVisibled = next != ControlVisibilities.Count - 1 ? Visibility.Visible : Visibility.Collapsed;
			IsReturnVisibled = next != 0 ? Visibility.Visible : Visibility.Collapsed;
			// Entering a page runs that page's Shown hook. Returning to page 0 restarts IP
			// setting, and page 1 may start a unit check.
			switch (next)
			{
				case 0:
					Title = UIResources.DialogConnectionSetting100Title;
					this.WizardMachineIpSettingControlShown();
					break;
				case 1:
					//各ページへ表示する時処理させる
					Title = UIResources.DialogConnectionSetting101Title;
					this.WizardFirmwareVersionCheckControlShown();
					break;
				case 2:
					//各ページへ表示する時処理させる
					Title = UIResources.DialogConnectionSetting102Title;
					WizardUnitIdSettingControlShown();
					break;
				default:
					break;
			}

        }
        /// <summary>
        /// ウィザードの次の画面へ
        /// </summary>
        private void ShowNextControl()
        {
            // Automatic skipping happens only when the page was reached with Next and the caller
            // has set IsSkipEnable.
            if (!IsMoveByNextButton || !IsSkipEnable)
                return;

            // From any page this jumps straight to the first page that still needs work. For
            // example, with correct firmware but IDs needing setup it goes to page 2, and with
            // nothing left to do it finishes the wizard and closes the window.
            if (ModelFacade.IsNeedFwUpdate())//ファームウェアのアップデートが必要だったら
                ShowControl(1);
            else if (ModelFacade.IsNeedIDSetting())//ユニットIDのアップデートが必要だったら
                ShowControl(2);
            else
            {
                OnFinish();
                this.Messenger.Raise(new WindowActionMessage("WindowsActionMessage", WindowAction.Close));
            }
        }

        #endregion
        /// <summary>
		/// ユニットのLEDを消灯してから、ユニットを削除する
		/// </summary>
		/// <param name="entity">削除するユニット</param>
		private void DeleteSpeakerUnit(MachineEntity entity)
		{
			if (entity == null)	//ユニットEntityが見つからない
				return;

			// The deletion is captured as a continuation, so it can run after the LED-off
			// transaction completes rather than while the unit is still blinking.
			Action afterLedCtrl = () =>
			{
				ModelFacade.DeleteUnit(entity.ID);
			};

			// Page 0 talks to units over UDP by MAC address from the acquired PC address. Pages 1
			// and 2 address a unit by its host address. A unit that cannot use UDP is deleted at
			// once.
			switch (ControlVisibilities.IndexOf(Visibility.Visible))
			{
				case 0:
                    if (entity.CanUdpCommunication)
                    {
                        _afterLedCtrl = afterLedCtrl;
                        ModelFacade.BeginUdpBlinkLed(_AcquiredPcIp, entity.MacAddress, false);
                    }
                    else
                    {
                        afterLedCtrl();
                    }
					break;
				case 1:
				case 2:
					_afterLedCtrl = afterLedCtrl;
					ModelFacade.BeginBlinkLed(entity.HostAddress, ALControlLibIF.ControlLed.Off);
					break;
				default:
					afterLedCtrl();
					break;
			}
		}

		/// <summary>
		/// ウィザードを初期化して最初に戻ります
		/// </summary>
		public void Reset()
		{
			// Fresh child view models replace any earlier ones; the IP dialog receives this
			// instance as its parent.
			IPSettingDialogViewModel = new IPSettingDialogViewModel(this);
			AddUnitDialogViewModel = new AddUnitDialogViewModel();
			_afterLedCtrl = null;
			IsSkipEnable = false;

			// Backing fields are written directly, so no PropertyChanged is raised for these
			// indices here. ShowControl(0) returns at once if page 0 is already visible, and in
			// that case the page-0 hook does not run from here.
			_selectedPcIpIndex = -1; 
			SelectedUnitNameIndex = -1;
			_selectedGoodIpIndex = -1;
			_selectedBadIpIndex = -1;
			_selectedGoodFirmwareIndex = -1;
			_selectedBadFirmwareIndex = -1;
			_selectedGoodUnitIdIndex = -1;
            _selectedBadUnitIdIndex = -1;
			_isSendIpConfigurationEnabled = false;
			_isSendUnitIdEnabled = false;
			ShowControl(0);
		}

		/// <summary>
		/// トランザクションの種類に合わせてウィザードを操作します
		/// 当然スレッドセーフではありません。
		/// </summary>
		/// <param name="payload">ペイロード</param>
		private void OnTransactionChanged(TransactionChangedPayload payload)
		{
			// The dialog of the transaction that just ended is closed before the dialog of the new
			// one opens. If the order were reversed, the new Progress would be cleared
			// immediately.
			switch (payload.PreviousType)
			{
				case ALControlLibIF.TransactionTypeENUM.ControlLed:
				case ALControlLibIF.TransactionTypeENUM.IPChanging:
				case ALControlLibIF.TransactionTypeENUM.UdpNetworkScanning:
				case ALControlLibIF.TransactionTypeENUM.FwUploading:
				case ALControlLibIF.TransactionTypeENUM.CheckSpeaker:
				case ALControlLibIF.TransactionTypeENUM.GetUnknowUnitList:
				case ALControlLibIF.TransactionTypeENUM.TcpNetworkScanning:
				case ALControlLibIF.TransactionTypeENUM.UnitIdUpdating:
					CloseProgressDialog();
					break;
			}

			switch (payload.CurrentType)
			{
				case ALControlLibIF.TransactionTypeENUM.UnitIdUpdating:
					MessageOfUnitId = MessageResources.InfoSendingUnitId;
					ShowProgressDialog(MessageResources.InfoProgressSendUnitId);
					break;
				case ALControlLibIF.TransactionTypeENUM.UdpNetworkScanning:
					MessageOfIp = MessageResources.InfoGettingData;
					// UDP scanning is the only transaction whose progress dialog offers a Stop
					// button, which ends the scan through CancelUdpScanning.
					ShowProgressDialog(MessageResources.InfoGettingData, CancelUdpScanning);
					break;
				case ALControlLibIF.TransactionTypeENUM.ControlLed:
					ShowProgressDialog(MessageResources.InfoProgressBlinkLed);
					break;
				case ALControlLibIF.TransactionTypeENUM.IPChanging:
					MessageOfIp = MessageResources.InfoSendingIpSetting;
					ShowProgressDialog(MessageResources.InfoProgressSendIpConfigure);
					break;
				case ALControlLibIF.TransactionTypeENUM.TcpNetworkScanning:
					MessageOfIp = MessageResources.InfoAddingUnit;
					ShowProgressDialog(MessageResources.InfoProgressAddUnit);
					break;
				case ALControlLibIF.TransactionTypeENUM.FwUploading:
					MessageOfFirmware = MessageResources.InfoUpdatingFirmware;
					ShowProgressDialog(MessageResources.InfoProgressUpdateFirmware);
					break;
				case ALControlLibIF.TransactionTypeENUM.CheckSpeaker:
				case ALControlLibIF.TransactionTypeENUM.GetUnknowUnitList:
					MessageOfFirmware = MessageResources.InfoGettingData;
					MessageOfUnitId = MessageResources.InfoGettingData;
					ShowProgressDialog(MessageResources.InfoGettingData);
					break;
				default:
					// Any other new transaction type, including none, rebuilds the status messages
					// from the current lists.
					UpdateMessages();
					break;
			}
		}

		/// <summary>
		/// [次へ]押下で次の画面へ相手を検知する。
		/// </summary>
		public void AcquireUnitList()
		{
			// If the check cannot be started, the wizard stays on the current page; otherwise it
			// may advance immediately, and it checks again when the CheckSpeaker transaction
			// completes successfully.
			if (!ModelFacade.BeginCheckSpeaker())//ユニットを見つけるのに失敗した場合、次の処理を続けない
				return;
			ShowNextControl();
		}
		/// <summary>
		/// Builds one status message per page from the Good/Bad counts, with the empty case checked
		/// first. After the first two branches the last else-if is always true.
		/// </summary>
		internal void UpdateMessages()
		{
            if ((GoodIps.Count == 0) && (BadIps.Count == 0))
                MessageOfIp = MessageResources.InfoUnitsNotFound;
            else if (BadIps.Count == 0)
                MessageOfIp = MessageResources.InfoConnectionSettingNoIpProblem;
            else if (BadIps.Count != 0)
                MessageOfIp = MessageResources.InfoConnectionSettingHaveIpProblem;
            

            if ((GoodFirmwares.Count == 0) && (BadFirmwares.Count == 0))
                MessageOfFirmware = MessageResources.InfoUnitsNotFound;
            else if (BadFirmwares.Count == 0)
                MessageOfFirmware = MessageResources.InfoConnectionSettingNoUnitProblem;
            else if (BadFirmwares.Count != 0)
            {
                // Among unrecognised firmware units, any unit with a communication error takes
                // priority over a plain firmware mismatch.
                if (ModelFacade.ProjectEntity.BadFirmwares.Any(unit => unit.Status == MachineEntity.StatusKind.CommError))
                    MessageOfFirmware = MessageResources.InfoConnectionError;
                else
                    MessageOfFirmware = MessageResources.InfoHaveFwProblem;
            }



            if ((GoodUnitIds.Count == 0) && (BadUnitIds.Count == 0))
                MessageOfUnitId = MessageResources.InfoUnitsNotFound;
            else if (BadUnitIds.Count == 0)
                MessageOfUnitId = MessageResources.InfoConnectionSettingNoUnitProblem;
            else if (BadUnitIds.Count != 0)
            {
                // If no unrecognised unit has a normal ID, the IDs are reported as unset.
                // Otherwise duplicate IDs are detected by grouping: for example, bad IDs {3, 3, 5}
                // form 2 groups against 3 units, which gives the duplicate-ID message. With no
                // duplicates the IDs are reported as invalid.
                if (BadUnitIds.All(item => item.IsNormalID == false))
                    MessageOfUnitId = MessageResources.InfoConnectionSettingIdNotSet;
                else if (BadUnitIds.GroupBy(item => item.UnitID).Count() != BadUnitIds.Count)
                    MessageOfUnitId = MessageResources.InfoConnectionSettingHaveIdProblem;
                else
                    MessageOfUnitId = MessageResources.InfoConnectionSettingInvalidId;
            }

            // The same counts drive IsNextEnable, so it is re-announced after every message
            // refresh.
            RaisePropertyChanged(() => IsNextEnable);
		}

		/// <summary>
		/// プログレスダイアログを表示する。
		/// ダイアログの種類が複数あるなからメッセージを受け取らず直接処理する。
		/// </summary>
		private void ShowProgressDialog(string message, Action cancelRequested = null)
		{
			// A new instance each time, so the reference check in the Progress setter always sees
			// a change.
			var viewModel = new ProgressControlViewModel();
			viewModel.Message = message;
			if (cancelRequested != null)
			{
				viewModel.CloseCaption = UIResources.ButtonStop;
				// The stop action is attached only when one is given; otherwise the dialog keeps
				// its default close caption.
				viewModel.CloseRequested += cancelRequested;
			}
			Progress = viewModel;
		}
		/// <summary>
		/// プログレスダイアログを閉じる。
		/// </summary>
		private void CloseProgressDialog()
		{
			Progress = null;
		}



        /// <summary>
        /// ユニット追加用ダイアログを閉じたら呼ばれる
        /// </summary>
        public void OnAddUnitClosed()
        {
            // Only an OK result adds a unit, by starting an asynchronous add for the entered
            // address.
            if (this.AddUnitDialogViewModel.Result == AddUnitDialogViewModel.ResultKind.Ok)
            {
                //追加する
                AddUnit(this.AddUnitDialogViewModel.IpAddress);
            }
            // Clean runs whatever the result, so the next ShowAddUnit starts from a cleared
            // dialog.
            this.AddUnitDialogViewModel.Clean();
        }

		/// <summary>
		/// ユニットを追加します
		/// </summary>
		/// <param name="ipAddress">追加するユニットのIPアドレス</param>
		private void AddUnit(IPAddress ipAddress)
        {
			ModelFacade.BeginAddUnit(ipAddress);
		}

		/// <summary>
		/// ウィザードのユニットID画面がロードされた場合このメソッドが実行されます
		/// </summary>
		public void WizardUnitIdSettingControlLoaded()
		{
			UpdateMessages();
		}
		/// <summary>
		/// ウィザードのユニットID画面が表示された場合このメソッドが実行されます
		/// </summary>
		public void WizardUnitIdSettingControlShown()
		{
			// As on the IP page, the selection is cleared because the unit list was just checked again.
			SelectedGoodUnitIdIndex = -1;
			// The setters raise the dependent button states, so every unit ID button is disabled
			// until the user picks a unit again.
			SelectedBadUnitIdIndex = -1;
			UpdateMessages();
		}

		/// <summary>
		/// ウィザードのファームウェア画面がロードされた場合このメソッドが実行されます
		/// </summary>
		public void WizardFirmwareVersionCheckControlLoaded()
		{
			UpdateMessages();
		}
		/// <summary>
		/// ウィザードのファームウェア画面が表示された場合このメソッドが実行されます
		/// </summary>
		public void WizardFirmwareVersionCheckControlShown()
		{
			// The unit check starts only when the page was reached with Next, not when it is
			// reached with Return.
			if (IsMoveByNextButton)
				AcquireUnitList();
		}
		/// <summary>
		/// ファームウェアアップデートを要求します
		/// </summary>
		public void UpdateFirmware()
		{
			// Reads from the unrecognised list only; the Update button is enabled only while that
			// list has a selection.
			var entity = this.BadFirmwares[this.SelectedBadFirmwareIndex]; //アップデートできるか
			ModelFacade.BeginUpdateFirmware(entity.ID);
		}
		/// <summary>
		/// ファームウェアのリストから一覧を削除
		/// </summary>
		public void DeleteUnitFromFirmwareList()
		{
			MachineEntity entity = null;
			if (SelectedGoodFirmwareIndex != -1)
				entity = GoodFirmwares[SelectedGoodFirmwareIndex];
			else if (SelectedBadFirmwareIndex != -1)
				entity = BadFirmwares[SelectedBadFirmwareIndex];
			// A null entity, when nothing is selected, is ignored by DeleteSpeakerUnit.
			DeleteSpeakerUnit(entity);
		}

		/// <summary>
		/// ウィザードのIP設定画面がロードされた時に呼び出される
		/// </summary>
		public void WizardMachineIpSettingControlLoaded()
		{
			// Runs the same preparation as the Shown hook and then starts the first IP scan with
			// the chosen PC address.
			WizardMachineIpSettingControlShown();
			AcquireIpList();
		}
		/// <summary>
		/// ウィザードのIP設定画面が表示された時に呼び出される
		/// </summary>
		public void WizardMachineIpSettingControlShown()
		{
			ModelFacade.StartIpSetting();
			// Restores the saved NIC choice. Example: with PC addresses [A, B] and B saved, index
			// 1 is chosen; if the saved address is missing, index 0 is chosen; if the list is
			// empty, -1 is chosen, and AcquireIpList then does nothing.
			int ipaddressIndex = PcIpAdresses.IndexOf(RegistryManager.SelectedNIC);
			//PC IPアドレスリストが1つもない場合　
			if (PcIpAdresses.Count == 0)
				SelectedPcIpIndex = -1;
			//保存されているPC IPアドレスを設定ファイルから読み込めなかった場合
			else if (ipaddressIndex == -1)
				SelectedPcIpIndex = 0;
			else
				SelectedPcIpIndex = ipaddressIndex;
			// PcIpAdresses is re-announced because the PC address list may have changed since the
			// page was last shown.
			RaisePropertyChanged(() => PcIpAdresses);

			SelectedGoodIpIndex = -1;
			SelectedBadIpIndex = -1;
		}
		/// <summary>
		/// ウィザードのIP設定画面が非表示画面になる時に呼ばれます
		/// </summary>
		public void WizardMachineIpSettingControlHided()
		{
			// The unit selection is cleared before IP setting ends, so no unit stays selected on a
			// page that is no longer active.
			SelectedGoodIpIndex = -1;
			SelectedBadIpIndex = -1;
			ModelFacade.EndIpSetting();
		}
		/// <summary>
		/// ユニットIP一覧の選択状態が変更したらユニットのLEDの点滅状態更新
		/// </summary>
		public void WizardMachineIpSelectionChanged()
		{
			if (_AcquiredPcIp == null)
				return;

			// Every blinking UDP-capable unit in both lists is switched off first, and then only
			// the selected unit is set blinking, so at most the selected unit ends up blinking.
			foreach (var unit in GoodIps.Where(unit => unit.IsLedBlinking && unit.CanUdpCommunication))
				ModelFacade.BeginUdpBlinkLed(_AcquiredPcIp, unit.MacAddress, false);

			foreach (var unit in BadIps.Where(unit => unit.IsLedBlinking && unit.CanUdpCommunication))
				ModelFacade.BeginUdpBlinkLed(_AcquiredPcIp, unit.MacAddress, false);

			MachineEntity entity = null;
			if (SelectedGoodIpIndex != -1)
				entity = GoodIps[SelectedGoodIpIndex];
			else if (SelectedBadIpIndex != -1)
				entity = BadIps[SelectedBadIpIndex];

            if ((entity != null) && entity.CanUdpCommunication)
                ModelFacade.BeginUdpBlinkLed(_AcquiredPcIp, entity.MacAddress, true);
		}
		/// <summary>
		/// IPアドレスリストを取得
		/// </summary>
		public void AcquireIpList()
		{
			// Without a chosen PC address no scan starts, and _AcquiredPcIp keeps its previous
			// value.
			if (SelectedPcIpIndex == -1)
				return;

			// The choice is saved so that the next visit to the page preselects the same address.
			RegistryManager.SelectedNIC = PcIpAdresses[SelectedPcIpIndex];
			_AcquiredPcIp = PcIpAdresses[SelectedPcIpIndex];

			Action afterLedCtrl = () =>
			{
				ModelFacade.BeginGettingUnitIPList(_AcquiredPcIp);
			};

			// Clearing the selection raises an LED-off transaction when a UDP-capable unit is
			// blinking; the rescan is then deferred until that completes so the two UDP
			// operations do not overlap.
			bool ledOffPending = (SelectedGoodIpIndex != -1 || SelectedBadIpIndex != -1)
				&& GoodIps.Concat(BadIps).Any(unit => unit.IsLedBlinking && unit.CanUdpCommunication);
			if (ledOffPending)
				_afterLedCtrl = afterLedCtrl;
			SelectedGoodIpIndex = -1;
			SelectedBadIpIndex = -1;
			if (!ledOffPending)
				afterLedCtrl();
		}
		/// <summary>
		/// 入力されたIP情報をユニットに設定するメソッドを実行する。
		/// </summary>
		public void SendIpSettingToUnit()
		{
			// Cleared before sending, which prevents a second send and lets Next on page 0 be
			// enabled again.
			IsSendIpConfigurationEnabled = false;
			ModelFacade.SendIpSetting();
		}

		/// <summary>
		/// IPアドレスリストからユニットを削除
		/// </summary>
		public void DeleteUnitFromIpList()
		{
			MachineEntity entity = null;
			if (SelectedGoodIpIndex != -1)
				entity = GoodIps[SelectedGoodIpIndex];
			else if (SelectedBadIpIndex != -1)
				entity = BadIps[SelectedBadIpIndex];

			DeleteSpeakerUnit(entity);
		}

		/// <summary>
		/// IP設定ダイアログを表示
		/// </summary>
		public void ShowChangeIpSetting()
		{
			// With no selection the dialog is not opened.
			MachineEntity entity;
			if (SelectedGoodIpIndex != -1)
				entity = GoodIps[SelectedGoodIpIndex];
			else if (SelectedBadIpIndex != -1)
				entity = BadIps[SelectedBadIpIndex];
			else
				return;

			// The dialog is prefilled with the selected unit's current MAC address, host address,
			// subnet mask and gateway.
			this.IPSettingDialogViewModel.Reset(entity.MacAddress, entity.HostAddress, entity.SubnetMask, entity.DefaultGateway);
			this.Messenger.Raise(new TransitionMessage(this.IPSettingDialogViewModel, AppConstant.MESSAGE_KEY_TRANSITION_IP_SETTING_DIALOG));
		}

		/// <summary>
		/// ユニット追加用ダイアログを表示し、閉じたら<see cref="OnAddUnitClosed"/>を実行します
		/// </summary>
		public void ShowAddUnit()
		{
			// The dialog is cleared, then shown, and OnAddUnitClosed runs as soon as Raise
			// returns, reading whatever result the dialog view model holds at that point.
			this.AddUnitDialogViewModel.Reset();
			this.Messenger.Raise(new TransitionMessage(this.AddUnitDialogViewModel, AppConstant.MESSAGE_KEY_TRANSITION_ADD_UNIT_DIALOG));
			OnAddUnitClosed();
		}

		/// <summary>
		/// ユニットID設定ダイアログを表示します（このビューモデルのユニット名と[OK]の処理を使います）
		/// </summary>
		public void ShowUnitIdSetting()
		{
			// This instance is passed as the dialog's view model, so the dialog works on UnitNames
			// and SelectedUnitNameIndex of the current selection.
			this.Messenger.Raise(new TransitionMessage(this, AppConstant.MESSAGE_KEY_TRANSITION_UNIT_ID_SETTING_DIALOG));
		}

		/// <summary>
		/// UDP検索をキャンセルさせるメッセージを送る
		/// </summary>
		private void CancelUdpScanning()
		{
			// Called by the progress dialog's Stop button during UDP scanning.
			ModelFacade.TerminateGettingUnitIPList();
		}

		/// <summary>
		/// ユニットIDリストから削除
		/// </summary>
		public void DeleteUnitFromUnitIdList()
		{
			MachineEntity entity = null;
			if (SelectedGoodUnitIdIndex != -1)
				entity = GoodUnitIds[SelectedGoodUnitIdIndex];
			else if (SelectedBadUnitIdIndex != -1)
				entity = BadUnitIds[SelectedBadUnitIdIndex];

			DeleteSpeakerUnit(entity);
		}

		/// <summary>
		/// 指定したIDを送信する
		/// </summary>
		public void SendUnitId()
		{
			// Disabling first blocks a repeated send and re-enables Next on page 2 once the other
			// conditions hold.
			IsSendUnitIdEnabled = false;
			ModelFacade.BeginSendUnitIdSetting();
		}
		/// <summary>
		/// LED点滅指示送信
		/// </summary>
		public void BlinkLed()
		{
			MachineEntity entity = null;
			if (SelectedGoodUnitIdIndex != -1)
				entity = GoodUnitIds[SelectedGoodUnitIdIndex];
			else if (SelectedBadUnitIdIndex != -1)
				entity = BadUnitIds[SelectedBadUnitIdIndex];
			if (entity != null)
			{
				// Toggles the LED: a blinking unit is switched off and any other unit is switched
				// on.
				var ctrl = entity.IsLedBlinking ? ALControlLibIF.ControlLed.Off : ALControlLibIF.ControlLed.On;
				ModelFacade.BeginBlinkLed(entity.HostAddress, ctrl);
			}
		}

		/// <summary>
		/// ユニットID設定ダイアログの[OK]が押された
		/// </summary>
		public void OnUnitIDSettingDialogOkButtonClicked()
		{
			// If no unit name was picked in the dialog, no ID is assigned.
			if (SelectedUnitNameIndex == -1)
				return;

			MachineEntity entity = null;
			if (SelectedGoodUnitIdIndex != -1)
				entity = GoodUnitIds[SelectedGoodUnitIdIndex];
			else if (SelectedBadUnitIdIndex != -1)
				entity = BadUnitIds[SelectedBadUnitIdIndex];
			if (entity != null)
			{
				// The index is applied to the filtered UnitNames as they stand now. Example: if
				// two names match the unit's IsMain flag, index 1 picks the second of those two.
				// Setting IsSendUnitIdEnabled then keeps Next on page 2 disabled until SendUnitId
				// runs.
				ModelFacade.SetUnitId(entity.ID, this.UnitNames.ToArray()[SelectedUnitNameIndex]);
				IsSendUnitIdEnabled = true;
			}
		}
		#endregion

	}
}
