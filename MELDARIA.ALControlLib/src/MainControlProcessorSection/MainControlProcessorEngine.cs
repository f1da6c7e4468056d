/*
 * Coordinates project-level work for the control engine: creating, opening and saving a project,
 * and adding, removing, copying, pasting, cloning and renaming stacks and speakers. Operations
 * work on the current ProjectParameter and keep the EntityManager's entities and the steering
 * processor's simulation data in step with it. Stack additions, removals, clones and renames also
 * refresh the system TimeStamp and raise IsNeedSystemStore. Prepare must run first: it binds the
 * speaker-control delegates, registers this engine's callbacks with the speaker, steering, project
 * and group processors, then starts communication, imports app parameters and builds a default
 * project. Project import and export run in the background under a transaction opened while
 * _lockTransaction is held.
 */
using System;
using System.Collections.Generic;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.Common;
using TransactionTypeENUM = MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.LogProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerControlProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.SteeringProcessorSection;


namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
	public sealed partial class MainControlProcessorEngine : IMainControlProcessor
	{
		#region lock objects
		private readonly object _lockSpeaker;
		/// <summary>
		/// Held while a transaction is created, announced through TransactionStart and given its
		/// request id, so those three steps complete together before any background work is queued
		/// for that transaction.
		/// </summary>
		private readonly object _lockTransaction;
		private readonly object _lockSpeakerUnit;
		#endregion

		//基幹処理Sec
		private readonly SecurityProcessor _security;
		/// <summary>
		/// Owns the entity objects for stacks, speakers and presets; every stack added or removed
		/// here is paired with the matching ProjectParameter change.
		/// </summary>
		private readonly EntityManager _entityManager;
		private readonly TransactionManager _transactionManager;
		private readonly ProjectProcessor _projectProcessor;
		private readonly WorkMemoryManager _workMemoryManager;
		private readonly GroupSyncProcessor _groupProcessor;
		/// <summary>
		/// Unlike the other collaborators, this manager is created by the engine itself rather than
		/// passed in.
		/// </summary>
		private readonly IpChangingTransactionManager _ipTransactionManager;

		#region 保存指示フラグ
		/// <summary>
		/// Set to true right after TimeStamp is refreshed whenever stack or speaker data in the
		/// system parameters changes.
		/// </summary>
		private bool IsNeedSystemStore;
		private bool IsNeedStaticStore;
		private bool IsNeedMismatchStore;
        #endregion

		/// <summary>
		/// Exposes the injected security processor; CreateProjectData resets it to defaults through
		/// this property.
		/// </summary>
		public SecurityProcessor SecurityProcessor
		{
			get { return this._security; }
		}

		#region イベント通知実装：Engine用コールバック：Transaction
		// Raised unguarded at every transaction start, also before ModelFacade subscribes to it.
		public event EngineTransactionStartHandler TransactionStart = delegate { };
		#endregion

		#region イベント通知実装：Engine用コールバック：Invalidate
		public event EngineTransactionCompleteHandler TransactionComplete;
		public event EngineNotifyInvalidateHandler NotifyInvalidate;
		/// <summary>
		/// A plain public field, so it holds one handler and each assignment replaces the previous
		/// one.
		/// </summary>
		public EngineNotifySteeringSimulationCompleteHandler NotifySteeringSimulationCompleteHandler = default(EngineNotifySteeringSimulationCompleteHandler);
		#endregion

		/// <summary>
		/// Both delegates are bound in Prepare to the speaker control processor's ExecSync and
		/// ControlSpeaker, and stay null until Prepare runs.
		/// </summary>
		private ExecSyncTransactionHandler ExecSyncHandler;
		private ControlSpeakerTransactionHandler ControlSpeakerHandler;

		/// <summary>
		/// Stores the injected processors and creates the lock objects; no communication starts and
		/// no callbacks are wired until Prepare.
		/// </summary>
		public MainControlProcessorEngine(
			SecurityProcessor security_processor,
			EntityManager entity_manager,
			TransactionManager transaction_manager,
			ProjectProcessor proj_processor,
			WorkMemoryManager workmemory_manager,
			GroupSyncProcessor group_processor
			)
		{
			this._lockSpeaker = new object();
			this._lockTransaction = new object();
			this._lockSpeakerUnit = new object();

			this._security = security_processor;
			this._entityManager = entity_manager;
			this._transactionManager = transaction_manager;
			this._projectProcessor = proj_processor;
			this._workMemoryManager = workmemory_manager;
			this._groupProcessor = group_processor;
			this._ipTransactionManager = new IpChangingTransactionManager();
			this.NotifySteeringSimulationCompleteHandler = null;
		}

        /// <summary>
        /// Replaces any earlier handler rather than adding to it.
        /// </summary>
        public void SetNotifySteeringSimulationCompleteHandler(EngineNotifySteeringSimulationCompleteHandler handler)
        {
            this.NotifySteeringSimulationCompleteHandler = handler;
        }

		/// <summary>
		/// Must be called once before the other operations, since it binds the delegates and
		/// callbacks they depend on.
		/// </summary>
		public bool Prepare()
		{
			ExecSyncHandler = new ExecSyncTransactionHandler(MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ExecSync);
			ControlSpeakerHandler = new ControlSpeakerTransactionHandler(MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ControlSpeaker);

			//Projectの処理が終了したか
			this._projectProcessor.SetCompleteCallback(new ProjectProcessorCompleteCallback(this.ProjectCompleteCallback));


			//Speakerの返答処理が終了したか
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyControlCompleteCallback(new SpeakerControlProcessorSection.SpeakerControlCompleteCallback(this.ControlCompleteCallback));

			//再接続処理を開始したか
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyReconnectCallback(new SpeakerControlProcessorSection.SpeakerReconnectCallback(this.ReconnectCallback));

			//Speakerから通知を受け取る
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyStatusCallback(new SpeakerControlProcessorSection.NotifySpeakerStatusCallback(this.SpeakerStatusCallback));
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyFwUpdateStatusCallback(new SpeakerControlProcessorSection.NotifySpeakerFwUpdateStatusCallback(this.SpeakerFwUpdateStatusCallback));
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyNetworkStatusCallback(new SpeakerControlProcessorSection.SpeakerNetworkStatusCallback(this.NetworkStatusCallback));

			//SpeakerUnitの検出
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyDetectUnitCallback(new SpeakerControlProcessorSection.SpeakerDetectSpeakerUnitCallback(this.DetectSpeakerUnitCallback));
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyTcpDetectUnitCallback(new SpeakerControlProcessorSection.SpeakerTcpDetectSpeakerUnitCallback(this.TcpDetectSpeakerUnitCallback));
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyDetectCheckCompleteCallback(new SpeakerControlProcessorSection.SpeakerDetectCheckCompleteCallback(this.DetectCheckCompleteCallback));

			//Speakerに送信した内容をコールバック
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifyFilterParameterCallback(new SpeakerControlProcessorSection.SpeakerFilterParameterCallback(this.FilterParameterCallback));
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SetNotifySendParameterCallback(new SpeakerControlProcessorSection.SpeakerFilterParameterCallback(this.SendParameterCallback));

			//コールバック関数登録
			MainControlProcessor.GetInstance().SteeringProcessorInterface.SetSteeringSplMapCompleteCallback(new SteeringProcessorSection.SteeringSplMapCompleteCallback(this.SteeringSimulationSplMapCompleteCallback));
			MainControlProcessor.GetInstance().SteeringProcessorInterface.SetSteeringSimulationCompleteCallback(new SteeringProcessorSection.SteeringSimulationCompleteCallback(this.SteeringSimulationCompleteCallback));
			// The group processor gets a delegate to this engine's ControlSpeakerHandler_Invoke,
			// not the speaker processor's ControlSpeaker directly.
			this._groupProcessor.SetControlSpeakerHandler(new ControlSpeakerTransactionHandler(this.ControlSpeakerHandler_Invoke));

			//ここから通信開始
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.Prepare();

			//AppParameterの読み込み
			bool ret = MainControlProcessor.GetInstance().AppParameterInterface.Import();

			// ret reflects only the AppParameter import; the bool from CreateProject is discarded,
			// and if the engine already reports online no default project is built.
			this._entityManager.PrepareProject();
			CreateProject();

			return ret;
		}

		public void Terminate()
		{
			// Stops only the speaker control processor.
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.Terminate();
		}

		//プロジェクト設定(新規作成)
		public bool CreateProject()
		{
			// A new project cannot replace the current one while online; the caller receives false
			// and nothing is cleared.
			bool is_online = GetIsOnline();
			if (is_online == true)
			{
				return false;
			}

			//ログ
			MainControlProcessor.GetInstance().LogProcessorInterface.DeleteAllLog();
			// Logs are deleted before the project data is rebuilt, so the UpdateSearchResult calls
			// in CreateProjectData run against the emptied logs.
			MainControlProcessor.GetInstance().ImpedimentProcessorInterface.DeleteAllImpedimentLog();
			//プロジェクトの作成
			CreateProjectData();

			// 通知
			OnNotifyInvalidate();

			// Log:プロジェクト新規作成完了
			LogOperation((ushort)NotifyLogId.CreateProject, 0, 0, 0, 0, 0, true);

			return true;
		}

		//プロジェクトの設定
		private void CreateProjectData()
		{
			ProjectParameter project = GetCurrentProjectParameter();
			// Entities are cleared before the parameter is reset, so no entity keeps pointing at
			// old stacks or speakers.
			this._entityManager.ClearProjectEntities();
			project.SetDefault();

			#region Security
			this.SecurityProcessor.SetDefault();
			#endregion

			// AddNewStack, RemoveStack and CloneStack all fail when GetDefaultCircle returns null,
			// so a new project needs this circle before any stack can be added.
			project.CircleManager.CreateDefaultCircle();
			MainControlProcessor.GetInstance().SteeringProcessorInterface.ClearSimulationInformation();

			MainControlProcessor.GetInstance().LogProcessorInterface.UpdateSearchResult();
			MainControlProcessor.GetInstance().ImpedimentProcessorInterface.UpdateSearchResult();
		}

		//プロジェクト取り込み開始
		public bool BeginOpenProject(string file_name)
		{
			bool is_online = GetIsOnline();
			if (is_online == true)
			{
				return false;
			}

			// An empty file name is rejected before the current project is touched.
			if (file_name.Length <= 0)
			{
				return false;
			}

			// The current project is cleared before the import is queued, so it stays at defaults
			// while the import runs in the background.
			ProjectParameter project = GetCurrentProjectParameter();

			//現在のプロジェクトのクリア
			this._entityManager.ClearProjectEntities();
			project.SetDefault();

			uint request_id = 0;
			TransactionInformation info;
			lock (this._lockTransaction)
			{
				info = this._transactionManager.CreateNewTransactionInformation();
				info.TransactionType = (uint)TransactionTypeENUM.ProjectImporting;
				this.TransactionStart(info.TransactionID, info.TransactionType);

				request_id = this._transactionManager.GetRequestId();
				info.AddRequestId(request_id);
				info.IsPrepareComplete = true;
			}

			// Import runs on a thread-pool thread through the delegate's BeginInvoke with the
			// request id registered above; this method returns true once it is queued, and the int
			// returned by Import is not read here.
			Func<uint, string, int> taskfnc = this._projectProcessor.Import;
			taskfnc.BeginInvoke(request_id, file_name, null, null);

			return true;
		}

		//プロジェクト保存開始
		public bool BeginSaveProject()
		{
			ProjectParameter project = GetCurrentProjectParameter();

			// Saving in place needs a stored file path; with none the method returns false and the
			// caller must use BeginSaveProjectAs.
			if (project.ProjFilePath.Length <= 0)
			{
				return false;
			}

			return BeginSaveProjectAs(project.ProjFilePath);
		}

		//プロジェクトに名称をつけて保存開始
		public bool BeginSaveProjectAs(string file_name)
		{
			// Unlike BeginOpenProject, saving does not check the online state.
			if (file_name.Length <= 0)
			{
				return false;
			}

			ProjectParameter project = GetCurrentProjectParameter();

			uint request_id = 0;
			TransactionInformation info;
			lock (this._lockTransaction)
			{
				info = this._transactionManager.CreateNewTransactionInformation();
				info.TransactionType = (uint)TransactionTypeENUM.ProjectExporting;
				this.TransactionStart(info.TransactionID, info.TransactionType);

				request_id = this._transactionManager.GetRequestId();
				info.AddRequestId(request_id);
				info.IsPrepareComplete = true;
			}

			// Log:プロジェクト保存開始
			LogOperation((ushort)NotifyLogId.SaveProject, 0, 0, 0, 0, 0, false);

			// Export receives the same request id that was added to the transaction, linking the
			// background save to it.
			Func<uint, string, int> taskfnc = this._projectProcessor.Export;
			taskfnc.BeginInvoke(request_id, file_name, null, null);

			return true;
		}

		//スタック設定（新規作成）
		public void AddNewStack(string stack_name, params string[] speaker_name)
		{
			// Needs a non-empty stack name and at least one speaker name; otherwise only an
			// invalid-parameter log entry is written.
			if (!(stack_name.Length > 0 && speaker_name.Length > 0))
			{
				LogOperation((ushort)NotifyLogId.AddStack, 0, 0, (ushort)ELogTarget.Stack, 0, (ushort)NotifyStackLogResult.ErrorInvalidParam, true); // Log:スタックの新規作成不可（引数が正しくない）
				return;
			}

			ProjectParameter project = GetCurrentProjectParameter();

			CircleInformation circleInfo = project.CircleManager.GetDefaultCircle();
			if (circleInfo == null)
			{
				LogOperation((ushort)NotifyLogId.AddStack, 0, 0, (ushort)ELogTarget.Stack, 0, (ushort)NotifyStackLogResult.ErrorCircleNone, true); // Log:スタックの新規作成不可（サークルが存在しない）
				return;
			}

			// The limit is counted per default circle, so a circle already holding
			// Constant.SYS_STACK_MAX stacks refuses another.
			if (circleInfo._stackCnt >= Constant.SYS_STACK_MAX)
			{
				LogOperation((ushort)NotifyLogId.AddStack, 0, 0, (ushort)ELogTarget.Stack, 0, (ushort)NotifyStackLogResult.ErrorStackMax, true); // Log:スタックの新規作成不可（最大数を超えた数のスピーカがくわえられている）
				return;
			}

			#region Stack新規作成
			ushort stack_id = project.StackManager.GetStackId();
			StackInformation stackInfo = new StackInformation();
			stackInfo._id = stack_id;
			stackInfo._name = stack_name;
			stackInfo._circle = circleInfo._id;
			// Group sync numbers are fetched once per stack: slots 0 to 4 and 6 come from the
			// group processor and slot 5 is fixed at 1, so every speaker of the new stack and
			// every one of its presets receives the same seven values.
			byte no0 = this._groupProcessor.GetNewGroupSyncNo(0);
			byte no1 = this._groupProcessor.GetNewGroupSyncNo(1);
			byte no2 = this._groupProcessor.GetNewGroupSyncNo(2);
			byte no3 = this._groupProcessor.GetNewGroupSyncNo(3);
			byte no4 = this._groupProcessor.GetNewGroupSyncNo(4);
			byte no5 = 1;
			byte no6 = this._groupProcessor.GetNewGroupSyncNo(6);
			for (int i = 0; i < speaker_name.Length; i++)
			{
				SpkInformation spkInfo = new SpkInformation();
				spkInfo._idx = project.SpkManager.GetSpeakerId();
				spkInfo._stack = stackInfo._id;
				spkInfo._circle = circleInfo._id;
				spkInfo._name = speaker_name[i];
				spkInfo.SpkConfigure.SpkGroupSyncConfigure._sync[0] = no0;
				spkInfo.SpkConfigure.SpkGroupSyncConfigure._sync[1] = no1;
				spkInfo.SpkConfigure.SpkGroupSyncConfigure._sync[2] = no2;
				spkInfo.SpkConfigure.SpkGroupSyncConfigure._sync[3] = no3;
				spkInfo.SpkConfigure.SpkGroupSyncConfigure._sync[4] = no4;
				spkInfo.SpkConfigure.SpkGroupSyncConfigure._sync[5] = no5;
				spkInfo.SpkConfigure.SpkGroupSyncConfigure._sync[6] = no6;
				foreach (SpkConfigure config in spkInfo.PresetManager.SpkConfig)
				{
					config.SpkGroupSyncConfigure._sync[0] = no0;
					config.SpkGroupSyncConfigure._sync[1] = no1;
					config.SpkGroupSyncConfigure._sync[2] = no2;
					config.SpkGroupSyncConfigure._sync[3] = no3;
					config.SpkGroupSyncConfigure._sync[4] = no4;
					config.SpkGroupSyncConfigure._sync[5] = no5;
					config.SpkGroupSyncConfigure._sync[6] = no6;
				}
				// The zero checks let only the first speaker of the loop claim the master and
				// source roles; later speakers leave them unchanged.
				if (stackInfo._masterSpeaker == 0)
				{
					stackInfo._masterSpeaker = spkInfo._idx;
				}
				if (stackInfo._sourceSpeaker == 0)
				{
					stackInfo._sourceSpeaker = spkInfo._idx;
				}

				project.SpkManager.ListAdd(spkInfo);
				stackInfo.AddSpeaker(spkInfo);
			}
			#endregion

			AppParameter app = MainControlProcessor.GetInstance().AppParameterInterface.Parameter;
			//初期パラメータを作成し、登録
			for (int i = 0; i < stackInfo._speakerCnt; i++)
			{
				// Initial steering configurations are indexed first by the stack's speaker count
				// and then by the speaker's position; each speaker's current configuration and
				// each of its LibConstant.PRESET_FUNC_LEN preset configurations is passed in turn.
				app.SpkSteeringInitialConfig[(uint)(stackInfo._speakerCnt)][i].SetInitialConfigure(project.SpkManager.ListFind(stackInfo._speaker[i]).SpkConfigure);
				for (int j = 0; j < LibConstant.PRESET_FUNC_LEN; j++)
				{
					app.SpkSteeringInitialConfig[(uint)(stackInfo._speakerCnt)][i].SetInitialConfigure(project.SpkManager.ListFind(stackInfo._speaker[i]).PresetManager.SpkConfig[j]);
				}
			}

			// The stack is registered in the stack list, the circle and the entity manager only
			// after all of its speakers exist.
			project.StackManager.ListAdd(stackInfo);
			circleInfo.AddStack(stackInfo);
			this._entityManager.AddStack(stackInfo);

			// Every preset entity gets an IsDefault change notification once the new stack is in
			// place.
			foreach (PresetEntity entity in GetPresets())
			{
				entity.BeginRaisePropertyChanged(() => entity.IsDefault);
			}

			project.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
			this.IsNeedSystemStore = true;

			LogOperation((ushort)NotifyLogId.AddStack, stackInfo._id, 0, (ushort)ELogTarget.Stack, 0, (ushort)0, true); // Log:スタックの新規作成完了
		}

		/// <summary>
		/// Removes a stack and its speakers from the entities, the default circle, the speaker and
		/// stack lists and the steering simulation data; each failure is logged and returns false.
		/// </summary>
		public bool RemoveStack(ushort stack_id)
		{
			ProjectParameter project = GetCurrentProjectParameter();
			StackInformation stackInfo = project.StackManager.ListFind(stack_id);
			if (stackInfo == null)
			{
				LogOperation(9, stack_id, 0, (ushort)ELogTarget.Stack, 0, (ushort)NotifyStackLogResult.ErrorDataNone, true); // Log:スタックの削除不可（存在しないスタック指示）
				return false;
			}

			CircleInformation circleInfo = project.CircleManager.GetDefaultCircle();
			if (circleInfo == null)
			{
				LogOperation(9, stack_id, 0, (ushort)ELogTarget.Stack, 0, (ushort)NotifyStackLogResult.ErrorCircleNone, true); // Log:スタックの削除不可（サークルが存在しない）
				return false;
			}

			// Entity removal acts as the gate: if the entity manager refuses, the method returns
			// before any project data changes, leaving speakers, circle and stack lists as they
			// were.
			bool ret = this._entityManager.RemoveStack(stack_id);
			if (ret == false)
			{
				LogOperation(9, stack_id, 0, (ushort)ELogTarget.Stack, 0, (ushort)NotifyStackLogResult.ErrorStackMax, true); // Log:スタックの削除不可（最小数以下のスタックが存在）
				return false;
			}

			// Speakers are removed using the stack's own list before the stack itself leaves the
			// circle and the stack manager.
			for (int i = 0; i < stackInfo._speakerCnt; ++i)
			{
				project.SpkManager.RemoveSpeaker(stackInfo._speaker[i]);
			}
			circleInfo.RemoveStack(stack_id);
			project.StackManager.RemoveStack(stack_id);

			MainControlProcessor.GetInstance().SteeringProcessorInterface.RemoveSimulationInformation(stack_id);
			project.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
			this.IsNeedSystemStore = true;

			LogOperation(9, stack_id, 0, (ushort)ELogTarget.Stack, 0, (ushort)0, true); // Log:スタックの削除完了


			return true;
		}

		//スタックのコピー
		public void CopyStack(ushort stack_id, bool allFlg)
		{
			ProjectParameter project = GetCurrentProjectParameter();

			StackInformation stackInfo = project.StackManager.ListFind(stack_id);
			// Both the project data and the entity must exist, since the entity supplies the
			// steering edit flag.
			StackEntity entity = GetStack(stack_id);
			if (stackInfo == null || entity == null)
			{
				return;
			}

			_workMemoryManager.StackConfigure.Copy(stackInfo, allFlg);

			ISteeringProcessor steering = MainControlProcessor.GetInstance().SteeringProcessorInterface;
			// The SPL map is copied only for a stack not edited for steering; otherwise the work
			// memory holds null, which PasteStack reads as no usable simulation.
			if (!entity.IsEditedForSteering)
			{
				_workMemoryManager.SteeringSimulation = steering.GetSplMap(stack_id);
			}
			else
			{
				_workMemoryManager.SteeringSimulation = null;
			}
		}

		//スタックのペースト
		public void PasteStack(ushort stack_id, bool allFlg)
		{
			ProjectParameter project = GetCurrentProjectParameter();
			StackInformation stackInfo = project.StackManager.ListFind(stack_id);
			if (stackInfo == null)
			{
				return;
			}

			_workMemoryManager.StackConfigure.Paste(stackInfo, allFlg);

			ISteeringProcessor steering = MainControlProcessor.GetInstance().SteeringProcessorInterface;
			// For example, copying an unedited stack leaves a map in work memory, so pasting
			// imports it with parameters built from the target stack and marks the target as not
			// edited; copying an edited stack leaves null, so the target only gets a change
			// notification and is marked edited.
			bool needUpdateSteering = (_workMemoryManager.SteeringSimulation != null);
			if (needUpdateSteering)
			{
				SimulationInterfaceParameter parameter = CreateSimulationInterfaceParameter(stackInfo, stackInfo.SteeringSimulationManager.CurrentInformation);
				steering.Import(parameter, _workMemoryManager.SteeringSimulation);
			}
			else
			{
				steering.NotifySimulationChanged(stack_id);
			}
			GetStack(stack_id).IsEditedForSteering = !needUpdateSteering;

            //スタックパスペーストしたときに更新しないといけないエンティティにチェック
			NotifyStackInfoChanged(GetStack(stack_id));
		}

		//スピーカのコピー
		public void CopySpeaker(ushort speaker_id)
		{
			ProjectParameter project = GetCurrentProjectParameter();
			SpkInformation spkInfo = this._projectProcessor.ProjectParameterInterface.Parameter.SpkManager.ListFind(speaker_id);
			if (spkInfo == null)
				return;

			// The copy source is notified as changed as well.
			_workMemoryManager.SpeakerWorkMemory.CopyCurrentParameter(spkInfo, true);

			NotifySpeakerInfoChanged(GetSpeaker(speaker_id));
		}

		//スピーカのペースト
		public void PasteSpeaker(ushort speaker_id)
		{
			ProjectParameter project = GetCurrentProjectParameter();
			SpkInformation spkInfo = this._projectProcessor.ProjectParameterInterface.Parameter.SpkManager.ListFind(speaker_id);
			if (spkInfo == null)
				return;

			// Copies the work memory back onto the speaker, the reverse of CopySpeaker; the bool
			// argument differs from the one used when copying.
			spkInfo.CopyCurrentParameter(_workMemoryManager.SpeakerWorkMemory, false);

			NotifySpeakerInfoChanged(GetSpeaker(speaker_id));
		}

		//スタックのクローン
		public bool CloneStack(ushort stack_id, string stack_name)
		{
			// Builds a new stack in the default circle with fresh ids for the stack and its
			// speakers, copying names, preset numbers, stack parameters and steering data from the
			// source; returns false on an empty name, a missing source or circle, or a full
			// circle.
			if (stack_name.Length <= 0)
			{
				return false;
			}

			ProjectParameter project = GetCurrentProjectParameter();

			//指定されたスタックが存在しない
			StackInformation srcStackInfo = project.StackManager.ListFind(stack_id);
			if (srcStackInfo == null)
			{
				return false;
			}

			//既定のサークルが存在しない。エラー
			CircleInformation circleInfo = project.CircleManager.GetDefaultCircle();
			if (circleInfo == null)
			{
				return false;
			}

			//スタック数が最大
			if (circleInfo._stackCnt >= Constant.SYS_STACK_MAX)
			{
				return false;
			}

			//新規スタック作成
			ushort stack_id_new = project.StackManager.GetStackId();
			StackInformation newStackInfo = new StackInformation();
			newStackInfo._id = stack_id_new;
			newStackInfo._name = stack_name;
			newStackInfo._circle = circleInfo._id;
			// Source speaker ids that no longer resolve are skipped, so the clone can hold fewer
			// speakers than the source.
			for (int i = 0; i < srcStackInfo._speakerCnt; i++)
			{
				SpkInformation srcSpkInfo = project.SpkManager.ListFind(srcStackInfo._speaker[i]);
				if (srcSpkInfo != null)
				{
					SpkInformation newSpkInfo = new SpkInformation();
					newSpkInfo._idx = project.SpkManager.GetSpeakerId();
					newSpkInfo._stack = newStackInfo._id;
					newSpkInfo._circle = circleInfo._id;
					newSpkInfo._name = srcSpkInfo._name;
					newSpkInfo._currentPresetNo = srcSpkInfo._currentPresetNo;

					if (newStackInfo._masterSpeaker == 0)
					{
						newStackInfo._masterSpeaker = newSpkInfo._idx;
					}
					if (newStackInfo._sourceSpeaker == 0)
					{
						newStackInfo._sourceSpeaker = newSpkInfo._idx;
					}

					project.SpkManager.ListAdd(newSpkInfo);
					newStackInfo.AddSpeaker(newSpkInfo);
				}
			}

			// Stack parameters are copied after the new speakers are attached, then the preset
			// number is set again explicitly.
			newStackInfo.CopyParameter(srcStackInfo);
			newStackInfo._currentPresetNo = srcStackInfo._currentPresetNo;

			project.StackManager.ListAdd(newStackInfo);
			circleInfo.AddStack(newStackInfo);
			this._entityManager.AddStack(newStackInfo);

			// The clone also inherits the source's steering edit flag, so cloning an edited stack
			// yields an edited stack.
			MainControlProcessor.GetInstance().SteeringProcessorInterface.CreateClone(stack_id, stack_id_new);
			GetStack(stack_id_new).IsEditedForSteering = GetStack(stack_id).IsEditedForSteering;
			project.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
			this.IsNeedSystemStore = true;
			return true;
		}

		//スタッククローン名称生成
		public string GetCloneStackName(ushort stack_id)
		{
			//現在登録されているプロジェクトパラメータ
			ProjectParameter project = GetCurrentProjectParameter();

			//指定されたスタックが存在しない
			StackInformation srcStackInfo = project.StackManager.ListFind(stack_id);
			if (srcStackInfo == null)
			{
				return string.Empty;
			}

			string src_name = srcStackInfo._name;
			// The base name is cut to 13 characters before the suffix; for example a 17-character
			// name keeps its first 13, then "name (1)" is tried, then "name (2)" if that exists,
			// until an unused name is found.
			if (src_name.Length > 13)
			{
				src_name = src_name.Substring(0, 13);
			}

			int index = 1;
			string dest_name;
			while (true)
			{
				dest_name = string.Format("{0} ({1})", src_name, index);
				if (IsExistStackName(dest_name))
				{
					index++;
					continue;
				}

				break;
			}

			return dest_name;
		}

		//スタック名称生成
		public string GetNewStackName()
		{
			//現在登録されているプロジェクトパラメータ
			ProjectParameter project = GetCurrentProjectParameter();

			//ID生成器から次のスタックIDを取得
			ushort stack_id = project.StackManager._idCounter;

			// Reads the counter without reserving an id; with a counter of 4 the suggested name is
			// "Stack(5)", and calling twice gives the same name.
			return string.Format("Stack({0})", stack_id + 1);
		}

		//スタック名称変更
		public void SetStackName(ushort stack_id, string name)
		{
			if (name.Length <= 0)
			{
				return;
			}

			ProjectParameter project = GetCurrentProjectParameter();

			//ユーザーがしていしたスタックが存在しない
			StackInformation stackInfo = project.StackManager.ListFind(stack_id);
			if (stackInfo == null)
			{
				return;
			}

			//スタックに設定されている名称を差し替える
			stackInfo._name = name;
			project.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
			this.IsNeedSystemStore = true;

			//エンティティの更新
			StackEntity stackEntity = this._entityManager.FindStack(stack_id);
			// Both the stack name and the bundle name are raised, because a rename affects both
			// displayed values.
			stackEntity.BeginRaisePropertyChanged(() => stackEntity.Name);
			stackEntity.CobraNetOutputBundle.BeginRaisePropertyChanged(() => stackEntity.CobraNetOutputBundle.BundleName);
		}

		//スピーカ名称変更
		public void SetSpeakerName(ushort speaker_id, string name)
		{
			if (name.Length <= 0)
			{
				return;
			}

			ProjectParameter project = GetCurrentProjectParameter();

			//ユーザーがしていしたスピーカが存在しない
			SpkInformation spkInfo = this._projectProcessor.ProjectParameterInterface.Parameter.SpkManager.ListFind(speaker_id);
			if (spkInfo == null)
			{
				return;
			}

			//スピーカに設定されている名称を差し替える
			spkInfo._name = name;
			project.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
			this.IsNeedSystemStore = true;

			//エンティティ更新
			SpeakerEntity entity = this._entityManager.FindSpeaker(speaker_id);
			// The name is already stored and flagged for saving even when no entity exists; only
			// the change notification is skipped.
			if (entity == null)
			{
				return;
			}
			entity.BeginRaisePropertyChanged(() => entity.Name);
		}

		// 指定スタック名称は登録済みか
		public bool IsExistStackName(string name)
		{
			// An empty name counts as not registered.
			if (name.Length <= 0)
			{
				return false;
			}

			ProjectParameter project = GetCurrentProjectParameter();
			return project.StackManager.IsExistStackName(name);
		}

		// 指定スタック名称は指定IDを除いて登録済みか
		public bool IsExistStackName(string name, ushort ignore_id)
		{
			// Excludes the stack with ignore_id from the check, so a stack being renamed does not
			// collide with its own current name.
			if (name.Length <= 0)
			{
				return false;
			}

			ProjectParameter project = GetCurrentProjectParameter();
			return project.StackManager.IsExistStackName(name, ignore_id);
		}
	}
}
