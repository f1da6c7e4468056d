/*
 * Exposes the entities and operations of the MainControlProcessor singleton to the rest of the
 * application through static members. Every member resolves
 * MainControlProcessor.GetInstance().Interface afresh on each call and holds no reference of its
 * own. Most methods forward straight to the library. Those that change stored data also set the
 * ProjectEntity edit flags (IsEditedForProject, IsEditedForPreset) or clear each stack's
 * IsEditedForSteering around the library call, so callers need not track unsaved changes
 * themselves. StartNotification is called once at start-up to route library transaction callbacks
 * through Common.TransactionManager and republish them, and steering completion, as application
 * events. Timeouts reach the same completion handlers through RaiseTransactionTimeout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;

namespace MELDARIA.ALControl.Infrastructure.Models {
	/// <summary>
	/// コンポジションルートモジュール。
	/// アーキテクチャー上、エンティティへのアクセスは当該クラスを介して行います。
	/// エンティティは2次記憶装置からロードされたもののオンメモリーな常駐体です。
	/// エンティティの実体はMCPのメンバ変数に在ります。
	/// 概念上はMCPが箱でエンティティが中身です。
	/// </summary>
	public static class ModelFacade {
		///// <summary>デフォルトのスタックリンクID</summary>
		private const int DEFAULT_STACK_LINK_ID = 0;

		#region trans out
		/// <summary>タイムアウト通知のイベントハンドルです</summary>
		private static event MELDARIA.ALControlLib.MainControlProcessorSection.EngineTransactionCompleteHandler _transactionTimeoutHandler;
		#endregion trans out

		/// <summary>通知の開始と、通知したトランザクション状態を守るロック</summary>
		private static readonly object _notificationLock = new object();
		/// <summary>通知を開始したかどうか</summary>
		private static bool _isNotificationStarted;
		/// <summary>最後に通知したトランザクション状態（実行中なしは<see cref="Common.TransactionManager.TopPriorityTransactionType"/>と同じ値）</summary>
		private static TransactionTypeENUM _currentTransactionType = (TransactionTypeENUM)int.MaxValue;

		#region Propertyの定義

		/// <summary>
		/// Applicationのエンティティ
		/// </summary>
		public static ApplicationEntity ApplicationEntity {
			get {
				// Nothing is cached in the facade: each read goes to the processor singleton, so
				// this property reflects whatever entity the processor holds at that moment.
				return MainControlProcessor.GetInstance().Interface.GetApplicationEntity();
			}
		}

		/// <summary>
		/// プロジェクトのエンティティ
		/// </summary>
		public static ProjectEntity ProjectEntity {
			get {
				// Read through ProjectEntity on every access. The edit-flag updates in the methods
				// below all act on whatever object this returns at the time of the call.
				return MainControlProcessor.GetInstance().Interface.GetProjectEntity();
			}
		}

		/// <summary>
		/// 認証情報のエンティティ
		/// </summary>
		public static SecurityEntity SecurityEntity {
			get {
				return MainControlProcessor.GetInstance().Interface.GetSecurityEntity();
			}
		}

		/// <summary>
		/// スタックのエンティティ
		/// </summary>
		public static ReadOnlyObservableCollection<StackEntity> StackEntities {
			get {
				// Uses link ID 0 from DEFAULT_STACK_LINK_ID. Every internal GetStackEntities()
				// call in this class uses the same default, so IsProjectEnabled, LoadPreset,
				// TrashPreset and ApplySteeringParameter only ever see stacks under link 0.
				return GetStackEntities(DEFAULT_STACK_LINK_ID);
			}
		}

		/// <summary>
		/// プレセットのエンティティ
		/// </summary>
		public static ReadOnlyCollection<PresetEntity> PresetEntities {
			get {
				// Returned as a read-only collection; preset changes go through LoadPreset,
				// StorePreset, TrashPreset and the name-edit pair instead.
				return MainControlProcessor.GetInstance().Interface.GetPresets();
			}
		}

		/// <summary>
		/// グルーピングのエンティティ
		/// </summary>
		public static ReadOnlyCollection<GroupingEntity> GroupingEntities {
			get {
				return MainControlProcessor.GetInstance().Interface.GetGroupingEntities();
			}
		}

		/// <summary>
		/// オンライン状態
		/// </summary>
		public static bool IsOnline {
			get {
				// The getter and setter are separate library calls; the facade adds no
				// synchronisation between a read and a following write.
				return MainControlProcessor.GetInstance().Interface.GetIsOnline();
			}
			set {
				// The value is forwarded unchanged and no edit flag is set, unlike most write
				// operations further down.
				MainControlProcessor.GetInstance().Interface.SetIsOnline(value);
			}
		}

		/// <summary>
		/// オフライン状態を取得するプロパティ
		/// </summary>
		public static bool IsOffline {
			get {
				// Negates the same query that IsOnline reads. There is no setter, so switching to
				// offline is done by setting IsOnline to false.
				return !MainControlProcessor.GetInstance().Interface.GetIsOnline();
			}
		}

		/// <summary>
		/// 通信状態
		/// </summary>
		public static bool IsConnected {
			get {
				return MainControlProcessor.GetInstance().Interface.GetIsConnected();
			}
		}

		/// <summary>
		/// 現在のプロジェクトが有効か
		/// </summary>
		public static bool IsProjectEnabled {
			get {
				IEnumerable<StackEntity> entities = GetStackEntities();
				// A project counts as enabled only when the link-0 stack collection is non-null
				// and holds at least one stack. RemoveStack relies on this to clear
				// IsEditedForProject once the last stack is gone.
				return ((entities != null) && (entities.Count() > 0));
			}
		}

		/// <summary>
		/// ログイン状態
		/// </summary>
		public static UserLevelType CurrentUserLevel {
			get {
				// The level is read from the library each time. It therefore changes after
				// LoginAdministrator or LogoutAdministrator without any notification from this
				// class.
				return MainControlProcessor.GetInstance().Interface.GetCurrentUserLevel();
			}
		}

		/// <summary>
		/// 現在開いているプレセット番号
		/// </summary>
		public static int CurrentPresetNumber {
			get {
				// Reports the preset the library has open. The boot preset below is a separate
				// number, changed only through SetupBootPresetNumber.
				return MainControlProcessor.GetInstance().Interface.GetCurrentPresetNumber();
			}
		}

		/// <summary>
		/// 起動プレセット番号
		/// </summary>
		public static int BootPresetNumber {
			get {
				return MainControlProcessor.GetInstance().Interface.GetPowerOnPresetNumber();
			}
		}

		/// <summary>
		/// CobraNet優先度
		/// </summary>
		public static Byte[] CobraNetPriority {
			get {
				// The array is passed through in both directions without being copied here. These
				// network setters set no edit flag on their own; the configuration commit method
				// near the end of the class marks the project edited.
				return MainControlProcessor.GetInstance().Interface.GetCobraNetPriority();
			}
			set {
				MainControlProcessor.GetInstance().Interface.SetCobraNetPriority(value);
			}
		}

		/// <summary>
		/// CobraNet遅延時間
		/// </summary>
		public static CobraNetLatencyKind CobraNetLatency {
			get {
				// Forwarded as the library's own enum type with no range check in the facade.
				return MainControlProcessor.GetInstance().Interface.GetCobraNetLatency();
			}
			set {
				MainControlProcessor.GetInstance().Interface.SetCobraNetLatency(value);
			}
		}

		/// <summary>
		/// CobraNetビット長
		/// </summary>
		public static CobraNetBitLengthKind CobraNetBitLength {
			get {
				return MainControlProcessor.GetInstance().Interface.GetCobraNetBitLength();
			}
			set {
				MainControlProcessor.GetInstance().Interface.SetCobraNetBitLength(value);
			}
		}
		#endregion Propertyの定義

		#region イベントハンドラの定義

		/// <summary>
		/// トランザクション開始通知
		/// </summary>
		public static event MELDARIA.ALControlLib.MainControlProcessorSection.EngineTransactionStartHandler TransactionStart {
			add {
				// Subscriptions go straight to the library's event and the facade keeps no record
				// of them. Removal therefore needs a delegate equal to the one that was added.
				MainControlProcessor.GetInstance().Interface.TransactionStart += value;
			}
			remove {
				MainControlProcessor.GetInstance().Interface.TransactionStart -= value;
			}
		}

		/// <summary>
		/// トランザクション完了通知
		/// </summary>
		public static event MELDARIA.ALControlLib.MainControlProcessorSection.EngineTransactionCompleteHandler TransactionComplete {
			add {
				///// not concurrent,this is Singleton class
				_transactionTimeoutHandler += value;
				// Each handler is first added to _transactionTimeoutHandler so
				// RaiseTransactionTimeout can call it as well. Adding and removing must stay
				// paired in both places, or a handler would receive timeouts but not completions,
				// or the reverse.
				MainControlProcessor.GetInstance().Interface.TransactionComplete += value;
			}
			remove {
				///// not concurrent,this is Singleton class
				_transactionTimeoutHandler -= value;
				// Removal mirrors the add on both lists; a delegate added twice needs two removals
				// to leave both.
				MainControlProcessor.GetInstance().Interface.TransactionComplete -= value;
			}
		}

		/// <summary>
		/// 画面更新通知
		/// </summary>
		public static event MELDARIA.ALControlLib.MainControlProcessorSection.EngineNotifyInvalidateHandler NotifyInvalidate {
			add {
				// Forwarded directly to the library's invalidate event; nothing passes through
				// this class when it fires.
				MainControlProcessor.GetInstance().Interface.NotifyInvalidate += value;
			}
			remove {
				MainControlProcessor.GetInstance().Interface.NotifyInvalidate -= value;
			}
		}

		/// <summary>
		/// トランザクションタイムアウトを通知する。
		/// </summary>
		/// <param name="id">トランザクションのID</param>
		/// <param name="type">トランザクションのコマンド値</param>
		internal static void RaiseTransactionTimeout(UInt32 id, UInt32 type) {
			// With no subscriber the timeout is dropped without any effect.
			if (_transactionTimeoutHandler != null) {
				// Timeouts reuse the completion signature with result -1. Because the result is
				// ignored there, a handler such as OnTransactionComplete unregisters a timed-out
				// transaction exactly as it would a completed one.
				_transactionTimeoutHandler(id, type, -1);
			}
		}

		/// <summary>
		/// ライブラリーの通知をアプリケーションのイベントへつなぐ。
		/// モデルの準備（Prepare）とBootstrapperの実行の後、プログラムの開始時に一度呼び出す。
		/// トランザクションの開始・完了（タイムアウトを含む）は<see cref="Common.TransactionManager"/>に登録・解除され
		/// <see cref="TransactionChangedEvent"/>で、操舵試聴の完了は<see cref="BeamSteeringSimulationCompletedEvent"/>で通知される。
		/// </summary>
		public static void StartNotification() {
			// The flag is tested and set under _notificationLock, so only the first of any
			// concurrent callers continues and every later call returns at once. Without this, a
			// second call would subscribe the handlers again, and every transaction would be
			// registered, unregistered and published twice.
			lock (_notificationLock) {
				if (_isNotificationStarted) {
					return;
				}
				_isNotificationStarted = true;
			}
			// Subscribing happens outside the lock because the flag already allows only one pass.
			// Going through the facade's own TransactionComplete accessor, rather than the library
			// event directly, also puts OnTransactionComplete into the timeout list.
			TransactionStart += OnTransactionStart;
			TransactionComplete += OnTransactionComplete;
			// Steering completion is hooked through a setter rather than an event, using the same
			// SetSteeringSimulationCompleteCallback that other code can call.
			SetSteeringSimulationCompleteCallback(OnSteeringSimulationComplete);
		}

		/// <summary>トランザクション開始時にトランザクションを登録し、状態の変更を通知する</summary>
		private static void OnTransactionStart(uint transactionId, uint transactionType) {
			// The library's uint type is cast to TransactionTypeENUM without a range check.
			// Registering before publishing means PublishTransactionChanged reads a priority that
			// already includes this transaction.
			Common.TransactionManager.Instance.Register(transactionId, (TransactionTypeENUM)transactionType);
			PublishTransactionChanged();
		}

		/// <summary>トランザクション完了（タイムアウトを含む）時に登録を解除し、状態の変更を通知する</summary>
		private static void OnTransactionComplete(uint transactionId, uint transactionType, int result) {
			// The result is ignored, so success, failure and a timeout (-1) all unregister the ID.
			// Unregistering comes before publishing for the same reason as in OnTransactionStart.
			Common.TransactionManager.Instance.Unregister(transactionId);
			PublishTransactionChanged();
		}

		/// <summary>前回通知したトランザクション状態と現在の状態を通知する</summary>
		private static void PublishTransactionChanged() {
			// Read outside the lock: a timeout reaches here holding the TransactionManager's lock.
			TransactionTypeENUM currentType = Common.TransactionManager.Instance.TopPriorityTransactionType;
			TransactionTypeENUM previousType;
			lock (_notificationLock) {
				// The previous value is read and replaced in one locked step, so two concurrent
				// publishers each see a distinct previous value. For example, the first start of a
				// transaction of type T publishes ((TransactionTypeENUM)int.MaxValue, T). Its
				// completion, with nothing else running, publishes (T, the manager's empty-state
				// value).
				previousType = _currentTransactionType;
				_currentTransactionType = currentType;
			}
			// Published after the lock is released, so subscriber work does not block other
			// threads waiting on _notificationLock. A payload goes out on every start and
			// completion, even when the top-priority type did not change, so subscribers may
			// receive equal previous and current values.
			Common.Service.GetEvent<TransactionChangedEvent>().Publish(new TransactionChangedPayload(previousType, currentType));
		}

		/// <summary>操舵試聴の計算完了を通知する</summary>
		private static void OnSteeringSimulationComplete(int result, ushort stackId) {
			// The int result is cast to SimulationResult without validation, and the stack ID
			// passes through unchanged.
			Common.Service.GetEvent<BeamSteeringSimulationCompletedEvent>().Publish(
				new BeamSteeringSimulationCompletedPayload((SimulationResult)result, stackId));
		}
		#endregion イベントハンドラの定義

		#region Methodの定義

		/// <summary>
		/// 操舵試聴処理完了通知のコールバックを設定する
		/// </summary>
		/// <param name="callback">コールバック</param>
		public static void SetSteeringSimulationCompleteCallback(MELDARIA.ALControlLib.MainControlProcessorSection.EngineNotifySteeringSimulationCompleteHandler callback) {
			// StartNotification uses this to install OnSteeringSimulationComplete; the delegate is
			// forwarded as given.
			MainControlProcessor.GetInstance().Interface.SetNotifySteeringSimulationCompleteHandler(callback);
		}

		/// <summary>
		/// プリセット読み込み
		/// </summary>
		public static bool LoadPreset(int presetNumber) {
			// The int is narrowed to UInt16, so only 0–65535 fits. In an unchecked context, 70000
			// would arrive as 4464.
			bool ret = MainControlProcessor.GetInstance().Interface.LoadPreset((UInt16)presetNumber);
			// Both flags change whether or not the load reported success: the preset counts as
			// unmodified and the project as modified.
			ProjectEntity.IsEditedForPreset = false;
			ProjectEntity.IsEditedForProject = true;

			// After a load, each link-0 stack's IsEditedForSteering is cleared; stacks under other
			// link IDs are left alone.
			foreach (StackEntity entity in GetStackEntities())
			{
				entity.IsEditedForSteering = false;
			}

			return ret;
		}

		/// <summary>
		/// プリセット保存
		/// </summary>
		public static bool StorePreset(int presetNumber) {
			// Uses the same narrowing as LoadPreset. Saving clears the preset flag and marks the
			// project edited whatever ret is, but leaves the stacks' steering flags untouched.
			bool ret = MainControlProcessor.GetInstance().Interface.SavePreset((UInt16)presetNumber);
			ProjectEntity.IsEditedForPreset = false;
			ProjectEntity.IsEditedForProject = true;
			return ret;
		}

		/// <summary>
		/// 現PresetをTrash
		/// </summary>
		public static bool TrashPreset() {
			// Unlike LoadPreset, trashing leaves IsEditedForProject as it was. It only clears the
			// preset flag and every link-0 stack's steering flag, regardless of ret.
			bool ret = MainControlProcessor.GetInstance().Interface.TrashPreset();
			ProjectEntity.IsEditedForPreset = false;

			foreach (StackEntity entity in GetStackEntities())
			{
				entity.IsEditedForSteering = false;
			}

			return ret;
		}

		/// <summary>
		/// Presetの名称編集を開始する
		/// </summary>
		public static ReadOnlyCollection<PresetEntity> StartPresetNameEdit() {
			return MainControlProcessor.GetInstance().Interface.StartPresetNameEdit();
		}

		/// <summary>
		/// Presetの名称編集を終了する
		/// </summary>
		public static bool EndPresetNameEdit(bool isOk) {
			// Every End*Edit method in this class follows the same rule. IsEditedForProject is set
			// only when the user confirmed (isOk) and the library accepted (ret); a cancel or a
			// failed end leaves the flags as they were. The library's result is returned either
			// way, and the flag is only ever raised here, never cleared.
			bool ret = MainControlProcessor.GetInstance().Interface.EndPresetNameEdit(isOk);
			if (isOk) {
				if (ret) {
					ProjectEntity.IsEditedForProject = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// CobraNetのBundle受信設定を開始する
		/// </summary>
		public static ReadOnlyCollection<CobraNetBundleEntity> StartBundleRxEdit() {
			return MainControlProcessor.GetInstance().Interface.StartBundleRxEdit();
		}

		/// <summary>
		/// CobraNetのBundle受信設定を終了する
		/// </summary>
		public static bool EndBundleRxEdit(bool isOk) {
			// Follows the same confirm-and-succeed rule as EndPresetNameEdit.
			bool ret = MainControlProcessor.GetInstance().Interface.EndBundleRxEdit(isOk);
			if (isOk) {
				if (ret) {
					ProjectEntity.IsEditedForProject = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// CobraNetのBundle送信設定を開始する
		/// </summary>
		public static ReadOnlyCollection<CobraNetOutputEntity> StartBundleTxEdit() {
			return MainControlProcessor.GetInstance().Interface.StartBundleTxEdit();
		}

		/// <summary>
		/// CobraNetのBundle送信設定を終了する
		/// </summary>
		public static bool EndBundleTxEdit(bool isOk) {
			// Follows the same confirm-and-succeed rule; the send-side edit has no separate flag
			// of its own.
			bool ret = MainControlProcessor.GetInstance().Interface.EndBundleTxEdit(isOk);
			if (isOk) {
				if (ret) {
					ProjectEntity.IsEditedForProject = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// 既に登録されているスタック名かどうか判定
		/// </summary>
		public static bool IsExistStackName(string stackName){
			return MainControlProcessor.GetInstance().Interface.IsExistStackName(stackName);
		}

		/// <summary>
		/// 既に登録されているスタック名かどうか判定
		/// </summary>
		public static bool IsExistStackName(string stackName, UInt16 stackId) {
			return MainControlProcessor.GetInstance().Interface.IsExistStackName(stackName, stackId);
		}

		/// <summary>
		/// 正常系通信状態監視を起動する
		/// </summary>
		public static void StartCheckingConnection() {
			// The Start and End calls in this group are plain forwards. The facade keeps no
			// running state, so pairing each Start with its End is left to the caller.
			MainControlProcessor.GetInstance().Interface.StartCheckingConnection();
		}

		/// <summary>
		/// 正常系通信状態監視を終了する
		/// </summary>
		public static void EndCheckingConnection() {
			MainControlProcessor.GetInstance().Interface.EndCheckingConnection();
		}

		/// <summary>
		/// 常時系通信を起動する
		/// </summary>
		public static void StartCommunication() {
			MainControlProcessor.GetInstance().Interface.StartCommunication();
		}

		/// <summary>
		/// 常時系通信を終了する。
		/// </summary>
		public static void EndCommunication() {
			MainControlProcessor.GetInstance().Interface.EndCommunication();
		}

		/// <summary>
		/// 異常系ログ取得を起動する
		/// </summary>
		public static void StartImpedimentLog() {
			MainControlProcessor.GetInstance().Interface.StartImpedimentLog();
		}

		/// <summary>
		/// 異常系ログ取得を終了する
		/// </summary>
		public static void EndImpedimentLog() {
			MainControlProcessor.GetInstance().Interface.EndImpedimentLog();
		}

		/// <summary>
		/// 異常系ログフィルタリング設定を開始する
		/// </summary>
		public static ReadOnlyCollection<ImpedimentFilterEntity> StartImpedimentLogFilterEdit() {
			return MainControlProcessor.GetInstance().Interface.StartImpedimentLogFilterEdit();
		}

		/// <summary>
		/// 異常系ログフィルタリング設定を終了する
		/// </summary>
		public static bool EndImpedimentLogFilterEdit(bool isOK) {
			// Follows the same confirm-and-succeed rule as the other End*Edit methods.
			bool ret = MainControlProcessor.GetInstance().Interface.EndImpedimentLogFilterEdit(isOK);
			if (isOK) {
				if (ret) {
					ProjectEntity.IsEditedForProject = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// 異常系ログを削除する
		/// </summary>
		public static bool DeleteImpedimentLog() {
			return MainControlProcessor.GetInstance().Interface.DeleteImpedimentLog();
		}

		/// <summary>
		/// IP設定を変更する
		/// </summary>
		/// <param name="macAddress">対象となるMAC Address</param>
		/// <param name="ipAddress">変更後のIP Address</param>
		/// <param name="subnetMask">変更後のSunnet Mask</param>
		/// <param name="gateway">変更後のdefault gateway</param>
		public static void ModifyIpSetting(UInt64 macAddress, IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway) {
			// The MAC address is passed as a UInt64 and the three addresses unchanged. No edit
			// flag is set, and completion is signalled separately through EndIpSetting.
			MainControlProcessor.GetInstance().Interface.ModifyIpSetting(macAddress, ipAddress, subnetMask, gateway);
		}

		/// <summary>
		/// セキュリティ設定編集開始処理
		/// </summary>
		public static SecurityEntity StartSecurityEdit() {
			return MainControlProcessor.GetInstance().Interface.StartSecurityEdit();
		}

		/// <summary>
		/// セキュリティ設定編集終了処理
		/// </summary>
		public static bool EndSecurityEdit(bool isOK, bool isEditProject, bool isEditPreset) {
			// Both edit flags go to the library as well as being used below.
			bool ret = MainControlProcessor.GetInstance().Interface.EndSecurityEdit(isOK, isEditProject, isEditPreset);
			if (isOK) {
				if (ret) {
					// The |= only ever raises the flags. With isEditProject false, an already-set
					// IsEditedForProject stays true, and a false flag is never cleared by this
					// method.
					ProjectEntity.IsEditedForProject |= isEditProject;
					ProjectEntity.IsEditedForPreset |= isEditPreset;
				}
			}
			return ret;
		}

		/// <summary>
		/// 操作履歴ログ取得を起動する
		/// </summary>
		public static void StartOperationLog() {
			MainControlProcessor.GetInstance().Interface.StartOperationLog();
		}

		/// <summary>
		/// 操作履歴ログ取得を終了する
		/// </summary>
		public static void EndOperationLog() {
			MainControlProcessor.GetInstance().Interface.EndOperationLog();
		}

		/// <summary>
		/// ログフィルタリング設定を開始する
		/// </summary>
		public static ReadOnlyCollection<LogFilterEntity> StartOperationLogFilterEdit() {
			return MainControlProcessor.GetInstance().Interface.StartOperationLogFilterEdit();
		}

		/// <summary>
		/// ログフィルタリング設定を終了する
		/// </summary>
		public static bool EndOperationLogFilterEdit(bool isOK) {
			bool ret = MainControlProcessor.GetInstance().Interface.EndOperationLogFilterEdit(isOK);
			if (isOK) {
				if (ret) {
					ProjectEntity.IsEditedForProject = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// 操作履歴ログを削除する
		/// </summary>
		public static bool DeleteOperationLog() {
			return MainControlProcessor.GetInstance().Interface.DeleteOperationLog();
		}

		/// <summary>
		/// Administratorのパスワードをセットする
		/// </summary>
		public static void SetAuthorityPassword(string password) {
			MainControlProcessor.GetInstance().Interface.SetAuthorityPassword(password);
		}

		/// <summary>
		/// 受信一括設定の受付状態周知を開始する
		/// </summary>
		public static void StartReceiveBulk() {
			MainControlProcessor.GetInstance().Interface.StartReceiveBulk();
		}

		/// <summary>
		/// 受信一括設定の受付状態周知を終了する
		/// </summary>
		public static void EndReceiveBulk(bool isAccepted) {
			// The caller's accept or decline decision is forwarded as is.
			MainControlProcessor.GetInstance().Interface.EndReceiveBulk(isAccepted);

		}

		/// <summary>
		/// 受信一括設定のマスターとなるIPアドレスをセットする
		/// </summary>
		public static void SetBulkMaster(IPAddress masterIp) {
			MainControlProcessor.GetInstance().Interface.SetBulkMaster(masterIp);
		}

		/// <summary>
		/// 利用者一覧の取得を開始する
		/// </summary>
		public static bool BeginGettingReceiveBulkList(IPAddress ipAddress) {
			// Returns the library's boolean for starting the list request.
			// TerminateGettingReceiveBulkList ends it, and the facade does not check that a start
			// preceded the end.
			return MainControlProcessor.GetInstance().Interface.BeginGettingReceiveBulkList(ipAddress);
		}

		/// <summary>
		/// 利用者一覧の取得を終了する
		/// </summary>
		public static void TerminateGettingReceiveBulkList() {
			MainControlProcessor.GetInstance().Interface.TerminateGettingReceiveBulkList();
		}

		/// <summary>
		/// 受信一括設定の利用者を削除する
		/// </summary>
		public static void DeleteReceiveBulkUnit(ushort deviceId) {
			MainControlProcessor.GetInstance().Interface.DeleteReceiveBulkUnit(deviceId);
		}

		/// <summary>
		/// 受信一括設定の利用ユニットを追加する
		/// </summary>
		public static bool BeginAddReceiveBulkUnit(IPAddress ipAddress) {
			return MainControlProcessor.GetInstance().Interface.BeginAddReceiveBulkUnit(ipAddress);
		}

		#region deprecated
		/// <summary>
		/// グルーピング機能を行うにあたり最初に呼び出す。
		/// </summary>
		[Obsolete("当該メソッドを使用することはありません。", true)]
		public static void StartGroupingEdit() {
			// The Obsolete attribute with error set to true makes any call site fail to compile.
			// Neither method in this region can be reached from code built against this class.
			MainControlProcessor.GetInstance().Interface.StartGroupingEdit();
		}

		/// <summary>
		/// グルーピング機能を終了する
		/// </summary>
		/// <remarks>ok押下で最後スタック削除のため、ModelFacadeでは前後の状態管理に関与しない</remarks>
		[Obsolete("当該メソッドを使用することはありません。", true)]
		public static void EndGroupingEdit(bool isOk) {
			MainControlProcessor.GetInstance().Interface.EndGroupingEdit(isOk);
		}
		#endregion deprecated

		/// <summary>
		/// プロジェクトを新規作成する。
		/// </summary>
		public static bool CreateProject() {
			// The project flag is cleared before the library call, so it is false even if
			// CreateProject then returns false.
			ProjectEntity.IsEditedForProject = false;
			return MainControlProcessor.GetInstance().Interface.CreateProject();
		}

		/// <summary>
		/// ファイルからプロジェクトをOpenする。
		/// </summary>
		/// <param name="filePath">対象となるファイルのパス</param>
		/// <returns>指定したファイルが普通の場合true。</returns>
		public static bool BeginOpenProject(string filePath) {
			// Begin* methods return the library's boolean for starting the operation. The facade
			// neither observes completion nor sets any edit flag for open or save.
			return MainControlProcessor.GetInstance().Interface.BeginOpenProject(filePath);
		}

		/// <summary>
		/// プロジェクトをSaveする。
		/// </summary>
		public static bool BeginSaveProject() {
			return MainControlProcessor.GetInstance().Interface.BeginSaveProject();
		}

		/// <summary>
		/// プロジェクトをSaveAsする。
		/// </summary>
		public static bool BeginSaveProjectAs(string filePath) {
			return MainControlProcessor.GetInstance().Interface.BeginSaveProjectAs(filePath);
		}

		/// <summary>
		/// Administratorでログインする。
		/// </summary>
		/// <param name="password">対象となるアドミニストレータパスワード。</param>
		public static bool LoginAdministrator(string password) {
			// Login goes through ChangeUser with only the password; the resulting level is read
			// back through CurrentUserLevel.
			return MainControlProcessor.GetInstance().Interface.ChangeUser(password);
		}

		/// <summary>
		/// Administratorでログアウトする。
		/// </summary>
		public static bool LogoutAdministrator() {
			return MainControlProcessor.GetInstance().Interface.LogoutAdministrator();
		}

		/// <summary>
		/// アンプと接続する処理
		/// </summary>
		public static bool BeginOpenConnection() {
			return MainControlProcessor.GetInstance().Interface.BeginOpenConnection();
		}

		/// <summary>
		/// FMP切断要求を行います
		/// </summary>
		public static bool BeginCloseConnection() {
			return MainControlProcessor.GetInstance().Interface.BeginCloseConnection();
		}

		/// <summary>
		/// BootPreset番号の設定を行う。
		/// </summary>
		public static bool SetupBootPresetNumber(int presetNumber) {
			// The int is passed without narrowing, unlike LoadPreset. IsEditedForProject is set
			// even when isOk is false.
			bool isOk = MainControlProcessor.GetInstance().Interface.SetPowerOnPresetNumber(presetNumber);
			ProjectEntity.IsEditedForProject = true;
			return isOk;
		}

		/// <summary>
		/// 新規スタックを追加する
		/// </summary>
		/// <param name="stackName">新規スタック名</param>
		/// <param name="speakerNames">スタックを構成するスピーカー名リスト</param>
		public static void AddNewStack(string stackName, params string[] speakerNames) {
			// With params, callers can list speaker names one by one, and calling with none
			// forwards an empty array. The flag is set only after the call returns, so it stays
			// unchanged if the call throws.
			MainControlProcessor.GetInstance().Interface.AddNewStack(stackName, speakerNames);
			ProjectEntity.IsEditedForProject = true;
		}

		/// <summary>
		/// 指定した名前が重複しているかチェックする
		/// </summary>
		/// <param name="names">名前</param>
		/// <returns>
		///  0   ：重複なし
		///  0以外：HashCode
		/// </returns>
		public static int CheckDuplicateName(params string[] names) {
			// The library's value is returned as is; under the documented contract, 0 means no
			// duplicate was found.
			return MainControlProcessor.GetInstance().Interface.CheckDuplicateName(names);
		}

		/// <summary>
		/// IP設定修工程終了の通知を行うメソッド
		/// </summary>
		public static void EndIpSetting() {
			MainControlProcessor.GetInstance().Interface.EndIpSetting();
		}

		/// <summary>
		/// ip設定機能の接続対象スピーカユニット一覧の取得を開始する
		/// </summary>
		public static bool BeginGettingUnitIPList(IPAddress ipAddress) {
			// Like the bulk-list pair above, starting and terminating the unit list are
			// independent forwards with no state kept here.
			return MainControlProcessor.GetInstance().Interface.BeginGettingUnitIPList(ipAddress);
		}

		/// <summary>
		/// ip設定機能の接続対象スピーカユニット一覧の取得を終了する
		/// </summary>
		public static void TerminateGettingUnitIPList() {
			MainControlProcessor.GetInstance().Interface.TerminateGettingUnitIPList();
		}

		/// <summary>
		/// 接続機能にて udp Blink処理を行う
		/// </summary>
		/// <param name="pcIp">該当 PCの IP</param>
		/// <param name="macAddress">対象ユニットのMACアドレス</param>
		/// <param name="isLedOn">要求 LED状態</param>
		public static bool BeginUdpBlinkLed(IPAddress pcIp, ulong macAddress, bool isLedOn) {
			// Maps the bool onto the library's control ID: true sends LedOn and false sends
			// LedOff.
			UdpControlId ctrlId = (isLedOn ? UdpControlId.LedOn : UdpControlId.LedOff);
			return MainControlProcessor.GetInstance().Interface.BeginUdpBlinkLed(pcIp, macAddress, ctrlId);
		}

		/// <summary>
		/// ip設定機能にてリセットコマンドを送信する
		///
		/// </summary>
		/// <returns>不正送信の場合 false</returns>
		public static bool SendIpSetting() {
			return MainControlProcessor.GetInstance().Interface.SendIpSetting();
		}

		/// <summary>
		/// 対象ユニットの登録を削除する
		/// </summary>
		public static void DeleteUnit(UInt16 deviceId) {
			MainControlProcessor.GetInstance().Interface.DeleteUnit(deviceId);
		}

		/// <summary>
		/// ファームウェア書き込み処理
		/// </summary>
		/// <param name="deviceId">対象スピーカのデバイスID</param>
		public static bool BeginUpdateFirmware(UInt16 deviceId) {
			return MainControlProcessor.GetInstance().Interface.BeginUpdateFirmware(deviceId);
		}

		/// <summary>
		/// ユニットID設定情報の送信を開始する
		/// </summary>
		/// <returns>送信を開始した場合true</returns>
		public static bool BeginSendUnitIdSetting() {
			return MainControlProcessor.GetInstance().Interface.BeginSendUnitIdSetting();
		}


		/// <summary>
		/// LEDを点滅させる
		/// </summary>
		/// <param name="ipAddress">対象ユニットのIP Address</param>
		/// <param name="controlLed">要求処理</param>
		public static bool BeginBlinkLed(IPAddress ipAddress, ControlLed controlLed = ControlLed.On) {
			// The default argument makes a call with only an address request LedOn. The overload
			// below has no default and is chosen by a UInt16 first argument.
			return MainControlProcessor.GetInstance().Interface.BeginBlinkLed(ipAddress, controlLed);
		}
		/// <summary>
		/// ユニットのLEDを点滅させる。
		/// </summary>
		/// <param name="speakerID">スピーカID</param>
		/// <param name="controlLed">LED点灯／消灯の要求</param>
		public static bool BeginBlinkLed(UInt16 speakerID, ALControlLibIF.ControlLed controlLed) {
			return MainControlProcessor.GetInstance().Interface.BeginBlinkLed(speakerID, controlLed);
		}

		/// <summary>
		/// 指定したスピーカユニットのIDを変更します
		/// </summary>
		/// <param name="deviceID">対象スピーカユニットのデバイスID</param>
		/// <param name="unitIdName">変更後のユニット名</param>
		public static void SetUnitId(UInt16 deviceID, UnitNameEntity unitIdName) {
			MainControlProcessor.GetInstance().Interface.SetUnitId(deviceID, unitIdName);
		}

		/// <summary>
		/// 指定したユニットを追加する
		/// </summary>
		public static bool BeginAddUnit(IPAddress ipAddress) {
			return MainControlProcessor.GetInstance().Interface.BeginAddUnit(ipAddress);
		}

		/// <summary>
		/// IP設定処理を開始する
		/// </summary>
		public static void StartIpSetting() {
			MainControlProcessor.GetInstance().Interface.StartIpSetting();
		}

		/// <summary>
		/// スタックを削除します
		/// </summary>
		/// <param name="stackId">スタックのID</param>
		/// <returns>スタック削除が可能な状態でメソッドが実行された場合はtrue、それ以外はfalse</returns>
		public static bool RemoveStack(ushort stackId) {
			bool isOk = MainControlProcessor.GetInstance().Interface.RemoveStack(stackId);
			// Instead of being set to true, the flag takes the value of IsProjectEnabled. Removing
			// the last link-0 stack leaves it false, and any remaining stack makes it true. This
			// runs after the library call so the count reflects the removal, and it applies
			// whether or not isOk is true.
			ProjectEntity.IsEditedForProject = IsProjectEnabled;
			return isOk;
		}

		/// <summary>
		/// スタックを複製するスタック名を取得します
		/// </summary>
		/// <param name="id">スタックID</param>
		/// <returns>スタック名</returns>
		public static string GetCloneStackName(ushort id) {
			return MainControlProcessor.GetInstance().Interface.GetCloneStackName(id);
		}

		/// <summary>
		/// スタックを複製します
		/// </summary>
		/// <param name="stackId">スタックID</param>
		/// <param name="stackName">スタック名</param>
		public static void CloneStack(ushort stackId, string stackName) {
			MainControlProcessor.GetInstance().Interface.CloneStack(stackId, stackName);
			// Cloning marks the project edited. CopyStack below sets no flag; only a paste that
			// passes its check marks the preset edited.
			ProjectEntity.IsEditedForProject = true;
		}

		/// <summary>
		/// スタックのコピーを行います
		/// allFlg=trueの際 スタックパラメータ + スピーカパラメータをコピーします
		/// allFlg=falseの際 スタックパラメータをコピーします
		/// </summary>
		/// <param name="stackId">スタックID</param>
		/// <param name="allFlg">オプションフラグ</param>
		public static void CopyStack(ushort stackId, bool allFlg) {
			MainControlProcessor.GetInstance().Interface.CopyStack(stackId, allFlg);
		}

		/// <summary>
		/// スタックのペーストを行います
		/// allFlg＝trueの際 スタックパラメータ + スピーカパラメータをペーストします
		/// allFlg=falseの際 スタックパラメータをペーストします
		/// </summary>
		/// <param name="stackId">スタックID</param>
		/// <param name="allFlg">オプションフラグ</param>
		public static void PasteStack(ushort stackId, bool allFlg) {
			// The interface is fetched once, so the check and the paste go to the same object.
			IMainControlProcessor interfaceObj = MainControlProcessor.GetInstance().Interface;
			bool ret = interfaceObj.CanPasteStack(stackId, allFlg);
			// The paste runs only when CanPasteStack allows it with the same allFlg. Otherwise
			// nothing happens, and the caller gets no sign of it because the method returns void.
			// A successful paste sets IsEditedForPreset, not the project flag.
			if (ret) {
				interfaceObj.PasteStack(stackId, allFlg);
				ProjectEntity.IsEditedForPreset = true;
			}
		}

		/// <summary>
		/// スピーカのコビー
		/// </summary>
		/// <param name="speakerId">スピーカID</param>
		public static void CopySpeaker(ushort speakerId) {
			MainControlProcessor.GetInstance().Interface.CopySpeaker(speakerId);
		}

		/// <summary>
		/// スピーカペースト
		/// </summary>
		/// <param name="speakerId">スピーカID</param>
		public static void PasteSpeaker(ushort speakerId) {
			IMainControlProcessor interfaceObj = MainControlProcessor.GetInstance().Interface;
			// The check always passes true as its second argument, while PasteSpeaker itself takes
			// only the ID. As with stacks, only a successful check leads to the paste and the
			// preset flag.
			bool ret = interfaceObj.CanPasteSpeaker(speakerId, true);
			if (ret) {
				interfaceObj.PasteSpeaker(speakerId);
				ProjectEntity.IsEditedForPreset = true;
			}
		}

		/// <summary>
		/// スタック名をセットします
		/// </summary>
		/// <param name="stackId">スタックID</param>
		/// <param name="name">スタック名</param>
		public static void SetStackName(ushort stackId, string name) {
			MainControlProcessor.GetInstance().Interface.SetStackName(stackId, name);
			// Renaming counts as a project edit; the speaker rename below follows the same
			// pattern.
			ProjectEntity.IsEditedForProject = true;
		}

		/// <summary>
		/// スピーカ名をセットします
		/// </summary>
		/// <param name="speakerID">スピーカID</param>
		/// <param name="name">スピーカ名</param>
		public static void SetSpeakerName(ushort speakerID, string name) {
			MainControlProcessor.GetInstance().Interface.SetSpeakerName(speakerID, name);
			ProjectEntity.IsEditedForProject = true;
		}

		/// <summary>
		/// 新規スタック名を取得する
		/// [ newStack(XXX) ]となるように最小の XXXを算出し関数名を返す。
		/// </summary>
		/// <returns>最小の newStack(XXX)</returns>
		public static string GetNewStackName() {
			return MainControlProcessor.GetInstance().Interface.GetNewStackName();
		}

		/// <summary>
		/// CobraNetに設定された情報を反映させる。
		/// </summary>
		public static void CommitCobraNetConfigure() {
			// Sends the network configuration through the library's configure request and then
			// marks the project edited, because the property setters above never set the flag
			// themselves.
			MainControlProcessor.GetInstance().Interface.RequestByCobraNetConfigure();
			ProjectEntity.IsEditedForProject = true;
		}

		/// <summary>
		/// 稼動履歴ログを検索する
		/// </summary>
		/// <param name="factor">検索条種別管理クラス</param>
		public static bool SearchOperationLog(SearchLogFactor factor) {
			// Search returns the library's boolean. The export that follows takes a full file path
			// and returns nothing, so its outcome is not visible here.
			return MainControlProcessor.GetInstance().Interface.SearchOperationLog(factor);
		}

		/// <summary>
		/// 稼動履歴ログをエクスポートする
		/// </summary>
		/// <param name="fileName">出力ファイルのパスを含むフルパス</param>
		public static void BeginExportOperationLog(string fileName) {
			MainControlProcessor.GetInstance().Interface.BeginExportOperationLog(fileName);
		}

		/// <summary>
		/// 異常系ログを検索する
		/// </summary>
		/// <param name="factor">検索条件管理クラス</param>
		public static bool SearchImpedimentLog(SearchImpLogFactor factor) {
			return MainControlProcessor.GetInstance().Interface.SearchImpedimentLog(factor);
		}

		/// <summary>
		/// 異常系ログをエクスポートする
		/// </summary>
		/// <param name="fileName">出力ファイルのパスを含むフルパス</param>
		public static void BeginExportImpedimentLog(string fileName) {
			MainControlProcessor.GetInstance().Interface.BeginExportImpedimentLog(fileName);
		}

		/// <summary>
		/// スタック情報を取得します
		/// </summary>
		/// <param name="stackLinkID">LinkID</param>
		/// <returns>Stack情報</returns>
		private static ReadOnlyObservableCollection<StackEntity> GetStackEntities(int stackLinkID = DEFAULT_STACK_LINK_ID) {
			// This is the only place stacks are fetched. It uses link 0 unless a caller passes
			// another ID, and no caller in this class does.
			return MainControlProcessor.GetInstance().Interface.GetStackEntities(stackLinkID);
		}

		/// <summary>
		/// 稼働確認を行う。
		/// </summary>
		public static bool BeginCheckSpeaker() {
			// The check and synchronize calls in this group only forward; the facade sets no edit
			// flags for them.
			return MainControlProcessor.GetInstance().Interface.BeginCheckSpeaker();
		}

		/// <summary>
		/// 同期確認を行う。
		/// </summary>
		public static bool BeginSynchronizeCheck() {
			return MainControlProcessor.GetInstance().Interface.BeginSynchronizeCheck();
		}

		/// <summary>
		/// 同期を行う。
		/// </summary>
		public static bool BeginSynchronize() {
			return MainControlProcessor.GetInstance().Interface.BeginSynchronize();
		}

		/// <summary>
		/// 一括アップロード要求をアンプ部に送る
		/// </summary>
		public static bool BeginBulkUpload() {
			return MainControlProcessor.GetInstance().Interface.BeginBulkUpload();
		}

		/// <summary>
		/// 一括ダウンロード要求をアンプ部に送る
		/// </summary>
		public static bool BeginBulkDownload() {
			// BeginBulkDownload marks the project edited even when ret is false, while
			// BeginBulkUpload above sets no flag.
			bool ret = MainControlProcessor.GetInstance().Interface.BeginBulkDownload();
			ProjectEntity.IsEditedForProject = true;

			return ret;
		}

		/// <summary>
		/// すべてのチェック完了
		/// </summary>
		/// <returns>Trueであればすぐに通常運転可能状態</returns>
		public static bool IsAllCheckCleared() {
			return MainControlProcessor.GetInstance().Interface.GetAllUnitCheckCleared();
		}

		/// <summary>
		/// スキップチェックを押して通常稼動へのボタン有効かどうか判定する
		/// </summary>
		/// <returns>Trueであればボタンスキップボタン有効</returns>
		public static bool CanSkipCheckConnection() {
			return MainControlProcessor.GetInstance().Interface.CanSkipCheckConnection();
		}

		/// <summary>
		/// ファーム更新が必要か
		/// </summary>
		public static bool IsNeedFwUpdate() {
			return MainControlProcessor.GetInstance().Interface.GetIsNeedFwUpdate();
		}

		/// <summary>
		/// GUI更新が必要か
		/// </summary>
		public static bool IsNeedGuiUpdate() {
			return MainControlProcessor.GetInstance().Interface.GetIsNeedGuiUpdate();
		}

		/// <summary>
		/// ユニットID設定情報送信が必用か
		/// </summary>
		/// <returns>True 必要</returns>
		public static bool IsNeedIDSetting() {
			return MainControlProcessor.GetInstance().Interface.GetIsNeedIDSetting();
		}

		/// <summary>
		/// (差分がある場合true、差分が無い場合false)
		/// </summary>
		public static bool IsNeedSync() {
			return  MainControlProcessor.GetInstance().Interface.GetIsNeedSync();
		}

		/// <summary>
		/// 差異が出ているかどうか
		/// </summary>
		public static bool HasMismatch() {
			return  MainControlProcessor.GetInstance().Interface.GetHasMismatch();
		}

		/// <summary>
		/// システム構成差異が出ているかどうか
		/// </summary>
		public static bool HasSystemConfigurationMismatch() {
			return MainControlProcessor.GetInstance().Interface.GetHasSystemConfigurationMismatch();
		}

		/// <summary>
		/// AdU情報を受信しているかどうか
		/// </summary>
		public static bool ReceiveSteeringInfo() {
			return MainControlProcessor.GetInstance().Interface.GetReceiveSteeringInfo();
		}


		/// <summary>
		/// 操舵試聴を開始する
		/// </summary>
		/// <param name="stackID">対象スタック</param>
		public static bool BeginSteeringSimulation(ushort stackID) {
			return MainControlProcessor.GetInstance().Interface.BeginSteeringSimulation(stackID);
		}

		/// <summary>
		/// 操舵試聴を終了する
		/// </summary>
		public static void CancelSteeringSimulation(ushort stackID) {
			MainControlProcessor.GetInstance().Interface.CancelSteeringSimulation(stackID);
		}

		/// <summary>
		/// 操舵試聴の設定を作用させる
		/// </summary>
		/// <param name="stackID">対象スタック</param>
		public static bool ApplySteeringParameter(ushort stackID) {
			// 操舵パラメータをプリセットに保存する
			MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;

			// SingleOrDefault gives null when no link-0 stack has the ID and throws
			// InvalidOperationException if more than one does. The preset flag was already set
			// just above, so it stays set even if the lookup throws or finds nothing.
			StackEntity stackEntity = GetStackEntities().SingleOrDefault(entity => {
				return entity.ID == stackID;
			});
			if (stackEntity != null)
			{
				// The steering flag is cleared before ApplySteeringParameter runs and stays
				// cleared even if that call returns false.
				stackEntity.IsEditedForSteering = false;
			}

			// The library's result is returned, and neither flag change above depends on it.
			return MainControlProcessor.GetInstance().Interface.ApplySteeringParameter(stackID);
		}

		/// <summary>
		/// 操舵試聴の指向音幅に聴取者幅を合わせる
		/// </summary>
		/// <param name="stackID">対象スタック</param>
		public static void AdjustBeamToAudience(ushort stackID) {
			// Forwarded only; no edit flag is raised, unlike ApplySteeringParameter.
			MainControlProcessor.GetInstance().Interface.AdjustBeamToAudience(stackID);
		}

		/// <summary>
		/// オンラインの準備処理
		/// </summary>
		public static void PrepareOnline() {
			// PrepareOnline, LinkSpeaker, MakeSpeakerUnitInformation, CheckSpeakerInformation and
			// MakeSystemStructure are independent forwards. The facade enforces no order between
			// them.
			MainControlProcessor.GetInstance().Interface.PrepareOnline();
		}

		/// <summary>
		/// 通常運転可能の状態を主張します
		/// </summary>
		public static void SkipCheckConnection() {
			MainControlProcessor.GetInstance().Interface.SkipCheckConnection();
		}

		/// <summary>
		/// 機器認識を行います
		/// </summary>
		public static bool LinkSpeaker() {
			return MainControlProcessor.GetInstance().Interface.LinkSpeaker();
		}

		/// <summary>
		/// スピーカユニット情報を作る
		/// </summary>
		public static bool MakeSpeakerUnitInformation() {
			return MainControlProcessor.GetInstance().Interface.MakeSpeakerUnitInformation();
		}

		/// <summary>
		/// スピーカユニット情報の状態確認を行う
		/// </summary>
		public static SpeakerInformationState CheckSpeakerInformation() {
			return MainControlProcessor.GetInstance().Interface.CheckSpeakerInformation();
		}

		/// <summary>
		/// システム構成確認を行う
		/// </summary>
		public static bool MakeSystemStructure() {
			return MainControlProcessor.GetInstance().Interface.MakeSystemStructure();
		}

		/// <summary>
		/// 操舵情報を破棄する
		/// </summary>
		public static void TrashSteering(ushort stackID) {
			// Trashing steering leaves IsEditedForSteering and the preset flag as they were,
			// unlike ApplySteeringParameter.
			MainControlProcessor.GetInstance().Interface.TrashSteering(stackID);
		}
		#endregion Methodの定義
	}
}
