/*
 * Backs the operation log dialog. The user picks a search kind and keys (date, log ID, stack,
 * speaker, user level), and OnSearch packs them into a SearchLogFactor for ModelFacade; the view
 * then re-reads LogEntities from the project entity. Loading calls ModelFacade.StartOperationLog,
 * fills the day, stack and speaker choices and runs a first search; unloading calls
 * EndOperationLog. Export and delete go through Livet listener commands fed by the view's file and
 * confirmation dialogs. A log-exporting transaction shows a progress view model until it ends, and
 * project unload, or a stack deletion that leaves the project disabled, closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.Windows;
using Livet.Messaging.IO;

using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControl.Views.Controls;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.Infrastructure.Commands;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;

namespace MELDARIA.ALControl.ViewModels
{
   internal sealed class OperationLogDialogViewModel : ViewModelBase
   {
      #region field members

      /// <summary>
      /// Holds a progress view model while the current transaction is LogExporting, and null
      /// otherwise.
      /// </summary>
      private ViewModelBase _progress;

      private ListenerCommand<SavingFileSelectionMessage> _exportCommand;
      private ListenerCommand<ConfirmationMessage> _removeCommand;

      private ReadOnlyCollection<int> _days;
      private ReadOnlyCollection<StackEntity> _stacks;
      private ReadOnlyCollection<SecuritySpeakerEntity> _speakers;

      /// <summary>
      /// Holds an OperationLogSearchID value as an int; OnSearch maps it to the SearchKind the
      /// model filters by.
      /// </summary>
      private int _searchType;
      /// <summary>
      /// The date keys start at today's date, and UpdateDays keeps SearchDay within the selected
      /// month.
      /// </summary>
      private int _searchYear = DateTime.Now.Year;
      private int _searchMonth = DateTime.Now.Month;
      private int _searchDay = DateTime.Now.Day;
      private StackEntity _searchStack;
      private SecuritySpeakerEntity _searchSpeaker;
      private int _searchLogID = 1;
      /// <summary>
      /// Stored as an int for binding and narrowed to ushort when the search factor is built.
      /// </summary>
      private int _searchUserLevel = (int)UserLevelType.Administrator;

      #endregion

      #region properties

      public ViewModelBase Progress
      {
         get { return _progress; }
         private set
         {
            // The equality check avoids raising a change notice when the same value is assigned
            // again.
            if (_progress == value) return;
            _progress = value;
            RaisePropertyChanged(() => Progress);
         }
      }

      public ListenerCommand<SavingFileSelectionMessage> ExportCommand
      {
         get
         {
            if (_exportCommand == null)
            {
               // Created on first read so the view always binds to the same command; Export
               // receives the file selection message.
               _exportCommand = new ListenerCommand<SavingFileSelectionMessage>(Export);
            }
            return _exportCommand;
         }
      }

      public ListenerCommand<ConfirmationMessage> RemoveCommand
      {
         get
         {
            if (_removeCommand == null)
            {
               _removeCommand = new ListenerCommand<ConfirmationMessage>(Remove);
            }
            return _removeCommand;
         }
      }

      public ReadOnlyObservableCollection<LogEntity> LogEntities
      {
         // Read from the project entity on each access; UpdateList raises a change so the view
         // re-reads it after a search or delete.
         get { return ModelFacade.ProjectEntity.OperationLog; }
      }

      public bool IsLogExist
      {
         get
         {
            // Computed on each read and refreshed by UpdateList and by the project's
            // OperationLogChanged event.
            return (LogEntities != null && LogEntities.Count > 0);
         }
      }

      public ReadOnlyCollection<int> Days
      {
         get { return _days; }
         private set
         {
            if (_days == value) return;
            _days = value;
            RaisePropertyChanged(() => Days);
         }
      }

      public ReadOnlyCollection<StackEntity> Stacks
      {
         get { return _stacks; }
         private set
         {
            if (_stacks == value) return;
            _stacks = value;
            RaisePropertyChanged(() => Stacks);
         }
      }

      public ReadOnlyCollection<SecuritySpeakerEntity> Speakers
      {
         get { return _speakers; }
         private set
         {
            if (_speakers == value) return;
            _speakers = value;
            RaisePropertyChanged(() => Speakers);
         }
      }

      public int SearchType
      {
         get { return _searchType; }
         set
         {
            if (_searchType == value) return;
            _searchType = value;
            RaisePropertyChanged(() => SearchType);
         }
      }

      public int SearchYear
      {
         get { return _searchYear; }
         set
         {
            if (_searchYear == value) return;
            _searchYear = value;
            // UpdateDays runs before the notice so Days and a clamped SearchDay already match the
            // new year, e.g. going from 2024 to 2023 with February 29 selected drops the day to
            // 28.
            UpdateDays();
            RaisePropertyChanged(() => SearchYear);
         }
      }

      public int SearchMonth
      {
         get { return _searchMonth; }
         set
         {
            if (_searchMonth == value) return;
            _searchMonth = value;
            UpdateDays();
            RaisePropertyChanged(() => SearchMonth);
         }
      }

      public int SearchDay
      {
         get { return _searchDay; }
         set
         {
            if (_searchDay == value) return;
            _searchDay = value;
            RaisePropertyChanged(() => SearchDay);
         }
      }

      public int SearchLogID
      {
         get { return _searchLogID; }
         set
         {
            if (_searchLogID == value) return;
            _searchLogID = value;
            RaisePropertyChanged(() => SearchLogID);
         }
      }

      public StackEntity SearchStack
      {
         get { return _searchStack; }
         set
         {
            if (_searchStack == value) return;
            _searchStack = value;
            RaisePropertyChanged(() => SearchStack);
         }
      }

      public SecuritySpeakerEntity SearchSpeaker
      {
         get { return _searchSpeaker; }
         set
         {
            if (_searchSpeaker == value) return;
            _searchSpeaker = value;
            RaisePropertyChanged(() => SearchSpeaker);
         }
      }

      public int SearchUserLevel
      {
         get { return _searchUserLevel; }
         set
         {
            if (_searchUserLevel == value) return;
            _searchUserLevel = value;
            RaisePropertyChanged(() => SearchUserLevel);
         }
      }

      public string DeleteCaption
      {
         get
         {
            // Fills the InfoConfirmRemove format placeholder with the displayed-log caption.
            return string.Format(
               MessageResources.InfoConfirmRemove, UIResources.TextDisplayedLog);
         }
      }

      #endregion

      #region constructor

      internal OperationLogDialogViewModel()
      {}

      #endregion

      #region public methods

      /// <summary>
      /// Every key is copied into the factor whatever SearchType is; KeyKind alone tells the model
      /// which key applies, and a SearchType outside the listed cases leaves KeyKind as
      /// SearchLogFactor set it.
      /// </summary>
      public void OnSearch()
      {
         var factor = new SearchLogFactor();
         // This constructor needs a day that exists in the month, which UpdateDays maintains when
         // the year or month changes.
         factor.DateKey = new DateTime(SearchYear, SearchMonth, SearchDay);
         factor.UserKey = (ushort)SearchUserLevel;
         factor.OperationKey = (ushort)SearchLogID;
         // Stack and speaker keys are set only when a selection exists; otherwise they keep the
         // factor's initial values.
         if (SearchStack != null)
            factor.StackKey = SearchStack.ID;
         if (SearchSpeaker != null)
            factor.SpeakerKey = SearchSpeaker.ID;
      
         switch ((OperationLogSearchID)SearchType)
         {
            case OperationLogSearchID.All:
               factor.KeyKind = (ushort)SearchKind.All;
               break;
            case OperationLogSearchID.Year:
               factor.KeyKind = (ushort)SearchKind.DateYear;
               break;
            case OperationLogSearchID.YearMonth:
               factor.KeyKind = (ushort)SearchKind.DateMonth;
               break;
            case OperationLogSearchID.YearMonthDay:
               factor.KeyKind = (ushort)SearchKind.DateDay;
               break;
            case OperationLogSearchID.LogID:
               factor.KeyKind = (ushort)SearchKind.Operation;
               break;
            case OperationLogSearchID.StackName:
               factor.KeyKind = (ushort)SearchKind.Stack;
               break;
            case OperationLogSearchID.SpeakerName:
               factor.KeyKind = (ushort)SearchKind.Speaker;
               break;
            case OperationLogSearchID.UserLevel:
               factor.KeyKind = (ushort)SearchKind.User;
               break;
         }

         // UpdateList comes after the model search so the view re-reads the filtered log.
         ModelFacade.SearchOperationLog(factor);
         UpdateList();
      }

      #endregion

      #region protected methods

      /// <summary>
      /// Each subscription here has a matching removal in UnsubscribeEvents; the two lists must
      /// stay in step so no handler outlives the dialog.
      /// </summary>
      protected sealed override void SubscribeEvents()
      {
         base.SubscribeEvents();
         this.GetEvent<TransactionChangedEvent>().Subscribe(OnTransactionChanged);
         this.GetEvent<StackDeletedEvent>().Subscribe(OnStackDeleted);
         this.GetEvent<ProjectUnloadEvent>().Subscribe(OnProjectUnload);
         ModelFacade.ProjectEntity.OperationLogChanged += OnOperationLogChanged;
      }

      protected sealed override void UnsubscribeEvents()
      {
         base.UnsubscribeEvents();
         this.GetEvent<TransactionChangedEvent>().Unsubscribe(OnTransactionChanged);
         this.GetEvent<StackDeletedEvent>().Unsubscribe(OnStackDeleted);
         this.GetEvent<ProjectUnloadEvent>().Unsubscribe(OnProjectUnload);
         ModelFacade.ProjectEntity.OperationLogChanged -= OnOperationLogChanged;
      }

      /// <summary>
      /// Start the model's operation log first, then build Days for the current month before
      /// resetting SearchDay to today, and search last with the lists filled.
      /// </summary>
      protected sealed override void OnLoaded()
      {
         base.OnLoaded();
         ModelFacade.StartOperationLog();
         UpdateDays();
         SearchDay = DateTime.Now.Day;
         Stacks = ModelFacade.StackEntities;
         Speakers = ModelFacade.SecurityEntity.SpeakerLevel;
         OnSearch();
      }

      /// <summary>
      /// Pairs with the StartOperationLog call in OnLoaded.
      /// </summary>
      protected sealed override void OnUnloaded()
      {
         base.OnUnloaded();
         ModelFacade.EndOperationLog();
      }

      #endregion

      #region private methods

      /// <summary>
      /// A cancelled or empty file selection leaves Response null or empty, and nothing is
      /// exported; progress display is handled by OnTransactionChanged.
      /// </summary>
      private void Export(SavingFileSelectionMessage parameter)
      {
         string fileName = parameter.Response;
         if (string.IsNullOrEmpty(fileName))
            return;
         ModelFacade.BeginExportOperationLog(fileName);
      }

      private void Remove(ConfirmationMessage parameter)
      {
         // Deletes only on an explicit yes, because a dismissed dialog gives a null Response.
         if (!parameter.Response.HasValue || !(bool)parameter.Response)
            return;
         ModelFacade.DeleteOperationLog();
         UpdateList();
      }

      private void OnStackDeleted(StackDeletedEvent.Data data)
      {
         // Other stack deletions keep the dialog open; it closes only when the project is no
         // longer enabled.
         if (!ModelFacade.IsProjectEnabled)
         {
            Messenger.Raise(new WindowActionMessage("WindowsActionMessage", WindowAction.Close));
         }
      }

      private void OnProjectUnload(object payload)
      {
         Messenger.Raise(new WindowActionMessage("WindowsActionMessage", WindowAction.Close));
      }

      private void OnTransactionChanged(TransactionChangedPayload payload)
      {
         // The previous type is handled before the current one, so a change from LogExporting to
         // LogExporting closes the old progress view and then opens a new one.
         switch (payload.PreviousType)
         {
            case ALControlLibIF.TransactionTypeENUM.LogExporting:
               CloseProgressDialog();
               break;
         }
         switch (payload.CurrentType)
         {
            case ALControlLibIF.TransactionTypeENUM.LogExporting:
               ShowProgressDialog(MessageResources.InfoProgressLogExporting);
               break;
         }
      }

      private void ShowProgressDialog(string message)
      {
         Progress = new ProgressControlViewModel { Message = message };
      }

      private void CloseProgressDialog()
      {
         Progress = null;
      }
      
      private void UpdateList()
      {
         RaisePropertyChanged(() => LogEntities);
         RaisePropertyChanged(() => IsLogExist);
      }

      private void UpdateDays()
      {
         // e.g. SearchDay 31 with the month changed to April gives 30 days, so SearchDay becomes
         // 30 and Days holds 1 to 30.
         int daysInMonth = DateTime.DaysInMonth(this.SearchYear, this.SearchMonth);
         if (this.SearchDay > daysInMonth)
         {
            this.SearchDay = daysInMonth;
         }
         // A new collection is assigned every time, so the reference check in the Days setter
         // never suppresses the notice.
         this.Days = new ReadOnlyCollection<int>(Enumerable.Range(1, daysInMonth).ToArray());
      }

      private void OnOperationLogChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         // Only the existence flag needs a notice; the collection itself raises its own change
         // events.
         RaisePropertyChanged(() => IsLogExist);
      }

      #endregion
   }
}
