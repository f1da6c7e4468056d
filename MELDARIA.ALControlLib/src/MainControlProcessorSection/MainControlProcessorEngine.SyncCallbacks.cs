/*
 * Handles the completion callbacks of speaker-unit synchronization for the main control engine. A
 * check-sync reply frame from one device is decoded field by field into time stamps, mute states
 * and filter configurations. These go to the speaker unit processor under the speaker-unit lock
 * and are then announced to bound project entities as property changes. After all devices are
 * checked, each checked online unit's current-preset mismatch flag is recomputed against the
 * project's master speaker. When one sync finishes, its progress is filled up. When all finish in
 * the unit-to-PC direction with a pending mismatch store, filters and time stamps are refreshed
 * and a new synchronization transaction issues one asynchronous sync request per unit that has
 * work.
 */
using System;
using MELDARIA.ALControlLib.Common;
using TransactionTypeENUM = MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM;
using System.Collections.Generic;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.Entities;
using System.Linq;
using System.Collections;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.SpeakerControlProcessorSection;
using MELDARIA.ALControlLib.SteeringProcessorSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
	public sealed partial class MainControlProcessorEngine : IMainControlProcessor
	{
		/// <summary>
		/// Decodes one device's check-sync reply and publishes it; returns 0 on success and -1 on
		/// any decode failure, in which case nothing is notified or changed.
		/// </summary>
		private int OnCheckSyncComplete(ushort device_id, int length, byte[] receive_data)
		{
			// An empty or missing buffer is rejected before any byte is read.
			if (length <= 0 || receive_data == null)
			{
				return -1;
			}
			int offset = 0;
			byte frame_io_type = receive_data[offset++];
			// One network-order 64-bit time stamp per preset, read back to back after the leading
			// frame byte.
			ulong[] preset_time_stamps = new ulong[LibConstant.PRESET_FUNC_LEN];
			for (int i = 0; i < LibConstant.PRESET_FUNC_LEN; i++)
			{
				preset_time_stamps[i] = 0UL;
				int convertResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out preset_time_stamps[i], receive_data, offset);
				if (convertResult == -1)
				{
					return -1;
				}
				offset += 8;
			}
			// The immediately, preset and autone values follow the preset stamps, each 8 bytes
			// wide.
			ulong immediately = 0UL;
			int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out immediately, receive_data, offset);
			if (result == -1)
			{
				return -1;
			}
			offset += 8;
			ulong preset = 0UL;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out preset, receive_data, offset);
			if (result == -1)
			{
				return -1;
			}
			offset += 8;
			ulong autone = 0UL;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out autone, receive_data, offset);
			if (result == -1)
			{
				return -1;
			}
			offset += 8;
			// Three single status bytes come next and are passed on unchanged to the unit mute
			// notification.
			byte mute_status = receive_data[offset++];
			byte talk_number_status = receive_data[offset++];
			byte speaker_power_status = receive_data[offset++];
			byte[] unit_mute_data = new byte[8];
			Array.Copy(receive_data, offset, unit_mute_data, 0, unit_mute_data.Length);
			offset += unit_mute_data.Length;
			// Two bytes after the unit mute block are skipped. Tracing the offsets, the configure
			// tag is read at 8 * PRESET_FUNC_LEN + 38: one frame byte, the preset stamps, 24 bytes
			// of flags, 3 status bytes, 8 mute bytes and these 2.
			offset += 2;
			ushort configure_tag;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out configure_tag, receive_data, offset);
			// The block must be tagged as the static filter type; any other tag aborts the whole
			// frame.
			if (result == -1 || configure_tag != ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_COBRA)
			{
				return -1;
			}
			offset += 2;
			StaticCobraConfigureTAG configure = default(StaticCobraConfigureTAG);
			// The parser advances offset itself and receives length as its limit, so the loop
			// below continues at the first byte after the static configuration.
			result = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraConfiguration2Value(ref configure, receive_data, ref offset, length);
			if (result != 0)
			{
				return -1;
			}
			// Exactly 32 steering entries must follow, each laid out as a filter id byte, one
			// skipped byte, a 16-bit tag and the steering configuration. A repeated filter id
			// overwrites the earlier entry, so the dictionary can hold fewer than 32 items.
			Dictionary<byte, SteeringSimulationConfigureTAG> dictionary = new Dictionary<byte, SteeringSimulationConfigureTAG>();
			int j = 0;
			while (j < 32)
			{
				byte filter_id = receive_data[offset++];
				offset++;
				ushort filter_tag;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out filter_tag, receive_data, offset);
				// If an entry has a wrong tag or its tag cannot be read, the frame is rejected
				// without notifying anything.
				if (result != -1 && filter_tag == ControlParameterFormatProcessor.ControlFilterTypeConstant.STEERING_SIMULATION)
				{
					offset += 2;
					SteeringSimulationConfigureTAG steering_configure = default(SteeringSimulationConfigureTAG);
					result = ControlParameterFormatProcessor.ControlParameterFormatSteeringSimulation2Value(ref steering_configure, receive_data, ref offset, length);
					if (result != 0)
					{
						return -1;
					}
					dictionary[filter_id] = steering_configure;
					j++;
					continue;
				}
				return -1;
			}
			// All speaker unit notifications and the mismatch marking run inside one lock, so the
			// unit state is updated as a whole with respect to other holders of _lockSpeakerUnit.
			lock (this._lockSpeakerUnit)
			{
				MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyCheckSync(device_id, frame_io_type, immediately, preset, autone, preset_time_stamps);
				MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitMuteStatus(device_id, mute_status, talk_number_status, speaker_power_status, unit_mute_data);
				// When the device configuration mismatches, every section is marked checked and
				// mismatched: the device as a whole, current, static, system and each preset.
				if (GetHasDeviceConfigurationMismatch(device_id))
				{
					SpeakerSyncStatusManager syncStatus = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id).SyncStatus;
					syncStatus.IsChecked = true;
					syncStatus.CurrentStatus.IsMismatch = true;
					syncStatus.CurrentStatus.IsChecked = true;
					syncStatus.StaticStatus.IsMismatch = true;
					syncStatus.StaticStatus.IsChecked = true;
					syncStatus.SystemStatus.IsMismatch = true;
					syncStatus.SystemStatus.IsChecked = true;
					foreach (SpeakerSyncStatus speakerSyncStatus in syncStatus.PresetStatus)
					{
						speakerSyncStatus.IsMismatch = true;
						speakerSyncStatus.IsChecked = true;
					}
				}
				MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitCommonFilter(device_id, configure, dictionary);
			}
			// UI refresh failures are swallowed, so a decoded frame still returns 0 even if
			// raising property changes throws.
			try
			{
				ProjectEntity projEntity = this.GetProjectEntity();
				projEntity.BeginRaisePropertyChanged(() => projEntity.CommunicationUnitStateList);
				foreach (CommunicationUnitEntity stateEntity in 
					from item in projEntity.CommunicationUnitStateList
					where item.ID == device_id
					select item)
				{
					stateEntity.BeginRaisePropertyChanged(() => stateEntity.Status);
					stateEntity.BeginRaisePropertyChanged(() => stateEntity.UnitDateTime);
					foreach (CommunicationDetailEntity detailEntity in stateEntity.Details)
					{
						detailEntity.BeginRaisePropertyChanged(() => detailEntity.Status);
						detailEntity.BeginRaisePropertyChanged(() => detailEntity.UnitDateTime);
					}
				}
			}
			catch
			{
			}
			return 0;
		}

		/// <summary>
		/// Runs after every device has been checked and recomputes the current-preset mismatch flag
		/// of each checked online unit; any exception, including a failing Single lookup, ends it
		/// silently.
		/// </summary>
		private void OnCheckSyncAllComplete()
		{
			try
			{
				IEnumerable<SpeakerUnitInformation> onlinizeUnitList = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
				ProjectParameter projectIF = this._projectProcessor.ProjectParameterInterface.Parameter;
				// The master stack is the one whose id equals the first stack of the default
				// circle, and its master speaker index selects the reference preset; Single throws
				// unless exactly one entry matches.
				StackInformation masterStackInfo = projectIF.StackManager.ListStackInformation.Single((StackInformation stack) => stack._id == projectIF.CircleManager.GetDefaultCircle()._stack[0]);
				SpkInformation masterSpkInfo = projectIF.SpkManager.ListSpkInformation.Single((SpkInformation spk) => spk._idx == masterStackInfo._masterSpeaker);
				SpeakerUnitInformation masterDevice = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindMasterDevice();
				// The whole system counts as preset-synchronized only if the project has no
				// unsaved preset edits, the master device has been checked, and the master
				// device's current preset equals the project's master speaker preset.
				bool isPresetSynchronized = !MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset && masterDevice.SyncStatus.IsChecked && masterDevice.SyncStatus.CurrentPresetNo == masterSpkInfo._currentPresetNo;
				foreach (SpeakerSyncStatusManager syncStatus in from unit in onlinizeUnitList
				where unit.SyncStatus.IsChecked
				select unit.SyncStatus)
				{
					// Example: project master preset 3, synchronized system, unit at preset 3
					// gives no mismatch; a unit at preset 2 gives a mismatch. If the system is not
					// synchronized, every checked unit is flagged.
					syncStatus.CurrentStatus.IsMismatch = (!isPresetSynchronized || syncStatus.CurrentPresetNo != masterSpkInfo._currentPresetNo);
				}
				ProjectEntity projEntity = this.GetProjectEntity();
				projEntity.BeginRaisePropertyChanged(() => projEntity.CommunicationUnitStateList);
				foreach (CommunicationUnitEntity stateEntity in projEntity.CommunicationUnitStateList)
				{
					stateEntity.BeginRaisePropertyChanged(() => stateEntity.Status);
					// Only the Current detail rows are refreshed, because the only flag changed
					// here is CurrentStatus.
					using (IEnumerator<CommunicationDetailEntity> detailEnumerator = stateEntity.Details.Where((CommunicationDetailEntity entity) => entity.Detail == CommunicationDetailEntity.DetailKind.Current).GetEnumerator())
					{
						while (detailEnumerator.MoveNext())
						{
							CommunicationDetailEntity detailEntity = detailEnumerator.Current;
							detailEntity.BeginRaisePropertyChanged(() => detailEntity.Status);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Marks one device's sync as finished by setting its current progress to its total, so a
		/// bar sized by ProgressTotal in OnSyncAllComplete reads full; any exception returns -1.
		/// </summary>
		private int OnSyncComplete(ushort device_id)
		{
			int result;
			try
			{
				SpeakerSyncStatusManager syncStatus = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id).SyncStatus;
				syncStatus.ProgressCurrent = syncStatus.ProgressTotal;
				ProjectEntity projEntity = this.GetProjectEntity();
				foreach (CommunicationUnitEntity stateEntity in from item in projEntity.CommunicationUnitStateList
				where item.ID == device_id
				select item)
				{
					stateEntity.BeginRaisePropertyChanged(() => stateEntity.Progress);
				}
				result = 0;
			}
			catch (Exception)
			{
				result = -1;
			}
			return result;
		}

		/// <summary>
		/// Runs when all devices have finished syncing; everything is wrapped in an empty catch, so
		/// an exception ends the work silently and changes already made stay in place.
		/// </summary>
		private void OnSyncAllComplete()
		{
			try
			{
				ProjectParameter projectIF = this._projectProcessor.ProjectParameterInterface.Parameter;
				projectIF.StackManager.ListStackInformation.Single((StackInformation stack) => stack._id == projectIF.CircleManager.GetDefaultCircle()._stack[0]);
				SpeakerUnitInformation masterDevice = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindMasterDevice();
				// Only unit-to-PC syncs store data back; in the other direction only the store
				// flags are cleared.
				if (masterDevice.SyncStatus.SyncDirection == (byte)SpeakerStatusConstant.SyncDirectionENUM.UnitToPc)
				{
					if (this.IsNeedMismatchStore)
					{
						IEnumerable<SpeakerUnitInformation> onlinizeUnitList = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
						ProjectParameter currentProjectParameter = this.GetCurrentProjectParameter();
						ProjectEntity projEntity = this.GetProjectEntity();
						bool systemChanged = false;
						bool staticChanged = false;
						// A single synchronization transaction collects one request id per unit
						// that receives a follow-up PC-to-unit sync.
						TransactionInformation transactionInformation = this._transactionManager.CreateNewTransactionInformation();
						transactionInformation.TransactionType = (uint)TransactionTypeENUM.Synchronization;
						this.TransactionStart(transactionInformation.TransactionID, transactionInformation.TransactionType);
						SpeakerControlProcessor.SyncWayENUM syncWay = SpeakerControlProcessor.SyncWayENUM.PC_to_UNIT;
						uint syncCount = 0U;
						if (onlinizeUnitList.Any((SpeakerUnitInformation unit) => unit.SyncStatus.StaticStatus.SyncStatus == LibConstant.SYNC_STATUS.COMPLETE))
						{
							systemChanged = true;
							currentProjectParameter.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
						}
						if (onlinizeUnitList.Any((SpeakerUnitInformation unit) => unit.SyncStatus.SystemStatus.SyncStatus == LibConstant.SYNC_STATUS.COMPLETE))
						{
							staticChanged = true;
							currentProjectParameter.StaticParameterManager._timeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
						}
						// The flag is cleared before the requests are issued, so this branch runs
						// once per pending mismatch store.
						this.IsNeedMismatchStore = false;
						foreach (SpeakerUnitInformation device in onlinizeUnitList)
						{
							ushort speakerId = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeviceId2SpeakerId(device.SpeakerDeviceId);
							SpkInformation dst_spk = this._projectProcessor.ProjectParameterInterface.Parameter.SpkManager.ListFind(speakerId);
							StackInformation src_stack = this._projectProcessor.ProjectParameterInterface.Parameter.StackManager.ListFind(dst_spk._stack);
							SpeakerSyncStatusManager syncStatus = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device.SpeakerDeviceId).SyncStatus;
							// syncCount is reset per unit and counts the sections that unit still
							// has to sync. Example: system and static both changed plus two
							// mismatched presets gives 4.
							syncCount = 0U;
							if (systemChanged)
							{
								syncCount += 1U;
								syncStatus.SystemStatus.SyncStatus = (ushort)SpeakerStatusConstant.SyncStatusENUM.SyncNow;
								syncStatus.SystemStatus.IsMismatch = true;
							}
							if (staticChanged)
							{
								syncCount += 1U;
								syncStatus.StaticStatus.SyncStatus = (ushort)SpeakerStatusConstant.SyncStatusENUM.SyncNow;
								syncStatus.StaticStatus.IsMismatch = true;
							}
							// presetIndex is zero-based while preset numbers passed to the filter
							// calls are one-based, so index 2 means preset 3.
							for (ushort presetIndex = 0; presetIndex < LibConstant.PRESET_FUNC_LEN; presetIndex += 1)
							{
								bool hasFilterMismatch = this.GetHasFilterMismatch(device.SpeakerDeviceId, (ushort)(presetIndex + 1));
								if (hasFilterMismatch)
								{
									ushort speak_idx = src_stack._masterSpeaker;
									SpeakerUnitInformation masterUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(speak_idx);
									bool hasMasterUnit = masterUnit != null;
									// When the stack master's preset is synchronized, the stack
									// master recomputes the steering filter and applies it to
									// every speaker in its stack. Any unit reaching this branch
									// stamps the master speaker's preset time and is queued for
									// sync.
									if (hasMasterUnit && masterUnit.SyncStatus.PresetStatus[(int)presetIndex].SyncStatus != (ushort)SpeakerStatusConstant.SyncStatusENUM.NoSync)
									{
										if (speakerId == src_stack._masterSpeaker)
										{
											SteeringSimulationInformation simulationInfo = src_stack.SteeringSimulationManager.SteeringSimulationInfo[(int)presetIndex];
											ISteeringProcessor steeringProcessor = MainControlProcessor.GetInstance().SteeringProcessorInterface;
											SimulationInterfaceParameter parameter = CreateSimulationInterfaceParameter(src_stack, simulationInfo);
											steeringProcessor.CalculateFilter(parameter);
											foreach (SpkInformation src_spkInfo in projectIF.SpkManager.ListSpkInformation.Where((SpkInformation spk) => 
											spk._stack == src_stack._id))
											{
												steeringProcessor.SetFilter(src_spkInfo, (ushort)(presetIndex + 1));
											}
										}
										syncCount += 1U;
										currentProjectParameter.SpkManager.ListSpkInformation.First((SpkInformation spk) => 
										spk._idx == speak_idx).PresetManager._spkTimeStamp[(int)presetIndex] = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
										syncStatus.PresetStatus[(int)presetIndex].SyncStatus = (ushort)SpeakerStatusConstant.SyncStatusENUM.SyncNow;
										syncStatus.PresetStatus[(int)presetIndex].IsMismatch = true;
									}
									else if (syncStatus.PresetStatus[(int)presetIndex].SyncStatus == LibConstant.SYNC_STATUS.COMPLETE)
									{
										SteeringSimulationInformation simulationInfo = src_stack.SteeringSimulationManager.SteeringSimulationInfo[(int)presetIndex];
										ISteeringProcessor steeringProcessor = MainControlProcessor.GetInstance().SteeringProcessorInterface;
										SimulationInterfaceParameter parameter = CreateSimulationInterfaceParameter(src_stack, simulationInfo);
										steeringProcessor.CalculateFilter(parameter);
										steeringProcessor.SetFilter(dst_spk, (ushort)(presetIndex + 1));
										syncCount += 1U;
										currentProjectParameter.SpkManager.ListSpkInformation.First((SpkInformation spk) => 
										spk._idx == dst_spk._idx).PresetManager._spkTimeStamp[(int)presetIndex] = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
										syncStatus.PresetStatus[(int)presetIndex].SyncStatus = (ushort)SpeakerStatusConstant.SyncStatusENUM.SyncNow;
										syncStatus.PresetStatus[(int)presetIndex].IsMismatch = true;
									}
								}
								else
								{
									ushort speak_idx = src_stack._masterSpeaker;
									MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(speak_idx);
								}
							}
							// Units with no pending sections get no request and keep their
							// progress values.
							if (syncCount > 0U)
							{
								// Progress restarts at zero of syncCount; OnSyncComplete later
								// sets current equal to total.
								syncStatus.ProgressTotal = syncCount;
								syncStatus.ProgressCurrent = 0U;
								foreach (CommunicationUnitEntity stateEntity in from item in projEntity.CommunicationUnitStateList
								where item.ID == device.SpeakerDeviceId
								select item)
								{
									stateEntity.BeginRaisePropertyChanged(() => stateEntity.Progress);
									stateEntity.BeginRaisePropertyChanged(() => stateEntity.Status);
									foreach (CommunicationDetailEntity detailEntity in stateEntity.Details)
									{
										detailEntity.BeginRaisePropertyChanged(() => detailEntity.LocalDateTime);
										detailEntity.BeginRaisePropertyChanged(() => detailEntity.Status);
									}
								}
								uint requestId = this._transactionManager.GetRequestId();
								transactionInformation.AddRequestId(requestId);
								// The sync is started through BeginInvoke, so this loop does not
								// wait for it; the transaction is marked prepared once the request
								// id has been registered.
								this.ExecSyncHandler.BeginInvoke(requestId, device.SpeakerDeviceId, (byte)syncWay, null, null);
								transactionInformation.IsPrepareComplete = true;
							}
						}
						// Returning here skips the store flag resets and the preset reload below.
						return;
					}
					this.IsNeedSystemStore = false;
					this.IsNeedStaticStore = false;
					if (masterDevice.SyncStatus.SyncDirection == (byte)SpeakerStatusConstant.SyncDirectionENUM.UnitToPc)
					{
						// Without a pending mismatch store, the master device's current preset is
						// loaded into the project and listeners are told to refresh.
						this.LoadPresetData(masterDevice.SyncStatus.CurrentPresetNo);
						this.OnNotifyInvalidate();
					}
				}
				else
				{
					this.IsNeedSystemStore = false;
					this.IsNeedStaticStore = false;
				}
			}
			catch
			{
			}
		}
	}
}
