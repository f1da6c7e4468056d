/*
 * Handles requests from dialog screens: finding and removing units for bulk connection, operation
 * and impedance log search, export and delete, steering simulation, unit checks, synchronization
 * and bulk send or receive. Most Begin methods follow one pattern. Under _lockTransaction they
 * create a typed transaction, add one request id per target and start it. They hand each request
 * id to an asynchronous worker and set IsPrepareComplete after every id is added. Unit lists are
 * read or cleared under _lockSpeakerUnit. The meaning of the returned bool differs between
 * methods, so check each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Linq.Expressions;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Interface;
using TransactionTypeENUM = MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM;
using MELDARIA.ALControlLib.LogProcessorSection;
using MELDARIA.ALControlLib.ImpedimentProcessorSection;
using MELDARIA.ALControlLib.SpeakerControlProcessorSection;
using static MELDARIA.ALControlLib.Common.Enums;
using static MELDARIA.ALControlLib.Common.SpeakerStatusConstant;
using MELDARIA.ALControlLib.SteeringProcessorSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
	/// <summary>
	/// MainControlProcessorにいろんな方法で追加された機能
	/// </summary>
	public sealed partial class MainControlProcessorEngine : IMainControlProcessor
	{
		#region dialogからの呼び出し

		#region IP設定
		/// <summary>
		/// PCのIPアドレスから一斉接続候補リストを取得
		/// </summary>
		/// <param name="pcIp"></param>
		/// <returns>オンライン中ならfalse</returns>
		public bool BeginGettingReceiveBulkList(IPAddress pcIp)
		{
			// Discovery runs only while offline; false tells the caller no search was started.
			if (GetIsOnline()) return false;
			// Existing TCP sessions are dropped before the unit list is cleared, so the new search
			// starts from an empty candidate set.
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ClearTcpSessions();
			// The unit list, local address and project bulk units are reset together under
			// _lockSpeakerUnit, so other code holding that lock never sees a half-cleared state.
			lock (this._lockSpeakerUnit) {
				MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.ClearSpeakerUnitList();
				MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.LocalIpAddress = pcIp;
				GetProjectEntity()._bulkUnits.Clear();
			}
            TransactionInformation tran;
			uint reqid;
			// The single request id is added before IsPrepareComplete is set. The transaction is
			// started after the lock is released.
			lock(this._lockTransaction){
				tran = this._transactionManager.CreateNewTransactionInformation();
				tran.TransactionType = (uint)TransactionTypeENUM.UdpFindSpeaker;
				reqid = this._transactionManager.GetRequestId();
				tran.AddRequestId(reqid);
                tran.IsPrepareComplete = true;
			}
			TransactionStart(tran.TransactionID, tran.TransactionType);
            // The UDP search receives reqid so its replies can be matched to this transaction;
            // BeginInvoke returns at once without waiting for the search.
            new Func<uint,IPAddress,int>(MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SearchSpeakerUdp).BeginInvoke(reqid, pcIp, null, null);
			// True here means the search was started, the opposite meaning from
			// BeginAddReceiveBulkUnit.
			return true;
		}
		/// <summary>
		/// 一斉接続候補を取得を中止する
		/// </summary>
		public void TerminateGettingReceiveBulkList()
		{
			// Stops the UDP search started by BeginGettingReceiveBulkList; no transaction state is
			// changed here.
			MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.TerminateSearchSpeakerUdp();
		}
		/// <summary>
		/// 選択されたIPアドレスを持つ機器を候補に加える
		/// </summary>
		/// <param name="ipAddress"></param>
		/// <returns>すでにオンラインならtrue</returns>
		public bool BeginAddReceiveBulkUnit(IPAddress ipAddress)
		{
			// While online this returns true without searching; the false returned below means a
			// TCP search was started.
			if (GetIsOnline()) return true;
			TransactionInformation tran;
			uint reqid;
			lock (this._lockTransaction) {
				tran = this._transactionManager.CreateNewTransactionInformation();
				tran.TransactionType = (uint)TransactionTypeENUM.TcpFindSpeaker;
				reqid = this._transactionManager.GetRequestId();
				tran.AddRequestId(reqid);
                tran.IsPrepareComplete = true;
			}
			TransactionStart(tran.TransactionID, tran.TransactionType);
            // One TCP search is made for the chosen address, under a request id of its own.
            new Func<uint, IPAddress,int>(MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SearchSpeakerTcp).BeginInvoke(reqid, ipAddress, null, null);
			return false;
		}
		/// <summary>
		/// 一斉接続機器リストから削除
		/// </summary>
		public void DeleteReceiveBulkUnit(ushort deviceId)
		{
			// Removal is ignored while online.
			if (GetIsOnline()) return;
			lock (this._lockSpeakerUnit) {
				// The TCP session, the unit entry and the project bulk entry for deviceId are
				// removed together under _lockSpeakerUnit.
				MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ClearTcpSession(deviceId);
				MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteDevice(deviceId);
				GetProjectEntity()._bulkUnits.Remove(deviceId);
			}
		}
		/// <summary>
		/// 一斉接続画面から接続を実行
		/// </summary>
		public void StartReceiveBulk()
		{
			//各デバイスの一斉接続設定に表示されているPCのIPを選択されているものに
			MainControlProcessor.GetInstance().EnvParameterInterface.NetworkEnvParameter.UpdateLocalIP();
			//親機設定
			MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.SetBulkMasterIp(null);
		}
		/// <summary>
		/// 一斉接続実行後に呼ばれる
		/// </summary>
		/// <param name="accepted">実行したならtrue</param>
		public void EndReceiveBulk(bool accepted)
		{
			// accepted is not read; the network environment parameters are cleared in both cases.
			MainControlProcessor.GetInstance().EnvParameterInterface.NetworkEnvParameter.Clear();
		}
		/// <summary>
		/// 接続機器の親機をセット
		/// </summary>
		/// <param name="masterIp"></param>
		public void SetBulkMaster(IPAddress masterIp)
		{
			// StartReceiveBulk passes null to the same call, while this passes the address chosen
			// in the dialog.
			MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.SetBulkMasterIp(masterIp);
		}
		#endregion

		#region 操作ログ
		/// <summary>
		/// 操作ログ検索開始
		/// </summary>
		public void StartOperationLog()
		{
			ProjectEntity project = GetProjectEntity();
			// Empties the result container that SearchOperationLog fills, so results from an
			// earlier search do not remain.
			project._logManager.Clear();
		}
		/// <summary>
		/// 操作ログ検索終了
		/// </summary>
		public void EndOperationLog()
		{
			// Only the log processor's search is stopped; entries already in _logManager are kept
			// for export or delete.
			MainControlProcessor.GetInstance().LogProcessorInterface.StopSearch();
		}
		/// <summary>
		/// ログ検索する
		/// </summary>
		/// <param name="factor">検索条件パラメータ</param>
		public bool SearchOperationLog(SearchLogFactor factor)
		{
			// A null factor returns false and starts no search.
			if (factor == null) return false;
			// For All the key stays 0.
			ulong key = 0;
			ProjectEntity project = GetProjectEntity();
			switch (factor.KeyKind) {
				case (ushort)ALControlLibIF.LogSearchInfoTypeENUM.All:
					break;
				case (ushort)ALControlLibIF.LogSearchInfoTypeENUM.DateYear:
					// The converted date is masked to a prefix. For a value of 0x123456789ABC, the
					// year mask gives 0x120000000000, the month mask 0x123400000000 and the day
					// mask 0x123456000000. Bits above bit 47 are always cleared.
					key = UtilityProcessor.ConvertDateTime2Ulong(factor.DateKey);
					key &= 0xFF0000000000UL;
					break;
				case (ushort)ALControlLibIF.LogSearchInfoTypeENUM.DateMonth:
					key = UtilityProcessor.ConvertDateTime2Ulong(factor.DateKey);
					key &= 0xFFFF00000000UL;
					break;
				case (ushort)ALControlLibIF.LogSearchInfoTypeENUM.DateDay:
					key = UtilityProcessor.ConvertDateTime2Ulong(factor.DateKey);
					key &= 0xFFFFFF000000UL;
					break;
				case (ushort)ALControlLibIF.LogSearchInfoTypeENUM.User:
					// The user, operation, stack and speaker kinds pass the factor's key through
					// unchanged.
					key = factor.UserKey;
					break;
				case (ushort)ALControlLibIF.LogSearchInfoTypeENUM.Operation:
					key = factor.OperationKey;
					break;
				case (ushort)ALControlLibIF.LogSearchInfoTypeENUM.Stack:
					key = factor.StackKey;
					break;
				case (ushort)ALControlLibIF.LogSearchInfoTypeENUM.Speaker:
					key = factor.SpeakerKey;
					break;
				default:
					// An unknown KeyKind returns false without calling the log processor.
					return false;
			}
			// KeyKind is passed along with key so the processor knows how to read it; matching
			// entries go into project._logManager.
			return MainControlProcessor.GetInstance().LogProcessorInterface.StartSearch(factor.KeyKind, key, project._logManager);
		}
		/// <summary>
		/// 操作ログをファイルにエクスポート
		/// </summary>
		/// <param name="fileName">出力ファイル名</param>
		public void BeginExportOperationLog(string fileName)
		{
			ProjectEntity project = GetProjectEntity();
			// Exports whatever _logManager holds, which is the result of the last search since
			// StartOperationLog.
			this._projectProcessor.ExportOpeartionCsvLog(project._logManager, fileName);
		}
		/// <summary>
		/// 検索した操作ログをすべて削除
		/// </summary>
		public bool DeleteOperationLog()
		{
			ProjectEntity project = GetProjectEntity();
			// Deletes the entries currently held in _logManager and returns the processor's
			// result.
			return MainControlProcessor.GetInstance().LogProcessorInterface.DeleteSearchedLog(project._logManager);
		}
		#endregion

		#region インピーダンスログ
		/// <summary>
		/// インピーダンスログ検索開始
		/// </summary>
		public void StartImpedimentLog()
		{
			ProjectEntity project = GetProjectEntity();
			// Empties the impedance result container before a new search fills it.
			project._impedimentManager.Clear();
		}
		/// <summary>
		/// インピーダンスログ検索終了
		/// </summary>
		public void EndImpedimentLog()
		{
			// Stops only the processor's search; results already in _impedimentManager stay.
			MainControlProcessor.GetInstance().ImpedimentProcessorInterface.StopSearch();
		}
		/// <summary>
		/// ログ検索する
		/// </summary>
		/// <param name="factor">検索条件パラメータ</param>
		public bool SearchImpedimentLog(SearchImpLogFactor factor)
		{
			// A null factor returns false and starts no search.
			if (factor == null) return false;
			ulong key = 0;
			ProjectEntity project = GetProjectEntity();
			switch (factor.KeyKind) {
				// Date kinds use the same masks as SearchOperationLog: year keeps bits 40–47,
				// month bits 32–47 and day bits 24–47.
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.DateYear:
					key = UtilityProcessor.ConvertDateTime2Ulong(factor.DateKey);
					key &= 0xFF0000000000UL;
					break;
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.DateMonth:
					key = UtilityProcessor.ConvertDateTime2Ulong(factor.DateKey);
					key &= 0xFFFF00000000UL;
					break;
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.DateDay:
					key = UtilityProcessor.ConvertDateTime2Ulong(factor.DateKey);
					key &= 0xFFFFFF000000UL;
					break;
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Id:
					// The id, impedance, mode, stack and speaker kinds pass their key unchanged;
					// for All the key stays 0.
					key = factor.IdKey;
					break;
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Impediment:
					key = factor.ImpedimentKey;
					break;
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Mode:
					key = factor.ModeKey;
					break;
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Stack:
					key = factor.StackKey;
					break;
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.Speaker:
					key = factor.SpeakerKey;
					break;
				case (ushort)ALControlLibIF.ImpLogSearchInfoTypeENUM.All:
					break;
				default:
					// An unknown KeyKind returns false without calling the impedance processor.
					return false;
			}
			// Matching entries go into project._impedimentManager, which export and delete then
			// work on.
			return MainControlProcessor.GetInstance().ImpedimentProcessorInterface.StartSearch(factor.KeyKind, key, project._impedimentManager);
		}
		/// <summary>
		/// インピーダンスログをファイルにエクスポート
		/// </summary>
		/// <param name="fileName">出力ファイル名</param>
		public void BeginExportImpedimentLog(string fileName)
		{
			ProjectEntity project = GetProjectEntity();
			// Exports the current contents of _impedimentManager.
			this._projectProcessor.ExportImpedimentCsvLog(project._impedimentManager, fileName);
		}
		/// <summary>
		/// 検索したインピーダンスログをすべて削除
		/// </summary>
		public bool DeleteImpedimentLog()
		{
			ProjectEntity project = GetProjectEntity();
			// Deletes the entries held in _impedimentManager and returns the processor's result.
			return MainControlProcessor.GetInstance().ImpedimentProcessorInterface.DeleteSearchedImpedimentLog(project._impedimentManager);
		}
		#endregion

		#region スタック編集
		/// <summary>
		/// スタック編集を開始する
		/// </summary>
		public void StartGroupingEdit()
		{
		}
		/// <summary>
		/// スタック編集を終了する
		/// </summary>
		/// <param name="bOk"></param>
		public void EndGroupingEdit(bool bOk)
		{
		}
		#endregion

		#region SteeringSimulation
		/// <summary>
		/// 雛形生成
		/// </summary>
		/// <param name="stack_id"></param>
		/// <returns></returns>
		public bool BeginSteeringSimulation(ushort stack_id)
		{
			// An unknown stack returns false before any transaction is created.
			StackInformation stack = GetStackInformation(stack_id);
			if (stack == null) return false;
			uint reqid;
			// Here TransactionStart is called inside the lock, before the request id is added;
			// IsPrepareComplete is still set last.
			lock (this._lockTransaction) {
				TransactionInformation transaction = this._transactionManager.CreateNewTransactionInformation();
				transaction.TransactionType = (uint)TransactionTypeENUM.BeamSteeringSimurating;
				this.TransactionStart(transaction.TransactionID, transaction.TransactionType);
				reqid = this._transactionManager.GetRequestId();
				transaction.AddRequestId(reqid);
                transaction.IsPrepareComplete = true;
			}
			try {
				// The parameter is built from the stack and its current simulation information.
				// Any exception while building it or starting the simulation returns false.
				SimulationInterfaceParameter param = CreateSimulationInterfaceParameter(stack, stack.SteeringSimulationManager.CurrentInformation);
				MainControlProcessor.GetInstance().SteeringProcessorInterface.BeginSimulation(reqid, param);
			} catch (Exception) {
				return false;
			}
			return true;
		}
		/// <summary>
		/// 取り消し
		/// </summary>
		/// <param name="stack_id"></param>
		public void CancelSteeringSimulation(ushort stack_id)
		{
			try {
				// Cancelling uses the stack id rather than a request id, and any exception is
				// swallowed.
				MainControlProcessor.GetInstance().SteeringProcessorInterface.CancelSimulation(stack_id);
			} catch {
				return;
			}
		}
		/// <summary>
		/// シミュレーション内容を適用する
		/// アプリ内部のスタック、store[0](常設)、LocalParameter(UIで反映)を置き換える
		/// </summary>
		public bool ApplySteeringParameter(ushort stack_id)
		{
			try {
				// Apply runs first, then the stack is looked up and its steering filter
				// transaction is sent. That result is returned, and any exception returns false.
				MainControlProcessor.GetInstance().SteeringProcessorInterface.Apply(stack_id);
				StackInformation stack = GetStackInformation(stack_id);
				return TransactionSteeringFilter(stack);
			} catch(Exception) {
				return false;
			}
		}
		/// <summary>
		/// シミュレーション前提条件でビーム調整を実施し、結果をInformationに格納する
		/// </summary>
		/// <param name="stack_id"></param>
		public void AdjustBeamToAudience(ushort stack_id)
		{
			// Space, stack and audience come from the current simulation's environment; the
			// audience is copied into a new list.
			SteeringSimulationInformation sim = GetStackInformation(stack_id).SteeringSimulationManager.CurrentInformation;
			CalculateBeamSettingInterfaceParameter param = new CalculateBeamSettingInterfaceParameter();
			param.Space = sim.EnvInformation.Space;
			param.Stack = sim.EnvInformation.Stack;
			param.Audience = new List<SteeringEnvAudienceTAG>();
			param.Audience.AddRange(sim.EnvInformation.Audience);
			IList<BeamSteeringInformation> adjusted = MainControlProcessor.GetInstance().SteeringProcessorInterface.CalculateBeamSetting(stack_id, param);
			// CopyTo writes the calculated settings over sim.BeamSteeringInfo from index 0, so
			// that array must be at least as long as the result.
			adjusted.CopyTo(sim.BeamSteeringInfo, 0);
			StackEntity entity = this._entityManager.FindStack(stack_id);
			// A property change is raised for every direction entity so bound views reread the
			// values just copied in.
			foreach(SteeringDirectionEntity item in entity.Steering.Directions) {
				item.BeginRaiseAllPropertyChanged();
			}
			// The stack is marked as edited for steering before listeners are told the simulation
			// changed.
			entity.IsEditedForSteering = true;
			MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(stack_id);
		}
		#endregion

		#endregion

		#region UnitCheck

		/// <summary>
		/// オンラインの機器のリストを取得する
		/// </summary>
		/// <returns>なければtrue</returns>
		public bool BeginCheckSpeaker()
		{
			// GOOD & BAD をリセットする
			this._entityManager.ProjectEntityInstance._goodFirmwares.Clear();
			this._entityManager.ProjectEntityInstance._badFirmwares.Clear();
			this._entityManager.ProjectEntityInstance._goodUnitIds.Clear();
			this._entityManager.ProjectEntityInstance._badUnitIds.Clear();

			IEnumerable<SpeakerUnitInformation> unitCollection;
			lock (this._lockSpeakerUnit) {
				// Online units are read under _lockSpeakerUnit. If there are none, the method
				// returns true and creates no transaction.
				unitCollection = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
				if (unitCollection.Count() <= 0) return true;
			}
			foreach (SpeakerUnitInformation unit in unitCollection) {
                // For each unit the check start is reported first. A Status change is then raised
                // on matching entities in CheckingConnectionList and BadFirmwares.
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyCheckStart(unit.SpeakerDeviceId);
				// ステータスが更新中に変わってしまうので、更新中状態を通知する
				ProjectEntity project = this._entityManager.ProjectEntityInstance;
				// Union drops duplicates by equality, so an entity found in both lists raises its
				// change once.
				IEnumerable<MachineEntity> CheckStatusUnion = project.CheckingConnectionList.Union(project.BadFirmwares).Where(entity => entity.ID == unit.SpeakerDeviceId);
				foreach (var checkStatusEntity in CheckStatusUnion) {
					checkStatusEntity.BeginRaisePropertyChanged(() => checkStatusEntity.Status);
				}
			}
			// One CheckSpeaker transaction gets one request id per online unit. Each check is sent
			// with the unit's IP address in iattr1.
			lock(this._lockTransaction){
				TransactionInformation transaction = this._transactionManager.CreateNewTransactionInformation();
				transaction.TransactionType = (uint)TransactionTypeENUM.CheckSpeaker;
				this.TransactionStart(transaction.TransactionID, transaction.TransactionType);
				foreach (SpeakerUnitInformation unit in unitCollection) {
					uint requestId = this._transactionManager.GetRequestId();
					transaction.AddRequestId(requestId);
                    var param = new ControlSpeakerParamTAG();
                    param.iattr1 = unit.LanInfo.IpAddress;
                    this.ControlSpeakerHandler.BeginInvoke(requestId, unit.SpeakerDeviceId, ControlId.CHECK_SPEAKER, param, null, null);
				}
				// Set only after every unit's request id has been added.
				transaction.IsPrepareComplete = true;
			}
			// False means the checks were started.
			return false;
		}
		#endregion

		#region Synchronize

		/// <summary>
		/// 同期可能な機器が存在するかを判定する
		/// スピーカユニット情報が更新される
		/// </summary>
		/// <returns></returns>
		public bool BeginSynchronizeCheck()
		{
			// Returns true when not connected or when no unit is online; no transaction is created
			// in either case.
			if (!GetIsConnected()) return true;
			IEnumerable<SpeakerUnitInformation> onlineUnitCollection;
			lock (this._lockSpeakerUnit) {
				onlineUnitCollection = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
				if (onlineUnitCollection.Count() <= 0) return true;
			}
			lock (this._lockTransaction) {
				TransactionInformation transaction = this._transactionManager.CreateNewTransactionInformation();
				transaction.TransactionType = (uint)TransactionTypeENUM.SynchronizeChecking;
                this.TransactionStart(transaction.TransactionID, transaction.TransactionType);

				foreach (SpeakerUnitInformation unit in onlineUnitCollection) {
					uint reqId = this._transactionManager.GetRequestId();
					transaction.AddRequestId(reqId);
					// Each online unit gets its own CheckSync call and request id inside the one
					// SynchronizationChecking transaction.
					new Func<uint, ushort, int>(MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.CheckSync).BeginInvoke(reqId, unit.SpeakerDeviceId, null, null);
				}
				transaction.IsPrepareComplete = true;
			}
			return false;
		}
		/// <summary>
		/// 双方向同期を行うメソッド
		/// </summary>
		/// <returns></returns>
		public bool BeginSynchronize()
		{
			// True means nothing was started; this covers not connected, no online unit, or any
			// exception caught below.
			if (!GetIsConnected()) return true;
			try {
				IEnumerable<SpeakerUnitInformation> onlineUnitCollection;
				lock (this._lockSpeakerUnit) {
					onlineUnitCollection = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
					if (onlineUnitCollection.Count() <= 0) return true;
				}
				lock (this._lockTransaction) {
					TransactionInformation transaction = this._transactionManager.CreateNewTransactionInformation();
					transaction.TransactionType = (uint)TransactionTypeENUM.Synchronization;
                    this.TransactionStart(transaction.TransactionID, transaction.TransactionType);

					foreach (var device in onlineUnitCollection) {
						// ProgressTotal is the number of mismatched presets, plus 1 for speaker0,
						// plus 1 each for a mismatched system and static status. For example, 2
						// mismatched presets with only system mismatched gives 2+1+1 = 4.
						device.SyncStatus.ProgressCurrent = 0;
						device.SyncStatus.ProgressTotal = (uint)device.SyncStatus.PresetStatus.Count(item => item.IsMismatch);
						device.SyncStatus.ProgressTotal += 1u; // speaker0
						if (device.SyncStatus.SystemStatus.IsMismatch) device.SyncStatus.ProgressTotal += 1u; // system
						if (device.SyncStatus.StaticStatus.IsMismatch) device.SyncStatus.ProgressTotal += 1u; // static

						SpeakerControlProcessor.SyncWayENUM type;
						LogOperationTypeENUM logType;
						// UnitToPc marks the project as edited. PcToUnit and any other value,
						// including NoDirection, is sent as PC_to_UNIT.
						switch ((SyncDirectionENUM)device.SyncStatus.SyncDirection) {
							case SyncDirectionENUM.UnitToPc:
								this._entityManager.ProjectEntityInstance.IsEditedForProject = true;
								type = SpeakerControlProcessor.SyncWayENUM.UNIT_to_PC;
								logType = LogOperationTypeENUM.SyncPresetToPc;
								break;
							case SyncDirectionENUM.PcToUnit:
							default:
								type = SpeakerControlProcessor.SyncWayENUM.PC_to_UNIT;
								logType = LogOperationTypeENUM.SyncPreset;
								break;
						}
						uint requestId = this._transactionManager.GetRequestId();
						transaction.AddRequestId(requestId);
						// The sync is started per device with the chosen way as a byte, under its
						// own request id.
						this.ExecSyncHandler.BeginInvoke(requestId, device.SpeakerDeviceId, (byte)type, null, null);
						// Log
						try {
							// A log entry is written only when a direction was chosen. If no
							// speaker matches LinkSpeakerId, First throws, the empty catch skips
							// the log entry and the sync carries on.
							if (device.SyncStatus.SyncDirection != (byte)SyncDirectionENUM.NoDirection) {
								SpkInformation spk = this._projectProcessor.ProjectParameterInterface.Parameter.SpkManager.ListSpkInformation.First(spkInfo => spkInfo._idx == device.LinkSpeakerId);
								LogOperation((ushort)logType, spk._stack, spk._idx, 0, 0, 0, true);
							}
						} catch { }
					}
					// もし双方向の場合、マスター機器ならフラグを建てる（本当は前もってチェックしたい）
					SpeakerUnitInformation masterDevice = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindMasterDevice();
					// When the master device receives from the units and a mismatch exists,
					// IsNeedMismatchStore is set.
					if (masterDevice.SyncStatus.SyncDirection == (byte)SyncDirectionENUM.UnitToPc) {
						if(GetHasMismatch()) IsNeedMismatchStore = true;
					}
					transaction.IsPrepareComplete = true;
					// Returning from inside the lock releases it; false means the sync was
					// started.
					return false;
				} // lock(this._lockTransaction
            } catch {
                // Any exception in the steps above returns true, the same value as when nothing
                // was started.
                return true;
            }
        }
		/// <summary>
		/// 一括転送施行
		/// </summary>
		/// <returns></returns>
		public bool BeginBulkUpload()
		{
			// Sends everything from the PC to all online units.
			return BeginBulk(SyncDirectionENUM.PcToUnit);
		}
		/// <summary>
		/// 一括受信施行
		/// </summary>
		/// <returns></returns>
		public bool BeginBulkDownload()
		{
			// Receives everything from all online units into the PC.
			return BeginBulk(SyncDirectionENUM.UnitToPc);
		}
		/// <summary>
		/// 一括送受信開始メソッド
		/// </summary>
		/// <param name="direction"></param>
		/// <returns></returns>
		private bool BeginBulk(SyncDirectionENUM direction)
		{
			// Not connected returns true, as do a direction other than PcToUnit or UnitToPc, no
			// online unit, or any exception.
			if (!GetIsConnected()) return true;
			try {

				SpeakerControlProcessor.SyncWayENUM type;
				TransactionTypeENUM transactionType;
				switch (direction) {
					case SyncDirectionENUM.PcToUnit:
						type = SpeakerControlProcessor.SyncWayENUM.BULK_SEND;
						transactionType = TransactionTypeENUM.BulkUploading;
						break;
					case SyncDirectionENUM.UnitToPc:
						type = SpeakerControlProcessor.SyncWayENUM.BULK_RECEIVE;
						transactionType = TransactionTypeENUM.BulkDownloading;
						break;
					default:
						return true;
				}
				IEnumerable<SpeakerUnitInformation> onlineUnitCollection;
				lock (this._lockSpeakerUnit) {
					onlineUnitCollection = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
					if (onlineUnitCollection.Count() <= 0) return true;
				}
				// 施行対象の機器の同期方向を一括受信＋決定に上書きしてチェック
				// つまり、本来Beginメソッドたびにするチェック処理を省く。（UI側に表示中の値は前もって反映しているので）
				foreach (var item in onlineUnitCollection.Select((SpeakerUnitInformation unit) => unit.SyncStatus)) {
					// Every online unit's status is overwritten as checked and mismatched, so
					// every part is transferred no matter what an earlier check found.
					item.SyncDirection = (byte)direction;
					item.IsChecked = true;
					item.CurrentStatus.IsMismatch = true;
					item.CurrentStatus.IsChecked = true;
					item.StaticStatus.IsMismatch = true;
					item.StaticStatus.IsChecked = true;
					item.SystemStatus.IsMismatch = true;
					item.SystemStatus.IsChecked = true;

					// PCからの同期ならタイムスタンプをすべて1にする
					if (direction == SyncDirectionENUM.PcToUnit) {
						// Only a send from the PC sets the timestamps to 1; a receive leaves them
						// unchanged.
						item.CurrentStatus.UpdateTimeStamp = 1;
						item.StaticStatus.UpdateTimeStamp = 1;
						item.SystemStatus.UpdateTimeStamp = 1;
					}
					// プリセットに関しても反映
					foreach (var preset in item.PresetStatus) {
						preset.IsMismatch = true;
						preset.IsChecked = true;
						if (direction == SyncDirectionENUM.PcToUnit) preset.UpdateTimeStamp = 1;
					}
				}
				lock (this._lockTransaction) {
					TransactionInformation transaction = this._transactionManager.CreateNewTransactionInformation();
					transaction.TransactionType = (uint)transactionType;
                    this.TransactionStart(transaction.TransactionID, transaction.TransactionType);
					foreach (SpeakerUnitInformation device in onlineUnitCollection) {
						device.SyncStatus.ProgressCurrent = 0;
						// Every preset was just marked mismatched, so ProgressTotal here is the
						// preset count plus 3. For example, 4 presets gives 7.
						device.SyncStatus.ProgressTotal = (uint)device.SyncStatus.PresetStatus.Count(item => item.IsMismatch);
						device.SyncStatus.ProgressTotal += 1u; // speaker0
						if (device.SyncStatus.SystemStatus.IsMismatch) device.SyncStatus.ProgressTotal += 1u; // system
						if (device.SyncStatus.StaticStatus.IsMismatch) device.SyncStatus.ProgressTotal += 1u; // static
						uint requestId = this._transactionManager.GetRequestId();
						transaction.AddRequestId(requestId);
						// Each device gets BULK_SEND or BULK_RECEIVE under its own request id.
						this.ExecSyncHandler.BeginInvoke(requestId, device.SpeakerDeviceId, (byte)type, null, null);
					}
					// もし双方向の場合、マスター機器ならフラグを建てる（本当は前もってチェックしたい）
					SpeakerUnitInformation masterDevice = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindMasterDevice();
					// This is the same master device check as in BeginSynchronize; after a bulk
					// receive the master's direction is UnitToPc.
					if (masterDevice.SyncStatus.SyncDirection == (byte)SyncDirectionENUM.UnitToPc) {
						if (GetHasMismatch()) IsNeedMismatchStore = true;
					}
					transaction.IsPrepareComplete = true;
					// False means the bulk transfer was started.
					return false;
				} // lock(this._lockTransaction
			} catch {
				return true;
			}
		}
		/// <summary>
		/// 接続機器のチェック状態を取得する
		/// </summary>
		/// <returns>True:チェック済み,false:チェック未完了</returns>
		public bool GetAllUnitCheckCleared()
		{
			try {
				// Any exception reports the check as not cleared.
				return MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsUnitCheckCleared();
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// 接続機器のチェック状態を取得する
		/// チェックをスキップさせる場合はtrueを返します。
		/// </summary>
		/// <returns></returns>
		public bool CanSkipCheckConnection()
		{
			try {
				// Any exception returns false, so the check is not skipped.
				return MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.CanSkipCheckConnection();
			} catch (Exception) {
				return false;
			}
		}
		/// <summary>
		/// オンラインの機器の同期に、アップグレードが必要な機器があるかどうかを返す
		/// </summary>
		/// <returns></returns>
		public bool GetIsNeedFwUpdate()
		{
			try {
				// The cleared state is negated. An exception returns true, treating an update as
				// needed.
				return !MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsFwCheckCleared();
			} catch {
				return true;
			}
		}
		/// <summary>
		/// オンラインの機器の同期に、アップグレードが必要な機器があるかどうかを返す
		/// </summary>
		/// <returns></returns>
		public bool GetIsNeedGuiUpdate()
		{
			try {
				// Same as GetIsNeedFwUpdate but for the GUI check; an exception returns true.
				return !MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsGuiCheckCleared();
			} catch {
				return true;
			}
		}
		#endregion
	}
}
