/*
 * Runs the communication dialog between the PC and its units. Reset fixes the dialog's direction
 * and clears state, and OnLoaded then starts a sync check (None, UnitToPc) or a bulk upload
 * (PcToUnit). Each finished transaction comes back through ModelFacade.TransactionComplete to
 * OnEndSyncCheck, OnEndSync or OnError, and when a Begin call returns true the matching end
 * handler runs at once. SyncComplete sets _isFinished once no mismatch remains, and OnUnloaded
 * uses it to choose between going online and closing the connection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Livet;
using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.Windows;

using Microsoft.Practices.Prism.Events;

using MELDARIA.ALControlLib.Entities;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;
using MELDARIA.ALControlLib.MainControlProcessorSection;


using MELDARIA.WpfLib.Common;

using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.ViewModels
{
    internal sealed class CommunicationDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Index highlighted in CommunicationUnitStateList; -1 means no unit row is selected, which
        /// also happens whenever a detail is picked.
        /// </summary>
        private int _selectedUnitIndex = -1;
        private int _selectedDetailIndex = -1;
        /// <summary>
        /// Direction the user has currently chosen, pushed onto every unit; unlike _direction it
        /// can change while the dialog is open.
        /// </summary>
        private CommunicationEntityBase.DirectionKind _directionSelection = CommunicationEntityBase.DirectionKind.None;
        private Visibility _cancelButtonVisibility = Visibility.Visible;
        private Visibility _finishButtonVisibility = Visibility.Hidden;
        private Visibility _refreshButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// Direction the dialog was opened with, set only by Reset; it picks the workflow in
        /// OnLoaded, OnEndSyncCheck and OnUnloaded.
        /// </summary>
        private CommunicationEntityBase.DirectionKind _direction = CommunicationEntityBase.DirectionKind.None;
        /// <summary>
        /// Set only by SyncComplete and cleared by Reset; OnUnloaded goes online only when it is
        /// true.
        /// </summary>
        private bool _isFinished;
        private bool _isDirectionSelectionEnabled = true;
        /// <summary>
        /// True after the user declines the bulk-download confirmation; while it is set,
        /// UnsubscribeEvents leaves every handler attached, and a failing BulkDownloading
        /// completion clears it and detaches them itself. OnUnloaded flips it for an unfinished
        /// UnitToPc dialog.
        /// </summary>
        private bool _bulkCanncel;
        /// <summary>
        /// Last unit index that was not -1; it survives selecting a detail, so the detail list and
        /// the title keep referring to that unit. Example: choose unit 2, then detail 0, and
        /// SelectedUnitIndex becomes -1 while this stays 2.
        /// </summary>
        private int _selectedUnitIndexActual = -1;
        private ViewModelCommand _refreshCommand;

        public ReadOnlyObservableCollection<CommunicationUnitEntity> CommunicationUnitStateList
        {
            // Read from ModelFacade.ProjectEntity on every access, so a property-changed
            // notification makes the view fetch the current project's list.
            get { return ModelFacade.ProjectEntity.CommunicationUnitStateList; }
        }

        public ReadOnlyObservableCollection<CommunicationDetailEntity> CommunicationDetailStateList
        {
            get
            {
                // Any exception, such as an index past the end of the unit list or a missing list,
                // yields null, so the view shows no details instead of failing.
                try
                {
                    if (_selectedUnitIndexActual == -1)
                        return null;

                    return CommunicationUnitStateList[_selectedUnitIndexActual].Details;
                }
                catch
                {
                    return null;
                }
            }
        }

        public int SelectedUnitIndex
        {
            get { return _selectedUnitIndex; }
            set
            {
                if (_selectedUnitIndex == value) return;

                _selectedUnitIndex = value;
                // Setting -1 keeps _selectedUnitIndexActual, so the detail list stays as it is;
                // only a real unit index switches it.
                if (_selectedUnitIndex != -1)
                {
                    _selectedUnitIndexActual = _selectedUnitIndex;
                    RaisePropertyChanged(() => CommunicationDetailStateList);

                }
                // A unit selection always drops the detail selection; the backing field is written
                // directly and announced below.
                _selectedDetailIndex = -1;

                RaisePropertyChanged(() => SelectedUnitIndex);
                RaisePropertyChanged(() => SelectedDetailIndex);
                RaisePropertyChanged(() => DirectionSelectionTitle);
                RaisePropertyChanged(() => DirectionSelection);
                
            }
        }

        public int SelectedDetailIndex
        {
            get { return _selectedDetailIndex; }
            set
            {
                if (_selectedDetailIndex == value) return;

                _selectedDetailIndex = value;
                // Picking a detail deselects the unit row, so only one list shows a selection,
                // while _selectedUnitIndexActual is kept and the details still belong to that
                // unit.
                if (_selectedDetailIndex != -1)
                    _selectedUnitIndex = -1;

                RaisePropertyChanged(() => SelectedUnitIndex);
                RaisePropertyChanged(() => SelectedDetailIndex);
                RaisePropertyChanged(() => DirectionSelectionTitle);
                RaisePropertyChanged(() => DirectionSelection);
            }
        }

        public bool IsDirectionSelectionEnabled
        {
            // Direction can be chosen only in a dialog opened with None (the sync check). PcToUnit
            // and UnitToPc dialogs keep it disabled whatever the flag says.
            get { return _direction == CommunicationEntityBase.DirectionKind.None && _isDirectionSelectionEnabled; }
            set
            {
                if (_isDirectionSelectionEnabled == value) return;

                _isDirectionSelectionEnabled = value;
                RaisePropertyChanged(() => IsDirectionSelectionEnabled);
                // CanRefresh reads this property, so the command's enabled state is re-evaluated.
                RefreshCommand.RaiseCanExecuteChanged();
            }
        }

        public string DirectionSelectionTitle
        {
            get
            {
                // Null while no unit has been chosen since Reset.
                if (_selectedUnitIndexActual == -1)
                    return null;

                // Guards against a stored index left past the end of a shorter list; for example,
                // index 3 with three units returns null.
                if (CommunicationUnitStateList == null || CommunicationUnitStateList.Count <= _selectedUnitIndexActual)
                    return null;

                // With no detail selected the title is the unit name; otherwise it is "unit -
                // detail", taken from the detail list of the same unit.
                var unit = CommunicationUnitStateList[_selectedUnitIndexActual];

                // Unit
                if (SelectedDetailIndex == -1)
                    return unit.UnitName;
                
                // Detail
                var detail = CommunicationDetailStateList[SelectedDetailIndex].Detail;
                var detailName = string.Empty;

                switch (detail)
                {
                    // 現在データ
                    case CommunicationDetailEntity.DetailKind.Current:
                        detailName = UIResources.DialogCommunicationDetailCurrent;
                        break;

                    // 静的データ
                    case CommunicationDetailEntity.DetailKind.StaticData:
                        detailName = UIResources.DialogCommunicationDetailStaticData;
                        break;

                    // システムデータ
                    case CommunicationDetailEntity.DetailKind.SystemData:
                        detailName = UIResources.DialogCommunicationDetailSystemData;
                        break;

                    // プリセットデータ
                    default:
                        // Preset kinds are numbered from one by adding one to the enum value, so a
                        // value of 4 is shown as 5.
                        var detailID = (int)detail + 1;
                        detailName = string.Format(UIResources.DialogCommunicationDetailPreset, detailID.ToString());
                        break;
                }

                return string.Format("{0} - {1}", unit.UnitName, detailName);
            }
        }

        public CommunicationEntityBase.DirectionKind DirectionSelection
        {
            get { return _directionSelection; }
            set
            {
                if (_directionSelection == value)
                    return;

                // Switching to UnitToPc is refused while the system configuration mismatches. The
                // previous value is kept, and no unit is changed.
                if(value == CommunicationEntityBase.DirectionKind.UnitToPc && 
                    ModelFacade.HasSystemConfigurationMismatch()) {
                    var m = new ConfirmationMessage(MessageResources.ErrorSystemConfigurationMismatch,
                        UIResources.AppTitle, MessageBoxImage.Exclamation, System.Windows.MessageBoxButton.OK, "ConfirmationDialog");
                    Messenger.Raise(m);
                    return;
                }

                // The new direction goes onto every unit before it is stored, so the units follow
                // the selection; Reset's switch to None clears them the same way unless the
                // selection is already None.
                foreach (var unit in CommunicationUnitStateList)
                {
                    unit.Direction = value;
                }

                _directionSelection = value;

                RaisePropertyChanged(() => DirectionSelection);
                // CanRefresh depends on the direction, so the refresh command's enabled state is
                // re-evaluated.
                RefreshCommand.RaiseCanExecuteChanged();
            }
        }

        public Visibility CancelButtonVisibility
        {
            get { return _cancelButtonVisibility; }
            set
            {
                if (_cancelButtonVisibility == value) return;

                _cancelButtonVisibility = value;
                RaisePropertyChanged(() => CancelButtonVisibility);
            }
        }

        public Visibility FinishButtonVisibility
        {
            get { return _finishButtonVisibility; }
            set
            {
                if (_finishButtonVisibility == value) return;

                _finishButtonVisibility = value;
                RaisePropertyChanged(() => FinishButtonVisibility);
            }
        }

        /// <summary>
        /// Collapsed after Reset, shown when a sync check opened with None finds mismatches, and
        /// hidden by SyncComplete.
        /// </summary>
        public Visibility RefreshButtonVisibility
        {
            get { return _refreshButtonVisibility; }
            set
            {
                if (_refreshButtonVisibility == value) return;

                _refreshButtonVisibility = value;
                RaisePropertyChanged(() => RefreshButtonVisibility);
            }
        }

        public ViewModelCommand RefreshCommand
        {
            get
            {
                // Created on first use and reused after that; DirectionSelection and
                // IsDirectionSelectionEnabled raise its CanExecuteChanged because CanRefresh reads
                // both.
                if (_refreshCommand == null)
                {
                    _refreshCommand = new ViewModelCommand(OnRefresh, CanRefresh);
                }
                return _refreshCommand;
            }
        }

        #region Constructor
        public CommunicationDialogViewModel()
        {
        }
        #endregion

        #region Event
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // Transaction completions and changes to the transaction list reach this view model
            // only after this subscription.
            ModelFacade.TransactionComplete += OnTransactionComplete;
            GetEvent<TransactionChangedEvent>().Subscribe(OnTransactionChanged);
        }
        protected sealed override void UnsubscribeEvents()
        {
            // While _bulkCanncel is set nothing is detached, not even the base class's handlers;
            // the failing BulkDownloading branch of OnTransactionComplete detaches them later
            // through UnsubscribeBaseEvents.
            if (!_bulkCanncel)
            {
                base.UnsubscribeEvents();
                ModelFacade.TransactionComplete -= OnTransactionComplete;
                GetEvent<TransactionChangedEvent>().Unsubscribe(OnTransactionChanged);
            }
        }

        private void OnTransactionChanged(TransactionChangedPayload payload)
        {
            // Direction selection is disabled while a Synchronization, BulkUploading or
            // BulkDownloading transaction is listed, and it is enabled again once none is; other
            // transaction types do not affect it.
            var transaction = Infrastructure.Common.TransactionManager.Instance.TransactionList;
            bool isLongTransactionPending =
                transaction.Contains(TransactionTypeENUM.Synchronization) ||
                transaction.Contains(TransactionTypeENUM.BulkUploading) ||
                transaction.Contains(TransactionTypeENUM.BulkDownloading);

            IsDirectionSelectionEnabled = !isLongTransactionPending;
        }

        public void Reset(CommunicationEntityBase.DirectionKind direction)
        {
            // Communication is started before any state is cleared; OnUnloaded calls
            // EndCommunication as the matching step.
            ModelFacade.StartCommunication();

            _direction = direction;
            _isFinished = false;
            _bulkCanncel = false;
            // Selection fields are written directly, with no notifications; the
            // RaisePropertyChanged calls at the end announce them together.
            _selectedUnitIndex = -1;
            _selectedDetailIndex = -1;
            _selectedUnitIndexActual = -1;

            // When the flag is already true this raises nothing, so IsDirectionSelectionEnabled is
            // announced again below, since the new _direction may have changed its result.
            IsDirectionSelectionEnabled = true;

            DirectionSelection = CommunicationEntityBase.DirectionKind.None;
            FinishButtonVisibility = Visibility.Hidden;
            RefreshButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Visible;

            RaisePropertyChanged(() => IsDirectionSelectionEnabled);
            RaisePropertyChanged(() => DirectionSelectionTitle);
            RaisePropertyChanged(() => CommunicationUnitStateList);
            RaisePropertyChanged(() => CommunicationDetailStateList);
            RaisePropertyChanged(() => SelectedUnitIndex);
            RaisePropertyChanged(() => SelectedDetailIndex);
        }

        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // Selecting the first unit sets _selectedUnitIndexActual to 0, so the title and the
            // detail list show that unit before any transaction result arrives.
            SelectedUnitIndex = 0;

            switch (_direction)
            {
                // 同期確認
                case CommunicationEntityBase.DirectionKind.None:
                    // A dialog opened with None starts with PcToUnit selected and then checks
                    // synchronization; OnEndSyncCheck decides whether to refresh at once.
                    DirectionSelection = CommunicationEntityBase.DirectionKind.PcToUnit;
                    if(ModelFacade.BeginSynchronizeCheck())
                        OnEndSyncCheck();
                    break;

                case CommunicationEntityBase.DirectionKind.PcToUnit:
                    DirectionSelection = CommunicationEntityBase.DirectionKind.PcToUnit;
                    // PcToUnit skips the sync check and uploads everything straight away.
                    if(ModelFacade.BeginBulkUpload())
                        OnEndSync();
                    break;

                case CommunicationEntityBase.DirectionKind.UnitToPc:
                    DirectionSelection = CommunicationEntityBase.DirectionKind.UnitToPc;
                    // UnitToPc also checks first; OnEndSyncCheck asks for confirmation and then
                    // starts the bulk download.
                    if (ModelFacade.BeginSynchronizeCheck())
                        OnEndSyncCheck();
                    break;
            }
        }

        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();
            // EndCommunication runs on every unload, finished or not, matching the
            // StartCommunication call in Reset.
            ModelFacade.EndCommunication();

            // An unfinished dialog closes the connection and stays offline; only a dialog that
            // reached SyncComplete sets IsOnline and publishes ConnectionChangedEvent with true.
            if (!_isFinished)
            {
                ModelFacade.BeginCloseConnection();
                // For an unfinished UnitToPc dialog the flag is flipped: false after a declined
                // confirmation and true otherwise. The BulkDownloading failure branch of
                // OnTransactionComplete reads the result.
                if (_direction == CommunicationEntityBase.DirectionKind.UnitToPc)
                {
                    if (_bulkCanncel == false)
                    {
                        _bulkCanncel = true;
                    }
                    else
                    {
                        _bulkCanncel = false;
                    }
                }
                return;
            }
            ModelFacade.IsOnline = true;
            GetEvent<ConnectionChangedEvent>().Publish(true);
        }

        private void OnTransactionComplete(uint transactionID, uint transactionType, int result)
        {
            // The handler body is posted through WpfUtility.BeginInvoke. A result of 0 counts as
            // success and any other value as failure, and transaction types not listed are
            // ignored.
            WpfUtility.BeginInvoke(() =>
            {
                var isTransactionSuccess = result == 0;

                switch (transactionType)
                {
                    // 内部状態同期
                    case (int)TransactionTypeENUM.SynchronizeChecking:
                        if (isTransactionSuccess)
                            OnEndSyncCheck();
                        else
                            OnError();
                        break;

                    // データアップロード
                    case (int)TransactionTypeENUM.Synchronization:
                    // Synchronization and BulkUploading share one path: success checks for
                    // remaining mismatches, and failure closes the dialog.
                    case (int)TransactionTypeENUM.BulkUploading:
                        if (isTransactionSuccess)
                            OnEndSync();
                        else
                            OnError();
                        break;

                    // データダウンロード
                    case (int)TransactionTypeENUM.BulkDownloading:
                        if (isTransactionSuccess)
                        {
                            OnEndSync();
                        }
                        else
                        {
                            OnError();
                            // With _bulkCanncel set, the flag is cleared, the base and own
                            // handlers are detached here directly, and ModelFacade.CreateProject
                            // is called.
                            if (_bulkCanncel == true)
                            {
                                _bulkCanncel = false;
                                UnsubscribeBaseEvents();
                                ModelFacade.TransactionComplete -= OnTransactionComplete;
                                GetEvent<TransactionChangedEvent>().Unsubscribe(OnTransactionChanged);
                                ModelFacade.CreateProject();
                            }
                        }
                        break;
                }
            });
        }

        private void OnEndSyncCheck()
        {
            // Both lists are announced again, so the view picks up the states the check produced.
            RaisePropertyChanged(() => CommunicationUnitStateList);
            RaisePropertyChanged(() => CommunicationDetailStateList);

            switch (_direction)
            {
                // 同期確認
                case CommunicationEntityBase.DirectionKind.None:
                    // Without mismatches the refresh runs at once; otherwise the refresh button is
                    // shown and the user starts it through RefreshCommand.
                    var noMismatch = !ModelFacade.IsNeedSync();
                    if (noMismatch)
                        OnRefresh();
                    else
                        RefreshButtonVisibility = Visibility.Visible;
                    break;

                case CommunicationEntityBase.DirectionKind.PcToUnit:
                    break;

                case CommunicationEntityBase.DirectionKind.UnitToPc:
                    {
                        // A decline means ConfirmDownlad has already closed the dialog and set
                        // _bulkCanncel; the project is recreated and no download starts.
                        if (!ConfirmDownlad(true))
                        {
                            ModelFacade.CreateProject();
                            break;
                        }
                        var success = ModelFacade.BeginBulkDownload();
                        if (success)
                            OnEndSync();
                    }
                    break;
            }
        }

        private void OnEndSync()
        {
            RaisePropertyChanged(() => CommunicationUnitStateList);
            RaisePropertyChanged(() => CommunicationDetailStateList);

            // Completion needs IsNeedSync to report nothing left; otherwise the dialog stays
            // unfinished with its buttons unchanged.
            var noMismatch = !ModelFacade.IsNeedSync();
            if (noMismatch)
                SyncComplete();
        }

        private void OnError()
        {
            // Failures and declined confirmations end the dialog by raising a Livet window close
            // action.
            var message = new WindowActionMessage("WindowsActionMessage", WindowAction.Close);
            Messenger.Raise(message);
        }

        private void SyncComplete()
        {
            // _isFinished makes OnUnloaded mark the connection online instead of closing it.
            _isFinished = true;

            // Direction can no longer be changed, which also disables the refresh command through
            // CanRefresh.
            IsDirectionSelectionEnabled = false;

            // 完了ボタンを有効にする
            FinishButtonVisibility = Visibility.Visible;
            RefreshButtonVisibility = Visibility.Hidden;

            // キャンセルボタンを無効にする
            CancelButtonVisibility = Visibility.Hidden;
        }

        private void OnRefresh()
        {
            // Only a UnitToPc refresh needs confirmation; a declined one has already closed the
            // dialog, so nothing is started.
            if (DirectionSelection == CommunicationEntityBase.DirectionKind.UnitToPc && !ConfirmDownlad(false))
                return;

            // On true, OnEndSync runs now; a Synchronization completion event is handled by
            // OnTransactionComplete.
            var success = ModelFacade.BeginSynchronize();
            if (success)
                OnEndSync();
        }

        private bool CanRefresh()
        {
            // Refresh is never offered while the direction is None; a sync check (opened with None)
            // refreshes by itself when nothing mismatches.
            return DirectionSelection != CommunicationEntityBase.DirectionKind.None && IsDirectionSelectionEnabled;
        }

        /// <summary>
        /// Returns false only when the user declines, after the dialog has been closed. The bulk
        /// path asks only on a mismatch and marks _bulkCanncel, while the refresh path also warns
        /// or informs that simulation results will be deleted when ReceiveSteeringInfo is true.
        /// </summary>
        private bool ConfirmDownlad(bool isBulk)
        {
            if (isBulk)
            {
                // 機器構成情報の差分確認
                if (ModelFacade.HasMismatch())
                {
                    var confirmation = new ConfirmationMessage(MessageResources.InfoDataMismatch,
                        UIResources.AppTitle, MessageBoxImage.Exclamation, MessageBoxButton.YesNo, "ConfirmationDialog");
                    var response = Messenger.GetResponse(confirmation);
                    // A null response, as from a dialog closed without a choice, counts as No.
                    if (response.Response == null || response.Response.Value == false)
                    {
                        _bulkCanncel = true;
                        OnError();
                        return false;
                    }
                }
            }
            else
            {                
                // 機器構成情報の差分確認
                if (ModelFacade.HasMismatch())
                {
                    string message;
                    // When steering info was received, the warning also says that simulation
                    // results will be deleted.
                    if (ModelFacade.ReceiveSteeringInfo())
                        message = string.Format("{0}\r\n{1}", MessageResources.InfoDataMismatch, MessageResources.InfoDeleteSimulationResult);
                    else
                        message = MessageResources.InfoDataMismatch;

                    var confirmation = new ConfirmationMessage(message,
                        UIResources.AppTitle, MessageBoxImage.Exclamation, MessageBoxButton.YesNo, "ConfirmationDialog");
                    var response = Messenger.GetResponse(confirmation);

                    if (response.Response == null || response.Response.Value == false)
                    {
                        OnError();
                        return false;
                    }
                    return true;
                }
                // シミュレーション情報の消去が行われることを通知
                if (ModelFacade.ReceiveSteeringInfo())
                {
                    // Without a mismatch no confirmation is needed, but the deletion of simulation
                    // results is still announced before the refresh proceeds.
                    var information = new InformationMessage(MessageResources.InfoDeleteSimulationResult,
                        UIResources.AppTitle, MessageBoxImage.Exclamation, "InformationDialog");
                    Messenger.Raise(information);
                }
            }
            return true;
        }
        private void UnsubscribeBaseEvents()
        {
            // Calls the base implementation directly, bypassing the override's _bulkCanncel check.
            base.UnsubscribeEvents();
        }
        #endregion
    }
}
