/*
 * View model for the impediment log dialog. It holds the search criteria bound from the view
 * (year, month, day, impediment ID, mode, stack, speaker and a search type) and turns them into a
 * SearchImpLogFactor for ModelFacade.SearchImpedimentLog. It exposes the log collection the
 * facade's project entity holds. OnLoaded starts the log through the facade, builds the day list
 * and runs a first search, and OnUnloaded ends the log. Export and delete run through Livet
 * listener commands once the view's save dialog or confirmation returns, while Prism events close
 * the window when the project goes away and show or clear a progress view model during log export.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;

using Microsoft.Practices.Prism.Events;

using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;

namespace MELDARIA.ALControl.ViewModels
{
    //------------------------------------------------------------------------------
    /// <summary>	ログ表示用ダイログのビューモデルクラス。 </summary>
    //------------------------------------------------------------------------------
    internal sealed class ErrorLogDialogViewModel : ViewModelBase
    {
        //--------------------------------------------------------------------------
        /// <summary>	初期表示年を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        int _searchYear = DateTime.Now.Year;

        //--------------------------------------------------------------------------
        /// <summary>	初期表示月を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        int _searchMonth = DateTime.Now.Month;

        //--------------------------------------------------------------------------
        /// <summary>	初期表示日を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        int _searchDay = DateTime.Now.Day;

        //--------------------------------------------------------------------------
        /// <summary>	初期表示ID番号を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        int _searchImpedimentID = 1;

        //--------------------------------------------------------------------------
        /// <summary>	読み込み状態の情報を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        private ViewModelBase _progress;

        //--------------------------------------------------------------------------
        /// <summary>	保存コードを処理するコマンドを得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        ListenerCommand<SavingFileSelectionMessage> _exportCommand;

        //--------------------------------------------------------------------------
        /// <summary>	アイテムを削除するコマンドを得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        ListenerCommand<ConfirmationMessage> _removeCommand;

        //--------------------------------------------------------------------------
        /// <summary>	日付一覧を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        ReadOnlyCollection<int> _days;

        //--------------------------------------------------------------------------
        /// <summary>	スタック一覧を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        ReadOnlyCollection<StackEntity> _stacks;

        //--------------------------------------------------------------------------
        /// <summary>	スピーカー一覧を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        ReadOnlyCollection<SecuritySpeakerEntity> _speakers;

        //--------------------------------------------------------------------------
        /// <summary>	log検索種別を得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        int _searchType;

        //--------------------------------------------------------------------------
        /// <summary>	インピーダンスモードを得るプロパティ。 </summary>
        //--------------------------------------------------------------------------
        int _searchImpedimentMode;

        //--------------------------------------------------------------------------
        /// <summary>	検索スタックを得るプロパティ </summary>
        //--------------------------------------------------------------------------
        StackEntity _searchStack;

        //--------------------------------------------------------------------------
        /// <summary>	検索スピーカーを得るプロパティ </summary>
        //--------------------------------------------------------------------------
        SecuritySpeakerEntity _searchSpeaker;


        //--------------------------------------------------------------------------
        /// <summary>
        /// 	進捗表示用のビューモデルを得るプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public ViewModelBase Progress
        {
            get { return _progress; }
            private set
            {
                // The reference check skips the change notification when the same view model, or
                // null, is assigned again.
                if (_progress == value)
                {
                    return;
                }
                this._progress = value;
                this.RaisePropertyChanged(() => Progress);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	保存コードを処理するコマンドを得るプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public ListenerCommand<SavingFileSelectionMessage> ExportCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding receives the
                // same instance wired to Export.
                if (_exportCommand == null)
                {
                    _exportCommand = new ListenerCommand<SavingFileSelectionMessage>(Export);
                }
                return _exportCommand;
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	アイテムを削除するコマンドを得るプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public ListenerCommand<ConfirmationMessage> RemoveCommand
        {
            get
            {
                // Like ExportCommand, the command is created once on first access and wired to
                // Remove.
                if (_removeCommand == null)
                {
                    _removeCommand = new ListenerCommand<ConfirmationMessage>(Remove);
                }
                return _removeCommand;
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        ///  ログ一覧（表示用）を得るプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public ReadOnlyObservableCollection<ImpedimentEntity> ImpedimentEntities
        {
            // The value is read from the facade on every get with no copy kept here. A change
            // notification for this property therefore makes bindings pick up whatever collection
            // the project entity holds at that moment.
            get { return ModelFacade.ProjectEntity.ImpedimentLog; }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// ログが存在するか否か。
        /// </summary>
        //--------------------------------------------------------------------------
        public bool IsLogExist
        {
            get { 
                // The value is computed on each read and nothing notifies for it automatically.
                // UpdateList and the ImpedimentLogChanged handler raise its notification
                // explicitly. A null collection counts as having no log.
                return (ImpedimentEntities != null && ImpedimentEntities.Count > 0);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        ///  日付一覧を得るプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public ReadOnlyCollection<int> Days
        {
            get { return _days; }
            private set
            {
                if (_days == value)
                {
                    return;
                }
                // Days is only ever replaced by UpdateDays with a new collection. A rebuilt list
                // with equal contents is still a new instance, so the reference check lets the
                // notification through.
                this._days = value;
                this.RaisePropertyChanged(() => Days);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	スタック一覧を得るプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public ReadOnlyCollection<StackEntity> Stacks
        {
            get { return _stacks; }
            private set
            {
                if (_stacks == value)
                {
                    return;
                }
                this._stacks = value;
                this.RaisePropertyChanged(() => Stacks);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// スピーカー一覧を得るプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public ReadOnlyCollection<SecuritySpeakerEntity> Speakers
        {
            get { return _speakers; }
            private set
            {
                if (_speakers == value)
                {
                    return;
                }
                this._speakers = value;
                this.RaisePropertyChanged(() => Speakers);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	検索インピーダンス種別を得るかセットするプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public int SearchType
        {
            get { return _searchType; }
            set
            {
                // Changing the type does not rerun the search; OnSearch reads it only when called.
                if (_searchType == value)
                {
                    return;
                }
                this._searchType = value;
                this.RaisePropertyChanged(() => SearchType);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	年を得るかセットするプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public int SearchYear
        {
            get { return _searchYear; }
            set
            {
                if (_searchYear == value)
                {
                    return;
                }
                this._searchYear = value;
                // The new year is stored before UpdateDays runs, so the month length is computed
                // for the new year. For example, moving from a leap year to a common year with
                // month 2 selected shrinks Days from 29 to 28 entries and lowers a selected day 29
                // to 28.
                this.UpdateDays();
                // If UpdateDays clamped the day, the SearchDay notification has already fired
                // before this one.
                this.RaisePropertyChanged(() => SearchYear);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	月を得るかセットするプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public int SearchMonth
        {
            get { return _searchMonth; }
            set
            {
                if (_searchMonth == value)
                {
                    return;
                }
                this._searchMonth = value;
                // The order is the same as for SearchYear. For example, changing the month from 1
                // to 4 with day 31 selected lowers SearchDay to 30 and rebuilds Days as 1 to 30.
                this.UpdateDays();
                this.RaisePropertyChanged(() => SearchMonth);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	日を得るかセットするプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public int SearchDay
        {
            get { return _searchDay; }
            set
            {
                if (_searchDay == value)
                {
                    return;
                }
                // The value is not checked against Days here; only UpdateDays clamps the day, and
                // only when the year or month changes.
                this._searchDay = value;
                this.RaisePropertyChanged(() => SearchDay);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	インピーダンスID番号を得るかセットするプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public int SearchImpedimentID
        {
            get { return _searchImpedimentID; }
            set
            {
                if (_searchImpedimentID == value)
                {
                    return;
                }
                // The value is kept as an int here and narrowed to UInt16 when OnSearch builds the
                // search factor.
                this._searchImpedimentID = value;
                this.RaisePropertyChanged(() => SearchImpedimentID);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	インピーダンスモードを得るかセットするプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public int SearchImpedimentMode
        {
            get { return _searchImpedimentMode; }
            set
            {
                if (_searchImpedimentMode == value)
                {
                    return;
                }
                // Like the impediment ID, the mode is narrowed to UInt16 only in OnSearch.
                this._searchImpedimentMode = value;
                this.RaisePropertyChanged(() => SearchImpedimentMode);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	検索スタックを得るかセットするプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public StackEntity SearchStack
        {
            get { return _searchStack; }
            set
            {
                if (_searchStack == value)
                {
                    return;
                }
                // Null is allowed and makes OnSearch leave StackKey at its default.
                this._searchStack = value;
                this.RaisePropertyChanged(() => SearchStack);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	検索スピーカーを得るかセットするプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public SecuritySpeakerEntity SearchSpeaker
        {
            get { return _searchSpeaker; }
            set
            {
                if (_searchSpeaker == value)
                {
                    return;
                }
                // Null is allowed and makes OnSearch leave SpeakerKey at its default.
                this._searchSpeaker = value;
                this.RaisePropertyChanged(() => SearchSpeaker);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	削除メッセージを得るプロパティ。
        /// </summary>
        //--------------------------------------------------------------------------
        public string DeleteCaption
        {
            get
            {
                // The confirmation text comes from formatting the confirm-remove message template
                // with the displayed-log label as its argument.
                return String.Format(MessageResources.InfoConfirmRemove, UIResources.TextDisplayedLog);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	ログ表示用ダイアログビューモデルクラスのインスタンスを生成する。
        /// </summary>
        //--------------------------------------------------------------------------
        internal ErrorLogDialogViewModel()
        {
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	イベントを購読する。
        /// </summary>
        //--------------------------------------------------------------------------
        protected sealed override void SubscribeEvents()
        {
            // Base subscriptions go first. The three Prism handlers and the facade's
            // ImpedimentLogChanged handler added here are each removed again in UnsubscribeEvents.
            base.SubscribeEvents();
            GetEvent<TransactionChangedEvent>().Subscribe(OnTransactionChanged);
            GetEvent<StackDeletedEvent>().Subscribe(OnStackDeleted);
            GetEvent<ProjectUnloadEvent>().Subscribe(OnProjectUnload);
            // A plain CLR event on the project entity holds a reference to this view model until
            // the matching removal in UnsubscribeEvents.
            ModelFacade.ProjectEntity.ImpedimentLogChanged += new NotifyCollectionChangedEventHandler(ProjectEntity_ImpedimentLogChanged);
        }
        
        //--------------------------------------------------------------------------
        /// <summary>
        /// 	イベントの購読を解除する。
        /// </summary>
        //--------------------------------------------------------------------------
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<TransactionChangedEvent>().Unsubscribe(OnTransactionChanged);
            GetEvent<StackDeletedEvent>().Unsubscribe(OnStackDeleted);
            GetEvent<ProjectUnloadEvent>().Unsubscribe(OnProjectUnload);
            // Removing a new delegate instance works because delegates for the same method on the
            // same target compare equal.
            ModelFacade.ProjectEntity.ImpedimentLogChanged -= new NotifyCollectionChangedEventHandler(ProjectEntity_ImpedimentLogChanged);
        }
         
        //--------------------------------------------------------------------------
        /// <summary>
        /// 	検索アクションを処理する。
        /// </summary>
        //--------------------------------------------------------------------------
        public void OnSearch()
        {
            // Every key field is filled from the current criteria, whatever the search type.
            // KeyKind, set below from SearchType, is what marks the kind of search.
            SearchImpLogFactor searchFactor = new SearchImpLogFactor();
            // The date is built from the three search properties even for non-date searches, so
            // they must form a valid date, or the DateTime constructor throws. The year and month
            // setters clamp SearchDay to keep it within the month.
            searchFactor.DateKey = new DateTime(SearchYear, SearchMonth, SearchDay);
            // The int IDs are cast to the UInt16 keys that the search factor expects.
            searchFactor.ImpedimentKey = (UInt16)SearchImpedimentID;
            searchFactor.ModeKey = (UInt16)SearchImpedimentMode;
            // A null stack or speaker leaves the corresponding key at its default value.
            if (SearchStack != null)
            {
                searchFactor.StackKey = SearchStack.ID;
            }
            if (SearchSpeaker != null)
            {
                searchFactor.SpeakerKey = SearchSpeaker.ID;
            }
            
            // SearchType is reinterpreted as ImpedimentLogSearchID, and each case maps one-to-one
            // onto an ImpLogSearchInfoTypeENUM value; for example, YearMonth becomes DateMonth. A
            // value that matches no case leaves KeyKind as the new factor initialized it.
            ImpedimentLogSearchID searchId = (ImpedimentLogSearchID)SearchType;

            switch (searchId)
            {
                case ImpedimentLogSearchID.All: 
                    searchFactor.KeyKind = (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.All;
                    break;
                case ImpedimentLogSearchID.SpeakerName:
                    searchFactor.KeyKind = (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Speaker;
                    break;
                case ImpedimentLogSearchID.StackName:
                    searchFactor.KeyKind = (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Stack;
                    break;
                case ImpedimentLogSearchID.ImpedimentID:
                    searchFactor.KeyKind = (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Impediment;
                    break;
                case ImpedimentLogSearchID.Mode:
                    searchFactor.KeyKind = (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Mode;
                    break;
                case ImpedimentLogSearchID.Year:
                    searchFactor.KeyKind = (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.DateYear;
                    break;
                case ImpedimentLogSearchID.YearMonth:
                    searchFactor.KeyKind = (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.DateMonth;
                    break;
                case ImpedimentLogSearchID.YearMonthDay:
                    searchFactor.KeyKind = (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.DateDay;
                    break;
            }

            // The search runs on the facade. UpdateList then raises notifications so the view
            // re-reads ImpedimentEntities and IsLogExist.
            ModelFacade.SearchImpedimentLog(searchFactor);
            UpdateList();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	ダイアログが読み込まれたときに呼ばれる。
        /// </summary>
        //--------------------------------------------------------------------------
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // StartImpedimentLog is called before the first OnSearch at the end of this method,
            // and EndImpedimentLog in OnUnloaded pairs with it.
            ModelFacade.StartImpedimentLog();
            // Days is built before SearchDay is reset, so the day list exists for the value being
            // selected. Year and month still hold their values from construction.
            UpdateDays();
            // The day is reset to today's day, which falls inside Days for the initial year and
            // month.
            this.SearchDay = DateTime.Now.Day;
            // The stack and speaker lists are taken from the facade once at load; this class does
            // not refresh them afterwards.
            this.Stacks = ModelFacade.StackEntities;
            this.Speakers = ModelFacade.SecurityEntity.SpeakerLevel;
            // An initial search with the default criteria fills the list when the dialog opens.
            OnSearch();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	ダイアログが解放されたときに呼ばれる。
        /// </summary>
        //--------------------------------------------------------------------------
        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();
            // This ends the impediment log started in OnLoaded.
            ModelFacade.EndImpedimentLog();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	保存コードを処理する。
        /// </summary>
        //--------------------------------------------------------------------------
        private void Export(SavingFileSelectionMessage parameter)
        {
            // Response holds the path chosen in the save dialog and is null when the user cancels,
            // which the check below handles.
            string fileName = parameter.Response;

            if (String.IsNullOrEmpty(fileName))
            {
                return;
            }

            // This only starts the export. Any progress display comes from OnTransactionChanged
            // reacting to the LogExporting transaction type.
            ModelFacade.BeginExportImpedimentLog(fileName);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	選択項目の削除を処理する。
        /// </summary>
        //--------------------------------------------------------------------------
        private void Remove(ConfirmationMessage parameter)
        {
            // Response is a nullable bool: null when the confirmation is dismissed and false when
            // it is declined. Only true goes on to delete.
            if(parameter.Response == null || parameter.Response == false)
            {
                return;
            }
            ModelFacade.DeleteImpedimentLog();
            // The bound list and IsLogExist are refreshed after the deletion.
            UpdateList();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	スタック削除完了通知を受け取ったときに呼ばれる。
        /// <param name="data">スタック削除完了通知ペイロードデータ</param>
        /// </summary>
        //--------------------------------------------------------------------------
        void OnStackDeleted(StackDeletedEvent.Data data)
        {
            // The window closes only when the deletion leaves the project disabled. Otherwise the
            // dialog stays open with its stack list as it was loaded.
            if (!ModelFacade.IsProjectEnabled)
            {
                //ウィンドウを閉じる
                WindowActionMessage msg = new WindowActionMessage("WindowsActionMessage", WindowAction.Close);
                // The close happens only if the message key matches the Livet messenger trigger in
                // the view.
                Messenger.Raise(msg);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	プロジェクトがアンロードされたときに呼ばれる。
        /// <param name="payload">未使用のペイロードデータ</param>
        /// </summary>
        //--------------------------------------------------------------------------
        void OnProjectUnload(object payload)
        {
            //ウィンドウを閉じる
            WindowActionMessage msg = new WindowActionMessage("WindowsActionMessage", WindowAction.Close);
            // An unload always closes the dialog, using the same message key as OnStackDeleted.
            Messenger.Raise(msg);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	トランザクションに応じた進捗ダイアログを表示する。
        /// </summary>
        //--------------------------------------------------------------------------
        void OnTransactionChanged(TransactionChangedPayload payload)
        {
            // The previous type is checked first, so leaving LogExporting clears the progress view
            // before any new one is shown. A change from LogExporting to LogExporting would close
            // the view and then reopen it.
            if (payload.PreviousType == ALControlLibIF.TransactionTypeENUM.LogExporting)
            {
                CloseProgressDialog();
            }

            if (payload.CurrentType == ALControlLibIF.TransactionTypeENUM.LogExporting)
            {
                ShowProgressDialog(MessageResources.InfoProgressLogExporting);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	進捗ダイアログを表示する。
        /// </summary>
        //--------------------------------------------------------------------------
        void ShowProgressDialog(string message)
        {
            // The message is set in the initializer before the assignment, so the Progress
            // notification never exposes a view model without its message.
            Progress = new ProgressControlViewModel()
            {
                Message = message,
            };
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	進捗ダイアログを閉じる。
        /// </summary>
        //--------------------------------------------------------------------------
        void CloseProgressDialog()
        {
            // Null is the state in which no progress is shown.
            Progress = null;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	ＬＯＧ一覧を更新する。
        /// </summary>
        //--------------------------------------------------------------------------
        private void UpdateList()
        {
            // ImpedimentEntities is notified even when the instance has not changed, so bindings
            // fetch the facade's collection again.
            RaisePropertyChanged(() => ImpedimentEntities);
            RaisePropertyChanged(() => IsLogExist);
        }


        //--------------------------------------------------------------------------
        /// <summary>
        /// 	日付一覧を更新する。
        /// </summary>
        //--------------------------------------------------------------------------
        private void UpdateDays()
        {
            // For example, month 2 of a leap year gives 29, so Days becomes 1 to 29 and a
            // SearchDay of 31 is lowered to 29 through its setter, which notifies. SearchYear must
            // be a valid year and SearchMonth between 1 and 12, or DaysInMonth throws.
            int days = DateTime.DaysInMonth(SearchYear, SearchMonth);
            if (SearchDay > days)
            {
                SearchDay = days;
            }
            // A new array-backed collection is built on every call, so the Days setter notifies
            // every time.
            Days = new ReadOnlyCollection<int>(Enumerable.Range(1, days).ToArray());
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 	ログ表示対象データ変更修正を呼ばれる。
        /// <param name="sender">送信オブジェクト</param>
        /// <param name="e">コレクション変更修正イベント引数</param>
        /// </summary>
        //--------------------------------------------------------------------------
        void ProjectEntity_ImpedimentLogChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only IsLogExist needs notifying here; the observable collection itself tells its
            // bindings about item changes.
            this.RaisePropertyChanged(() => IsLogExist);
        }

    }
}
