/*
 * Backs a tree view of stacks and their speakers. It exposes lazily built commands to add, delete,
 * clone, rename, copy and paste, and turns selection changes on the entities into aggregator
 * events. OnLoaded and OnRefresh attach PropertyChanged handlers to every stack and speaker. Those
 * handlers publish StackSelectedEvent or SpeakerSelectedEvent, and a non-null selection clears the
 * CobraNet and Grouping menu checks. Checking either menu clears every selection instead. Menu
 * events from other views are routed through the same commands and their can-execute checks, and
 * RequerySuggested keeps the enabled state of the commands current.
 */
namespace MELDARIA.ALControl.ModuleTree.ViewModels
{
	using Livet;
	using Livet.Commands;
	using Livet.Messaging;
	using Livet.Messaging.Windows;
	using Microsoft.Practices.Prism;
	using Microsoft.Practices.Prism.Events;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Input;
	using MELDARIA.ALControl.Infrastructure;
	using MELDARIA.ALControl.Infrastructure.Commands;
	using MELDARIA.ALControl.Infrastructure.Common;
	using MELDARIA.ALControl.Infrastructure.Events;
	using MELDARIA.ALControl.Infrastructure.Events.Data;
	using MELDARIA.ALControl.Infrastructure.Events.Data.Control;
	using MELDARIA.ALControl.Infrastructure.Events.Model;
	using MELDARIA.ALControl.Infrastructure.Events.Payloads;
	using MELDARIA.ALControl.Infrastructure.Livet;
	using MELDARIA.ALControl.Infrastructure.Models;
	using MELDARIA.ALControl.Infrastructure.Properties;
	using MELDARIA.ALControlLib.Entities;
	using MELDARIA.CommonLib.Linq;
	using MELDARIA.WpfLib.Linq;


	/// <summary>システムツリー View 用 ViewModel クラス</summary>
	internal sealed class SystemTreeViewModel : ViewModelBase
	{
		#region [Private Field] -------------------------------------------------------------------

		/// <summary>
		/// Each command field stays null until its property getter is first read, and the getter
		/// creates the command once.
		/// </summary>
		private ViewModelCommand _addStackCommand;
		private ListenerCommand<StackEntity> _deleteStackCommand;
		private ListenerCommand<StackEntity> _cloneStackCommand;
		private ListenerCommand<StackEntity> _changeStackNameCommand;
		private ListenerCommand<SpeakerEntity> _changeSpeakerNameCommand;
		private ListenerCommand<StackEntity> _copyStackParametersCommand;
		private ParameterCommand<StackEntity> _pasteStackParametersCommand;
		private ListenerCommand<SpeakerEntity> _copySpeakerParametersCommand;
		private ParameterCommand<SpeakerEntity> _pasteSpeakerParametersCommand;
		private ListenerCommand<StackEntity> _viewStackClosedCommand;
		/// <summary>
		/// Backing fields for the two menu checks; they change only through their property setters.
		/// </summary>
		private bool _isCobraNetChecked;
		private bool _isGroupingChecked;
		/// <summary>
		/// Stored once so that the same delegate instance is added to
		/// CommandManager.RequerySuggested and later removed from it. WPF holds RequerySuggested
		/// handlers weakly, so this field also keeps the delegate alive.
		/// </summary>
		private readonly EventHandler CommandSuggestedEventHandler;

		#endregion

		//########################################################################################

		#region [Public Property] -----------------------------------------------------------------

		/// <summary>スタックのコレクションを取得します。</summary>
		public ReadOnlyObservableCollection<StackEntity> Stacks
		{
			// Comes straight from ModelFacade and may be null, which is why most methods below
			// check it before use.
			get { return ModelFacade.StackEntities; }
		}

		/// <summary>スタック追加コマンドを取得します。</summary>
		public ViewModelCommand AddStackCommand
		{
			get
			{
				if (this._addStackCommand == null)
				{
					// CanAddStack is evaluated whenever WPF asks whether the command can run, not
					// once at creation.
					this._addStackCommand = new ViewModelCommand(this.AddStack, this.CanAddStack);
				}
				return this._addStackCommand;
			}
		}

		/// <summary>スタック削除コマンドを取得します。</summary>
		public ListenerCommand<StackEntity> DeleteStackCommand
		{
			get
			{
				if (this._deleteStackCommand == null)
				{
					// The can-execute check takes no parameter and reads the current tree
					// selection, so the stack passed to Execute is not what gets checked.
					this._deleteStackCommand = new ListenerCommand<StackEntity>(this.DeleteStack, this.CanDeleteStack);
				}
				return this._deleteStackCommand;
			}
		}

		/// <summary>スタック複製コマンドを取得します。</summary>
		public ListenerCommand<StackEntity> CloneStackCommand
		{
			get
			{
				if (this._cloneStackCommand == null)
				{
					this._cloneStackCommand = new ListenerCommand<StackEntity>(this.CloneStack, this.CanCloneStack);
				}
				return this._cloneStackCommand;
			}
		}

		/// <summary>スタック名変更コマンドを取得します。</summary>
		public ListenerCommand<StackEntity> ChangeStackNameCommand
		{
			get
			{
				if (this._changeStackNameCommand == null)
				{
					this._changeStackNameCommand = new ListenerCommand<StackEntity>(this.ChangeStackName, this.CanChangeStackName);
				}
				return this._changeStackNameCommand;
			}
		}

		/// <summary>スピーカー名変更コマンドを取得します。</summary>
		public ListenerCommand<SpeakerEntity> ChangeSpeakerNameCommand
		{
			get
			{
				if (this._changeSpeakerNameCommand == null)
				{
					this._changeSpeakerNameCommand = new ListenerCommand<SpeakerEntity>(this.ChangeSpeakerName, this.CanChangeSpeakerName);
				}
				return this._changeSpeakerNameCommand;
			}
		}

		/// <summary>スタック情報コピーコマンドを取得します。</summary>
		public ListenerCommand<StackEntity> CopyStackParametersCommand
		{
			get
			{
				if (this._copyStackParametersCommand == null)
				{
					// Created with no can-execute predicate, unlike the paste command paired with
					// it.
					this._copyStackParametersCommand = new ListenerCommand<StackEntity>(this.CopyStackParameters);
				}
				return this._copyStackParametersCommand;
			}
		}

		/// <summary>スタック情報ペーストコマンドを取得します。</summary>
		public ParameterCommand<StackEntity> PasteStackParametersCommand
		{
			get
			{
				if (this._pasteStackParametersCommand == null)
				{
					// ParameterCommand passes the stack to both delegates, so
					// CanPasteStackParameters checks the very stack being pasted onto. This is why
					// OnSystemTreeMenuNotified calls CanExecute(stack) for paste.
					this._pasteStackParametersCommand = new ParameterCommand<StackEntity>(this.PasteStackParameters, this.CanPasteStackParameters);
				}
				return this._pasteStackParametersCommand;
			}
		}

		/// <summary>スピーカー情報コピーコマンドを取得します。</summary>
		public ListenerCommand<SpeakerEntity> CopySpeakerParametersCommand
		{
			get
			{
				if (this._copySpeakerParametersCommand == null)
				{
					this._copySpeakerParametersCommand = new ListenerCommand<SpeakerEntity>(this.CopySpeakerParameters);
				}
				return this._copySpeakerParametersCommand;
			}
		}

		/// <summary>スピーカー情報ペーストコマンドを取得します。</summary>
		public ParameterCommand<SpeakerEntity> PasteSpeakerParametersCommand
		{
			get
			{
				if (this._pasteSpeakerParametersCommand == null)
				{
					this._pasteSpeakerParametersCommand = new ParameterCommand<SpeakerEntity>(this.PasteSpeakerParameters, this.CanPasteSpeakerParameters);
				}
				return this._pasteSpeakerParametersCommand;
			}
		}

		/// <summary>スタッククローズイベントコマンドを取得します。</summary>
		public ListenerCommand<StackEntity> ViewStackClosedCommand
		{
			get
			{
				if (this._viewStackClosedCommand == null)
				{
					// Bound by the view to the event raised when a stack node closes; the handler
					// may move the selection from a speaker up to its stack.
					this._viewStackClosedCommand = new ListenerCommand<StackEntity>(this.OnViewStackClosed);
				}
				return this._viewStackClosedCommand;
			}
		}

		/// <summary>プロジェクトが有効かどうかを取得します。</summary>
		public bool IsProjectEnabled
		{
			get { return ModelFacade.IsProjectEnabled; }
		}

		/// <summary>Cobra Net ネットワーク編集メニューにチェックが入っているかどうかを取得または設定します。</summary>
		public bool IsCobraNetChecked
		{
			get { return this._isCobraNetChecked; }
			set
			{
				// The equality guard stops a repeated set from running OnCobraNetChecked or
				// raising PropertyChanged again.
				if (this._isCobraNetChecked == value)
				{
					return;
				}
				this._isCobraNetChecked = value;
				// Only a false-to-true change clears the selection and publishes
				// CobraNetSelectedEvent. Unchecking only notifies, and checking this does not
				// clear IsGroupingChecked.
				if (value == true)
				{
					this.OnCobraNetChecked();
				}
				this.RaisePropertyChanged(() => this.IsCobraNetChecked);
			}
		}

		/// <summary>グループ設定画面メニューにチェックが入っているかどうかを取得または設定します。</summary>
		public bool IsGroupingChecked
		{
			get { return this._isGroupingChecked; }
			set
			{
				if (this._isGroupingChecked == value)
				{
					return;
				}
				this._isGroupingChecked = value;
				// Same pattern as IsCobraNetChecked: only checking clears the selection and
				// publishes GroupingSelectedEvent.
				if (value == true)
				{
					this.OnGroupingChecked();
				}
				this.RaisePropertyChanged(() => this.IsGroupingChecked);
			}
		}
		
		/// <summary>オンライン状態かどうかを取得します。</summary>
		public bool IsOnline
		{
			get { return ModelFacade.IsOnline; }
		}
		#endregion

		//########################################################################################

		#region [Constructor] ---------------------------------------------------------------------

		public SystemTreeViewModel()
		{
			// All requery signals go to UpdateMenuState; the event arguments are ignored.
			this.CommandSuggestedEventHandler = (x, y) => this.UpdateMenuState();
		}

		#endregion

		//########################################################################################

		#region [Override Method] -----------------------------------------------------------------

		/// <summary>ViewModel の読み込み完了時に実行するアクションを定義します。</summary>
		protected sealed override void OnLoaded()
		{
			base.OnLoaded();
			// Handlers are attached to the entities that exist at load time, before collection
			// changes are watched.
			this.RebindNotifyChanged();
			if (this.Stacks != null)
			{
				// After this, adding or removing stacks triggers OnStackCollectionChanged, which
				// attaches handlers again.
				this.Stacks.BindNotifyCollectionChanged(this, this.OnStackCollectionChanged);
			}
		}

		/// <summary>ViewModel の読み込み終了時に実行するアクションを定義します。</summary>
		protected sealed override void OnUnloaded()
		{
			base.OnUnloaded();
			if (this.Stacks != null)
			{
				this.Stacks.UnBindNotifyCollectionChanged(this, this.OnStackCollectionChanged);
			}
		}

		/// <summary>利用するイベントの初期化を行います。</summary>
		protected sealed override void SubscribeEvents()
		{
			base.SubscribeEvents();
			// RequerySuggested fires on WPF input and focus changes, and each firing refreshes the
			// enabled state of every command.
			CommandManager.RequerySuggested += this.CommandSuggestedEventHandler;
			this.GetEvent<ConnectionChangedEvent>().Subscribe(this.OnConnectionChanged);
			this.GetEvent<RequestEvent>().Subscribe(this.OnRequest);
			// The filter drops AddStack, which this class publishes itself and has no case for.
			// Other values are handled on the publisher's thread, and false keeps only a weak
			// reference to the handler.
			this.GetEvent<SystemTreeMenuNotifiedEvent>().Subscribe(this.OnSystemTreeMenuNotified, ThreadOption.PublisherThread, false, menu => menu != SystemTreeMenu.AddStack);
			this.GetEvent<RefreshViewEvent>().Subscribe(this.OnRefresh);
			this.GetEvent<StackDeletedEvent>().Subscribe(this.OnStackDeleted);
		}

		/// <summary>利用するイベントの購読を解除します。</summary>
		protected sealed override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			CommandManager.RequerySuggested -= this.CommandSuggestedEventHandler;
			this.GetEvent<ConnectionChangedEvent>().Unsubscribe(this.OnConnectionChanged);
			this.GetEvent<RequestEvent>().Unsubscribe(this.OnRequest);
			this.GetEvent<SystemTreeMenuNotifiedEvent>().Unsubscribe(this.OnSystemTreeMenuNotified);
			this.GetEvent<RefreshViewEvent>().Unsubscribe(this.OnRefresh);
			this.GetEvent<StackDeletedEvent>().Unsubscribe(this.OnStackDeleted);
		}

		#endregion

		//########################################################################################

		#region [Command Handler] -----------------------------------------------------------------

		private void AddStack()
		{
			// Only announces the request on SystemTreeMenuNotifiedEvent; the subscription filter
			// stops this class from handling its own message.
			this.GetEvent<SystemTreeMenuNotifiedEvent>().Publish(SystemTreeMenu.AddStack);
		}

		/// <summary>スタック追加コマンドを実行できるかどうかを取得します。</summary>
		/// <returns>スタック追加コマンドを実行できる場合は true、それ以外の場合は false。</returns>
		private bool CanAddStack()
		{
			// Reads ModelFacade.ProjectEntity without a null check.
			return ModelFacade.ProjectEntity.DefaultStackLink.CanAddStack;
		}

		/// <summary>スタック削除コマンドが実行されたときに実行するメソッドを定義します。</summary>
		/// <param name="stack">削除対象のスタック。</param>
		private void DeleteStack(StackEntity stack)
		{
			if (stack == null || this.Stacks == null)
			{
				return;
			}
			var confirmationMessage = string.Format(MessageResources.InfoConfirmRemove, stack.Name);
			var confirmation = new ConfirmationMessage(confirmationMessage, UIResources.AppTitle, MessageBoxImage.Question, MessageBoxButton.YesNo, "ConfirmationDialog");
			// Response is a nullable bool, so closing the dialog without answering is treated like
			// No.
			var response = this.Messenger.GetResponse(confirmation);
			if (response.Response != true)
			{
				return;
			}
			// The selection flag is computed after RemoveStack and is sent with the deleted stack
			// in StackDeletedEvent.
			ModelFacade.RemoveStack(stack.ID);
			var isSelected = this.Stacks.Where(stk => stk != null).Any(stk => (stk.IsSelected) || stk.SpeakerEntities.Any(spk => spk.IsSelected));
			var payload = new StackDeletedEvent.Data(stack, isSelected);
			this.GetEvent<StackDeletedEvent>().Publish(payload);
		}

		/// <summary>スタック削除コマンドを実行できるかどうかを取得します。</summary>
		/// <returns>スタック削除コマンドを実行できる場合は true、それ以外の場合は false。</returns>
		private bool CanDeleteStack()
		{
			var stack = this.GetSelectedStack();
			// Ignores the command parameter and asks the selected stack's parent whether deletion
			// is allowed. GetSelectedStack returns null when nothing is selected.
			return stack != null && stack.Parent.CanDeleteStack;
		}

		/// <summary>スタック複製コマンドが実行されたときに実行するメソッドを定義します。</summary>
		/// <param name="stack">複製元のスタック。</param>
		private void CloneStack(StackEntity stack)
		{
			if (stack == null)
			{
				return;
			}
			// The model proposes the clone's name. Cloning leaves the dialog's stack id at its
			// default of 0, while ChangeStackName passes the stack's real id.
			var initialName = ModelFacade.GetCloneStackName(stack.ID);
			var dialog = this.ShowEditStackNameDialog(initialName);
			// The dialog ViewModel is read after Raise returns; its IsCommitted and Name carry the
			// user's result.
			if (dialog.IsCommitted == false)
			{
				return;
			}
			ModelFacade.CloneStack(stack.ID, dialog.Name);
		}

		/// <summary>スタック複製コマンドを実行できるかどうかを取得します。</summary>
		/// <returns>スタック複製コマンドを実行できる場合は true、それ以外の場合は false。</returns>
		private bool CanCloneStack()
		{
			var stack = this.GetSelectedStack();
			// Cloning needs a selected stack plus the same project-level permission as AddStack.
			return stack != null && ModelFacade.ProjectEntity.DefaultStackLink.CanAddStack;
		}

		/// <summary>スタック名変更コマンドが実行されたときに実行するメソッドを定義します。</summary>
		/// <param name="stack">スタック名を変更するスタック。</param>
		private void ChangeStackName(StackEntity stack)
		{
			if (stack == null)
			{
				return;
			}
			var dialog = this.ShowEditStackNameDialog(stack.Name, stack.ID);
			if (dialog.IsCommitted == false)
			{
				return;
			}
			ModelFacade.SetStackName(stack.ID, dialog.Name);
		}

		/// <summary>スタック名変更コマンドを実行できるかどうかを取得します。</summary>
		/// <returns>スタック名変更コマンドを実行できる場合は true、それ以外の場合は false。</returns>
		private bool CanChangeStackName()
		{
			var stack = this.GetSelectedStack();
			return stack != null && stack.CanChangeName;
		}

		/// <summary>スピーカー名変更コマンドが実行されたときに実行するメソッドを定義します。</summary>
		/// <param name="speaker">スピーカー名を変更するスピーカー。</param>
		private void ChangeSpeakerName(SpeakerEntity speaker)
		{
			if (speaker == null)
			{
				return;
			}
			// Reference inequality leaves out only the speaker being renamed, so it can keep its
			// own name. Example: with siblings A, B and C, renaming B passes existNames {A, C}.
			var existNames = speaker.Parent.SpeakerEntities.Where(spk => spk != speaker).Select(spk => spk.Name).ToArray();
			// The parent stack's name must not be blank, or ShowEditSpeakerNameDialog throws
			// ArgumentException.
			var dialog = this.ShowEditSpeakerNameDialog(speaker.Parent.Name, speaker.Name,existNames);
			if (dialog.IsCommitted == false)
			{
				return;
			}
			ModelFacade.SetSpeakerName(speaker.ID, dialog.Name);
		}

		/// <summary>スピーカー名変更コマンドを実行できるかどうかを取得します。</summary>
		/// <returns>スピーカー名変更コマンドを実行できる場合は true、それ以外の場合は false。</returns>
		private bool CanChangeSpeakerName()
		{
			var speaker = this.GetSelectedSpeaker();
			return speaker != null && speaker.CanChangeName;
		}

		/// <summary>スタック情報コピーコマンドが実行されたときに実行するメソッドを定義します。</summary>
		/// <param name="stack">情報をコピーするスタック。</param>
		private void CopyStackParameters(StackEntity stack)
		{
			if (stack == null)
			{
				return;
			}
			// Passes true; the CopySelectedStack menu path calls the same model method with false.
			ModelFacade.CopyStack(stack.ID, true);
		}

		/// <summary>スタック情報ペーストコマンドが実行されたときに実行するメソッドを定義します。</summary>
		/// <param name="stack">情報をペーストするスタック。</param>
		private void PasteStackParameters(StackEntity stack)
		{
			if (stack == null)
			{
				return;
			}
			ModelFacade.PasteStack(stack.ID, true);
		}

		/// <summary>スタック情報ペーストコマンドを実行できるかどうかを取得します。</summary>
		/// <returns>スタック情報ペーストコマンドを実行できる場合は true、それ以外の場合は false。</returns>
		private bool CanPasteStackParameters(StackEntity stack)
		{
			// A null stack disables paste; otherwise the stack's own CanPaste decides.
			if (stack == null)
			{
				return false;
			}
			return stack.CanPaste;
		}

		/// <summary>スピーカー情報コピーコマンドが実行されたときに実行するメソッドを定義します。</summary>
		/// <param name="speaker">情報をコピーするスピーカー。</param>
		private void CopySpeakerParameters(SpeakerEntity speaker)
		{
			if (speaker == null)
			{
				return;
			}
			ModelFacade.CopySpeaker(speaker.ID);
		}

		/// <summary>スピーカー情報ペーストコマンドが実行されたときに実行するメソッドを定義します。</summary>
		/// <param name="speaker">情報をペーストするスピーカー。</param>
		private void PasteSpeakerParameters(SpeakerEntity speaker)
		{
			if (speaker == null)
			{
				return;
			}
			ModelFacade.PasteSpeaker(speaker.ID);
		}

		/// <summary>スピーカー情報ペーストコマンドを実行できるかどうかを取得します。</summary>
		/// <returns>スピーカー情報ペーストコマンドを実行できる場合は true、それ以外の場合は false。</returns>
		private bool CanPasteSpeakerParameters(SpeakerEntity speaker)
		{
			if (speaker == null)
			{
				return false;
			}
			return speaker.CanPaste;
		}

		/// <summary>スタッククローズイベントのコマンドが実行されたときに実行するメソッドを定義します。</summary>
		private void OnViewStackClosed(StackEntity stack)
		{
			// Returns early for a null or already selected stack, a stack with no speakers, or a
			// stack with no selected speaker. Otherwise one of its speakers is selected, and the
			// selection moves to the stack itself.
			if (stack == null
				|| stack.IsSelected
				|| stack.SpeakerEntities.Count == 0
				|| !stack.SpeakerEntities.Any(item => item.IsSelected))
			{
				return;
			}
			// Setting this raises the stack's PropertyChanged, so OnStackPropertyChanged publishes
			// StackSelectedEvent and clears the menu checks.
			stack.IsSelected = true;
		}

		#endregion

		//########################################################################################

		#region [Private Method] ------------------------------------------------------------------

		/// <summary>UI の状態を更新します。</summary>
		private void UpdateMenuState()
		{
			// Skipped in the designer. Reading each property below also creates any command not
			// yet built.
			if (this.IsDesignMode)
			{
				return;
			}
			// Each call makes the bound controls query CanExecute again against the current
			// selection.
			this.AddStackCommand.RaiseCanExecuteChanged();
			this.CloneStackCommand.RaiseCanExecuteChanged();
			this.DeleteStackCommand.RaiseCanExecuteChanged();
			this.ChangeStackNameCommand.RaiseCanExecuteChanged();
			this.CopyStackParametersCommand.RaiseCanExecuteChanged();
			this.PasteStackParametersCommand.RaiseCanExecuteChanged();
			this.ChangeSpeakerNameCommand.RaiseCanExecuteChanged();
			this.CopySpeakerParametersCommand.RaiseCanExecuteChanged();
			this.PasteSpeakerParametersCommand.RaiseCanExecuteChanged();
		}

		/// <summary>選択状態になっているスピーカーがあるかどうかを取得します。</summary>
		/// <returns>選択状態になっているスピーカーがある場合は true、それ以外の場合は false。</returns>
		private bool IsSpeakerSelected()
		{
			// Skips null stacks and null speakers while searching every stack's speakers for one
			// that is selected.
			return this.Stacks != null && this.Stacks.Where(stack => stack != null).SelectMany(stack => stack.SpeakerEntities).Any(speaker => (speaker != null) && speaker.IsSelected);
		}

		/// <summary>選択状態になっているスタックがあるかどうかを取得します。</summary>
		/// <returns>選択状態になっているスタックがある場合は true、それ以外の場合は false。</returns>
		private bool IsStackSelected()
		{
			return this.Stacks != null && this.Stacks.Any(stack => (stack != null) && stack.IsSelected);
		}

		/// <summary>スタック名設定ダイアログを表示します。</summary>
		/// <param name="defaultName">編集ボックスに最初に表示されているスタック名。</param>
		/// <param name="stackId">スタック ID。</param>
		/// <returns>スタック名設定ダイアログの ViewModel。</returns>
		private EditStackNameDialogViewModel ShowEditStackNameDialog(string defaultName, ushort stackId = 0)
		{
			// Name is set before Raise so that the edit box opens with the suggested or current
			// name.
			var dialog = new EditStackNameDialogViewModel(stackId);
			dialog.Name = defaultName;
			// The message key must match the transition trigger declared in the view, or no dialog
			// opens.
			var message = new TransitionMessage(dialog, "TransitionEditStackNameDialog");
			this.Messenger.Raise(message);
			return dialog;
		}

		/// <summary>スピーカー名設定ダイアログを表示します。</summary>
		/// <param name="stackName">スタック名。</param>
		/// <param name="defaultName">編集ボックスに最初に表示されているスピーカー名。</param>
		/// <param name="existNames">既に存在する他のスピーカー名。</param>
		/// <returns>スピーカー名設定ダイアログの ViewModel。</returns>
		private EditSpeakerNameDialogViewModel ShowEditSpeakerNameDialog(string stackName, string defaultName = null, params string[] existNames)
		{
			if (string.IsNullOrWhiteSpace(stackName))
			{
				// The parameter name comes from the lambda expression, so it stays correct if the
				// parameter is renamed.
				throw new ArgumentException(MessageResources.ErrorParameterIsNullOrEmpty, LinqUtility.GetMemberName(() => stackName));
			}
			var dialog = new EditSpeakerNameDialogViewModel(stackName, existNames);
			dialog.Name = defaultName;
			var message = new TransitionMessage(dialog, "TransitionEditSpeakerNameDialog");
			this.Messenger.Raise(message);
			return dialog;
		}

		/// <summary>スタックの Property が変更されたときのイベント ハンドラ。</summary>
		private void OnStackPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var stack = sender as StackEntity;
			if (stack == null)
			{
				return;
			}
			// Property names are taken from expressions, so a renamed property would not break
			// these string comparisons.
			var isSelectedPropertyName = LinqUtility.GetMemberName(() => stack.IsSelected);
			var isPresetModePropertyName = LinqUtility.GetMemberName(() => stack.IsPresetMode);
			// Only a change to true selects. A change to false falls through to the check below,
			// and IsPresetMode changes publish AdvancedModeChangedEvent with a null payload.
			if ((isSelectedPropertyName == e.PropertyName) && stack.IsSelected)
			{
				this.OnStackSelected(stack);
			}
			else if (isPresetModePropertyName == e.PropertyName)
			{
				this.GetEvent<AdvancedModeChangedEvent>().Publish(null);
			}
			// Runs after every stack property change. When no stack is selected, it publishes
			// StackSelectedEvent with null. Example: stack A goes from selected to unselected, All
			// is true, and null is published.
			if (this.Stacks.All(stk => !stk.IsSelected))
			{
				this.OnStackSelected(null);
			}
		}

		/// <summary>スピーカーの Property が変更されたときのイベント ハンドラ。</summary>
		private void OnSpeakerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var speaker = sender as SpeakerEntity;
			if (speaker == null)
			{
				return;
			}
			var isSelectedPropertyName = LinqUtility.GetMemberName(() => speaker.IsSelected);
			if ((isSelectedPropertyName == e.PropertyName) && speaker.IsSelected == true)
			{
				this.OnSpeakerSelected(speaker);
			}
			// All speakers of all stacks are gathered into one list. If none is selected,
			// SpeakerSelectedEvent gets null; with no speakers at all, All is also true.
			var list = new List<SpeakerEntity>();
			foreach (var stack in this.Stacks)
			{
				list.AddRange(stack.SpeakerEntities);
			}
			if (list.All(spk => !spk.IsSelected))
			{
				this.OnSpeakerSelected(null);
			}
		}

		/// <summary>スタックが選択されたときに実行する処理を定義します。</summary>
		/// <param name="selected">選択されたスタック。</param>
		private void OnStackSelected(StackEntity selected)
		{
			// The event is published first. A null selection leaves the menu checks untouched, so
			// only a real selection unchecks the menus.
			this.GetEvent<StackSelectedEvent>().Publish(selected);
			if (selected != null)
			{
				this.UncheckAll();
			}
		}

		/// <summary>スピーカーが選択されたときに実行する処理を定義します。</summary>
		/// <param name="selected">選択されたスピーカー。</param>
		private void OnSpeakerSelected(SpeakerEntity selected)
		{
			this.GetEvent<SpeakerSelectedEvent>().Publish(selected);
			if (selected != null)
			{
				this.UncheckAll();
			}
		}

		/// <summary>Cobra Net ネットワーク編集メニューにチェックが入っているときに実行する処理を定義します。</summary>
		private void OnCobraNetChecked()
		{
			if (this.Stacks == null)
			{
				return;
			}
			// Selection is cleared before the event goes out, so any IsSelected notifications
			// reach the handlers above first. Those handlers only publish null selections and do
			// not touch the menu checks.
			this.UnselectAll();
			this.GetEvent<CobraNetSelectedEvent>().Publish(null);
		}

		/// <summary>グループ設定画面メニューにチェックが入っているときに実行する処理を定義します。</summary>
		private void OnGroupingChecked()
		{
			if (this.Stacks == null)
			{
				return;
			}
			this.UnselectAll();
			this.GetEvent<GroupingSelectedEvent>().Publish(null);
		}

		/// <summary>システムツリー メニューの選択アクションに応じた処理を定義します。</summary>
		/// <param name="menu">システムツリー メニューの選択アクション。</param>
		private void OnSystemTreeMenuNotified(SystemTreeMenu menu)
		{
			// Each case goes through the matching command, so the same can-execute rules apply as
			// for a direct click. ListenerCommand exposes CanExecute as a property that reads the
			// selection, while ParameterCommand takes the target as an argument.
			StackEntity stack = null;
			SpeakerEntity speaker = null;
			switch (menu)
			{
				case SystemTreeMenu.DeleteStack:
					stack = this.GetSelectedStack();
					if ((stack != null) && this.DeleteStackCommand.CanExecute)
					{
						this.DeleteStackCommand.Execute(stack);
					}
					break;
				case SystemTreeMenu.CloneStack:
					stack = this.GetSelectedStack();
					if ((stack != null) && this.CloneStackCommand.CanExecute)
					{
						this.CloneStackCommand.Execute(stack);
					}
					break;
				case SystemTreeMenu.ChangeStackName:
					stack = this.GetSelectedStack();
					if ((stack != null) && this.ChangeStackNameCommand.CanExecute)
					{
						this.ChangeStackNameCommand.Execute(stack);
					}
					break;
				case SystemTreeMenu.ChangeSpeakerName:
					speaker = this.GetSelectedSpeaker();
					if ((speaker != null) && this.ChangeSpeakerNameCommand.CanExecute)
					{
						this.ChangeSpeakerNameCommand.Execute(speaker);
					}
					break;
				case SystemTreeMenu.CopyStackParameters:
					stack = this.GetSelectedStack();
					if ((stack != null) && this.CopyStackParametersCommand.CanExecute)
					{
						this.CopyStackParametersCommand.Execute(stack);
					}
					break;
				case SystemTreeMenu.PasteStackParameters:
					stack = this.GetSelectedStack();
					if ((stack != null) && this.PasteStackParametersCommand.CanExecute(stack))
					{
						this.PasteStackParametersCommand.Execute(stack);
					}
					break;
				case SystemTreeMenu.CopySpeakerParameters:
					speaker = this.GetSelectedSpeaker();
					if ((speaker != null) && this.CopySpeakerParametersCommand.CanExecute)
					{
						this.CopySpeakerParametersCommand.Execute(speaker);
					}
					break;
				case SystemTreeMenu.PasteSpeakerParameters:
					speaker = this.GetSelectedSpeaker();
					if ((speaker != null) && this.PasteSpeakerParametersCommand.CanExecute(speaker))
					{
						this.PasteSpeakerParametersCommand.Execute(speaker);
					}
					break;
				// These two cases call the model directly with false and do not check a command or
				// CanPaste. Menu values with no case are ignored.
				case SystemTreeMenu.CopySelectedStack:
					stack = this.GetSelectedStack();
					if (stack != null)
					{
						ModelFacade.CopyStack(stack.ID, false);
					}
					break;
				case SystemTreeMenu.PasteSelectedStack:
					stack = this.GetSelectedStack();
					if (stack != null)
					{
						ModelFacade.PasteStack(stack.ID, false);
					}
					break;
			}
		}

		/// <summary>
		/// Answers a view's request with the currently selected speaker or stack, or with the whole
		/// stack collection. If nothing suitable is selected, no response is published.
		/// </summary>
		private void OnRequest(RequestPayload payload)
		{
			if (payload == null)
			{
				return;
			}
			StackEntity stack = null;
			SpeakerEntity speaker = null;
			switch (payload.ViewType)
			{
				// The preset view is answered with the selected speaker on
				// StatusViewResponseEvent.
				case RequestViewType.PresetView:
					speaker = this.GetSelectedSpeaker();
					if (speaker != null)
					{
						this.GetEvent<StatusViewResponseEvent>().Publish(speaker);
					}
					break;
				case RequestViewType.DspView:
					stack = this.GetSelectedStack();
					if (stack != null)
					{
						this.GetEvent<DspViewResponseEvent>().Publish(stack);
					}
					break;
				case RequestViewType.CobraNetBundleSetupView:
					// The CobraNet bundle and grouping views receive the whole collection, not a
					// selection.
					if (this.Stacks != null)
					{
						this.GetEvent<CobraNetBundleViewResponseEvent>().Publish(this.Stacks);
					}
					break;
				case RequestViewType.MixerRoutingView:
					stack = this.GetSelectedStack();
					if (stack != null)
					{
						this.GetEvent<MixerRoutingViewResponseEvent>().Publish(stack);
					}
					break;
				case RequestViewType.GroupingView:
					if (this.Stacks != null)
					{
						this.GetEvent<GroupingViewResponseEvent>().Publish(this.Stacks);
					}
					break;
				case RequestViewType.BeamSteeringView:
					stack = this.GetSelectedStack();
					if (stack != null)
					{
						this.GetEvent<BeamSteeringViewResponseEvent>().Publish(stack);
					}
					break;
			}
		}

		/// <summary>コールバック。オンライン/オフラインが変更した場合に実行される</summary>
		/// <param name="isOnline"></param>
		private void OnConnectionChanged(bool isOnline)
		{
			// オンライン/オフライン設定を更新する

			this.RaisePropertyChanged(() => this.IsOnline);
		}

		/// <summary>更新イベント。</summary>
		private void OnRefresh(object payload)
		{
			// Speaker collections are not watched, so a refresh is one point where handlers get
			// attached to speakers that appeared without a stack collection change.
			this.RaisePropertyChanged(() => this.IsProjectEnabled);
			this.RebindNotifyChanged();
			// When no project is enabled, both menu checks are cleared without publishing any menu
			// event.
			if (!ModelFacade.IsProjectEnabled)
			{
				this.UncheckAll();
			}
		}

		/// <summary>スタック削除イベント。</summary>
		private void OnStackDeleted(StackDeletedEvent.Data data)
		{
			// Deleting a stack can leave the project disabled, in which case the menu checks are
			// cleared as well.
			if (!ModelFacade.IsProjectEnabled)
			{
				this.UncheckAll();
			}
		}

		/// <summary>スタック コレクションが変更されたときのイベント ハンドラ。</summary>
		private void OnStackCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A stack collection change attaches handlers to the new stacks and their speakers,
			// then tells the view to re-read IsProjectEnabled.
			this.RebindNotifyChanged();
			this.RaisePropertyChanged(() => this.IsProjectEnabled);
		}

		private StackEntity GetSelectedStack()
		{
			if (this.Stacks == null)
			{
				return null;
			}
			// SingleOrDefault returns null when no stack is selected and throws
			// InvalidOperationException when more than one is.
			return this.Stacks.SingleOrDefault(item => (item != null) && (item.IsSelected));
		}

		private SpeakerEntity GetSelectedSpeaker()
		{
			if (this.Stacks == null)
			{
				return null;
			}
			// Returns the first selected speaker, in stack order and then speaker order. Unlike
			// IsSpeakerSelected, this skips no nulls.
			return this.Stacks.SelectMany(item => item.SpeakerEntities).FirstOrDefault(item => item.IsSelected);
		}

		/// <summary>スタック、およびスピーカーの PropertyChanged イベント ハンドラを登録し直します。</summary>
		private void RebindNotifyChanged()
		{
			if (this.Stacks == null)
			{
				return;
			}
			foreach (var stack in this.Stacks)
			{
				if (stack != null)
				{
					// Detaching before attaching keeps exactly one handler per entity, so calling
					// this from load, refresh and collection changes never adds duplicates.
					stack.UnBindNotifyChanged(this, this.OnStackPropertyChanged);
					stack.BindNotifyChanged(this, this.OnStackPropertyChanged);
					foreach (var speaker in stack.SpeakerEntities)
					{
						speaker.UnBindNotifyChanged(this, this.OnSpeakerPropertyChanged);
						speaker.BindNotifyChanged(this, this.OnSpeakerPropertyChanged);
					}
				}
			}
		}

		/// <summary>全アイテムを非選択状態にします。</summary>
		private void UnselectAll()
		{
			if (this.Stacks == null)
			{
				return;
			}
			// Null stacks are skipped. Each cleared flag may raise PropertyChanged and run the
			// selection handlers above.
			foreach (var stack in this.Stacks.Where(stk => stk != null))
			{
				stack.IsSelected = false;
				foreach (var speakerEntity in stack.SpeakerEntities)
				{
					speakerEntity.IsSelected = false;
				}
			}
		}

		/// <summary>
		/// Setting false never runs OnCobraNetChecked or OnGroupingChecked. It only raises
		/// PropertyChanged for a check that was on.
		/// </summary>
		private void UncheckAll()
		{
			this.IsCobraNetChecked = false;
			this.IsGroupingChecked = false;
		}

		#endregion
	}
}
