/*
 * View model for the dialog that checks speaker connections. On load it opens a check session
 * through ModelFacade and starts the speaker check. The outcome is handled either at once or later
 * through the TransactionComplete event, and OnSpeakerCheckComplete then either closes the dialog
 * or enables the configure and skip buttons. The button handlers only set Result, and OnUnloaded
 * reads Result to decide whether to close the connection before it ends the session.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using Livet.Messaging;
using Livet.Messaging.Windows;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.WpfLib.Common;
using WindowAction = Livet.Messaging.Windows.WindowAction;

namespace MELDARIA.ALControl.ViewModels
{
	/// <summary>
	/// スピーカ接続状態チェック画面の視覚モデル
	/// </summary>
	internal sealed class CheckConnectionDialogViewModel : ViewModelBase
	{
		/// <summary>
		/// スピーカチェックのトランザクション種別
		/// </summary>
		private const uint SpeakerCheckTransactionType = (uint)MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM.CheckSpeaker;

		/// <summary>
		/// These back the two button states. Reset clears both, and only OnSpeakerCheckComplete can
		/// set them true.
		/// </summary>
		private bool _isConfigureEnabled;
		private bool _isSkipConfiguringEnabled;

		/// <summary>
		/// ユーザー操作結果
		/// </summary>
		internal enum ResultKind
		{
			/// <summary>
			/// ユーザー操作結果(キャンセル)
			/// </summary>
			Cancel,

			/// <summary>
			/// ユーザー操作結果(設定実行)
			/// </summary>
			DoConfigure,

			/// <summary>
			/// ユーザー操作結果(設定スキップ)
			/// </summary>
			SkipConfiguring,

			/// <summary>
			/// ユーザー操作結果(接続完了)
			/// </summary>
			AllOk
		}

		/// <summary>
		/// ダイアログリザルト
		/// </summary>
		internal ResultKind Result { get; private set; }

		/// <summary>
		/// OKボタン操作可能状態
		/// </summary>
		public bool IsConfigureEnabled
		{
			get { return _isConfigureEnabled; }
			private set
			{
				if(_isConfigureEnabled == value)
				{
					return;
				}
				_isConfigureEnabled = value;
				RaisePropertyChanged(() => IsConfigureEnabled);
			}
		}

		/// <summary>
		/// 設定スキップボタン操作可能状態
		/// </summary>
		public bool IsSkipConfiguringEnabled
		{
			get { return _isSkipConfiguringEnabled; }
			private set
			{
				if(_isSkipConfiguringEnabled == value)
				{
					return;
				}
				_isSkipConfiguringEnabled = value;
				RaisePropertyChanged(()=> IsSkipConfiguringEnabled);
			}
		}

		#region ListView用プロパティ

		public ReadOnlyObservableCollection<ConnectionEntity> ConnectionEntities
		{
			get
			{
				// The list view binds directly to the model's checking list, so its rows follow
				// changes the model makes to that list.
				return ModelFacade.ProjectEntity.CheckingConnectionList;
			}
		}

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CheckConnectionDialogViewModel()
		{
		}
		/// <summary>
		/// 表示内容をnullに戻します
		/// </summary>
		internal void Reset()
		{
			Result = ResultKind.Cancel;
			IsConfigureEnabled = false;
			IsSkipConfiguringEnabled = false;
		}
		/// <summary>
		/// ビューが読み込まれて初めて表示する直前に呼ばれるメソッド
		/// </summary>
		protected sealed override void OnLoaded()
		{
			base.OnLoaded();

			ModelFacade.StartCheckingConnection();
			ModelFacade.MakeSpeakerUnitInformation();
			// A true result is handled here at once. Otherwise completion is expected through
			// OnTransactionComplete.
			bool allCleared =  ModelFacade.BeginCheckSpeaker();
			if(allCleared)
			{// 既に設定済みのスピーカであった
				OnSpeakerCheckComplete();
			}
		}

		/// <summary>
		/// ビューが左上の×ボタン等で、ビジュアルツリーから切り離される直前に呼ばれるメソッド
		/// </summary>
		protected sealed override void OnUnloaded()
		{
			base.OnUnloaded();
			// 状態に戻す
			switch(this.Result)
			{
				// Only a Cancel result closes the connection. That includes a dialog closed by the
				// newer-version warning. The other results do not close it here.
				case ResultKind.Cancel:
					// ダイアログがキャンセルされ、設定処理を全く実行しなかった。
					ModelFacade.BeginCloseConnection();
					break;
				case ResultKind.DoConfigure:
					// 設定処理を行う。
					break;
				case ResultKind.SkipConfiguring:
					// 設定処理をスキップして、ツリー構造同伴的には表示モードになる。
					break;
				case ResultKind.AllOk:
					// 接続に問題はなく、
					// 設定の書き込みは行われていない。
					// そのままツリー視覚及びコントロール視覚に移行する。
					break;
			}
			// This runs after every result and pairs with StartCheckingConnection in OnLoaded.
			ModelFacade.EndCheckingConnection();

		}

		/// <summary>
		/// 購読する各イベントを登録します
		/// </summary>
		protected sealed override void SubscribeEvents()
		{
			base.SubscribeEvents();

			// Paired with UnsubscribeEvents, so the handler is removed when the base class
			// unsubscribes.
			ModelFacade.TransactionComplete += this.OnTransactionComplete;
		}

		/// <summary>
		/// 購読する各イベントを解除します
		/// </summary>
		protected sealed override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			ModelFacade.TransactionComplete -= this.OnTransactionComplete;
		}

		private void OnTransactionComplete(uint transactionID, uint transactionType, int result)
		{
			if(transactionType != SpeakerCheckTransactionType)
			{
				return;
			}

			// Completion handling is queued through WpfUtility.BeginInvoke at
			// DispatcherPriority.Normal instead of running inside the event callback.
			WpfUtility.BeginInvoke(() => OnSpeakerCheckComplete(), DispatcherPriority.Normal, null);
		}

		private void OnSpeakerCheckComplete()
		{
			// スピーカのチェックが完了した
			bool allCleared = ModelFacade.IsAllCheckCleared();
			if(allCleared)
			{
				// スピーカの設定の上書き等は不要
				Result = ResultKind.AllOk;
				// The key "WindowsActionMessage" must match the view's Livet messenger trigger for
				// the window to close.
				var message = new WindowActionMessage("WindowsActionMessage", WindowAction.Close);
				Messenger.Raise(message);
			}
			else if(ModelFacade.IsNeedGuiUpdate())
			{
				// The newer-version warning closes the dialog without changing Result, so after
				// Reset it stays Cancel and OnUnloaded closes the connection.
				var information = new InformationMessage(
					MessageResources.ErrorDetectNewerVersion,
					UIResources.AppTitle,
					MessageBoxImage.Warning,
					"InformationDialog");
				Messenger.Raise(information);

				var message = new WindowActionMessage("WindowsActionMessage", WindowAction.Close);
				Messenger.Raise(message);
			}
			else
			{
				IsConfigureEnabled = true;
				// Configure is always offered here, while skip depends on what
				// CanSkipCheckConnection returns.
				IsSkipConfiguringEnabled = ModelFacade.CanSkipCheckConnection();
			}

		}

		#region ダイアログボタン操作コマンド

		/// <summary>
		/// 設定実行を行うボタンを押した時
		/// </summary>
		public void OnConfigure()
		{
			this.Result = ResultKind.DoConfigure;
		}

		/// <summary>
		/// 設定スキップを行うボタンを押した時
		/// </summary>
		public void OnSkipConfiguring()
		{
			// The model is told to skip before Result is set, and OnUnloaded does not close the
			// connection for this result.
			ModelFacade.SkipCheckConnection();
			this.Result = ResultKind.SkipConfiguring;
		}

		/// <summary>
		/// 接続を中止するボタンを押した時
		/// </summary>
		public void OnAbort()
		{
			this.Result = ResultKind.Cancel;
		}

		#endregion
	}
}
