/*
 * Callback handlers for the main control engine that react to bulk-download completion and to
 * speaker-unit events. After a bulk download, delay settings from linked speakers are copied into
 * the unlinked speakers of the same stack, and steering filters are recalculated for stacks that
 * hold both kinds; then OnSyncAllComplete runs and the first stack is selected. The unit callbacks
 * for status, network, detection and TCP detection take _lockSpeakerUnit and forward their data to
 * the speaker unit processor from MainControlProcessor.GetInstance(). A device id of 0xFFFF from
 * that processor ends the handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerControlProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.SteeringProcessorSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessorEngine
    {
        #region Callback

        /// <summary>
        /// Runs two passes over the project: first it propagates delay settings per stack, then it
        /// recalculates steering filters for mixed stacks.
        /// </summary>
        private void OnBulkDownloadAllComplete()
        {
            // The empty catch means any exception abandons every later step without notice,
            // including OnSyncAllComplete and the stack selection. Such exceptions include Single
            // matching zero or several stacks, an index past the leader's presets, or First on an
            // empty list.
            try
            {
                ProjectParameter projectParameter = _projectProcessor.ProjectParameterInterface.Parameter;
                ISteeringProcessor steeringProcessor
                    = MainControlProcessor.GetInstance().SteeringProcessorInterface;

                SynchronizedCollection<SpkInformation> listSpkInformation
                   = projectParameter.SpkManager.ListSpkInformation;

                SynchronizedCollection<StackInformation> listStackInformation
                    = projectParameter.StackManager.ListStackInformation;

                // Link 前置設備發切，將前置設備的 Mic 發切複製到多台鏈結設備
                IEnumerable<SpkInformation> linkedSpeakerList
                    = listSpkInformation.Where(spk => spk.LinkSpkInformation.IsLinked);

                // Both lists are deferred LINQ queries, so every enumeration below re-reads the
                // collection and the current IsLinked flags.
                IEnumerable<SpkInformation> unlinkedSpeakerList
                    = listSpkInformation.Where(spk => !spk.LinkSpkInformation.IsLinked);

                foreach (SpkInformation speakerInfo in unlinkedSpeakerList)
                {
                    // Single requires exactly one stack whose _id equals the speaker's _stack;
                    // zero or duplicate matches throw into the outer catch.
                    StackInformation stackInfo
                        = listStackInformation
                            .Single(stack => stack._id == speakerInfo._stack);

                    // These are the linked speakers sharing this speaker's stack; an empty result
                    // sends the speaker to the else branch.
                    List<SpkInformation> leadingSpeakers
                        = linkedSpeakerList
                            .Where(spk => spk._stack == stackInfo._id)
                            .ToList();

                    if (leadingSpeakers.Count > 0)
                    {
                        // Each preset is paired with its position so that the leader's preset at
                        // the same index can be read below.
                        var items = speakerInfo.PresetManager.SpkConfig
                            .Select((Value, Index) => new { Value, Index });

                        // The leader is chosen again for every preset, but the choice depends only
                        // on the stack, so each iteration picks the same speaker. SingleOrDefault
                        // throws if two linked speakers share the master _idx.
                        foreach (var item in items)
                        {
                            // The lead is the linked speaker whose _idx equals the stack's
                            // _masterSpeaker. If there is none, the first linked speaker of the
                            // same stack is used.
                            SpkInformation leadingMic
                                = leadingSpeakers
                                    .SingleOrDefault(spk => spk._idx == stackInfo._masterSpeaker);

                            if (leadingMic is null)
                            {
                                leadingMic = leadingSpeakers.First();
                            }

                            SpkConfigure leadingConfigure
                                = leadingMic.PresetManager.SpkConfig[item.Index];

                            // Only the Delay slot of the sync and security arrays is overwritten,
                            // together with the delay configuration itself; the other filter slots
                            // keep the unlinked speaker's own values.
                            item.Value.
                                SpkDelayConfigure.Copy(
                                    leadingConfigure.SpkDelayConfigure);

                            item.Value.
                                SpkGroupSyncConfigure._sync[(int)Enums.SyncFilterENUM.Delay]
                                    = leadingConfigure.SpkGroupSyncConfigure._sync[(int)Enums.SyncFilterENUM.Delay];

                            item.Value.
                                SpkSecurityConfigure.SecurityLevel[(int)Enums.SyncFilterENUM.Delay]
                                    = leadingConfigure.SpkSecurityConfigure.SecurityLevel[(int)Enums.SyncFilterENUM.Delay];
                        }
                    }
                    else
                    {
                        // A stack with no linked speaker has no leader to copy from, so the delay
                        // sync flag is set to enabled on every preset of this speaker.
                        foreach (SpkConfigure item in speakerInfo.PresetManager.SpkConfig)
                        {
                            item.SpkGroupSyncConfigure._sync[(int)Enums.SyncFilterENUM.Delay]
                                    = Constant.FILTERING_PARAMETER_ENABLE;
                        }
                    }
                }

                // Link 後置設備發切，關閉所有前置設備的發切
                Func<SpkInformation, StackInformation, bool> isStackSpeaker
                    = (spk, stack) => spk._stack == stack._id;

                // Only stacks containing at least one linked and at least one unlinked speaker
                // qualify. For example, a stack holding a linked speaker A and an unlinked speaker
                // B is processed, but a stack holding only unlinked speakers is skipped.
                IEnumerator<StackInformation> steeringStackEnumerator
                    = listStackInformation
                    .Where(stack => linkedSpeakerList.Any(spk => isStackSpeaker(spk, stack)) &&
                                    unlinkedSpeakerList.Any(spk => isStackSpeaker(spk, stack)))
                    .GetEnumerator();

                // The using block disposes the enumerator once the loop ends or throws.
                using (steeringStackEnumerator)
                {
                    while (steeringStackEnumerator.MoveNext())
                    {
                        StackInformation stackInfo = steeringStackEnumerator.Current;

                        var items = stackInfo.SteeringSimulationManager.SteeringSimulationInfo
                            .Select((Value, Index) => new { Value, Index });

                        foreach (var item in items)
                        {
                            // Each steering simulation entry gets its filter calculated once and
                            // then written to every unlinked speaker of the stack.
                            SimulationInterfaceParameter para = CreateSimulationInterfaceParameter(stackInfo, item.Value);
                            steeringProcessor.CalculateFilter(para);

                            foreach (SpkInformation spk
                                in unlinkedSpeakerList.Where(spk => isStackSpeaker(spk, stackInfo)))
                            {
                                // Filter numbers are one-based, so the entry at index 0 is sent as
                                // filter 1.
                                steeringProcessor.SetFilter(spk, item.Index + 1);
                            }
                        }
                    }
                }

                // This runs only after both passes have completed without an exception.
                OnSyncAllComplete();

                // Select first station when connect to DSP
                ProjectParameter projParameter = _projectProcessor.ProjectParameterInterface.Parameter;
                // First throws when the project has no stacks. A null from FindStack would fail at
                // the IsSelected assignment. Both cases land in the catch.
                StackInformation firstStackInfo = projParameter.StackManager.ListStackInformation.First();
                StackEntity firstStack = _entityManager.FindStack(firstStackInfo._id);
                firstStack.IsSelected = true;
            }
            catch
            { }
        }      

        /// <summary>
        /// Under the unit lock, this drops every online unit whose unit check has not completed.
        /// Its TCP session is cleared before the device entry is deleted.
        /// </summary>
        private void OnUdpFindSpeakerComplete()
        {
            lock (_lockSpeakerUnit)
            {
                IEnumerable<SpeakerUnitInformation> speakerUnitList
                    = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();

                foreach (SpeakerUnitInformation info in speakerUnitList.Where(info => !info.JobStatus.IsUnitCheckCompleted))
                {
                    MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ClearTcpSession(info.SpeakerDeviceId);
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteDevice(info.SpeakerDeviceId);
                }
            }
        }

        /// <summary>
        /// Returns 0 when LinkSpeaker succeeds and -1 otherwise. IsEdit is cleared before the
        /// attempt whatever its outcome.
        /// </summary>
        public int OnUnitIdUpdateComplete(UInt16 device_id)
        {
            SpeakerUnitInformation unitInfo =
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id);

            unitInfo.UnitIdInfo.IsEdit = false;

            if (LinkSpeaker(device_id))
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// Linking succeeds only if exactly one project speaker has _idx equal to the unit's
        /// UnitId. Single is used purely as that check, because speakerInfo is not read afterwards.
        /// Zero or duplicate matches throw and yield false, and LinkSpeakerId is left unchanged.
        /// </summary>
        private bool LinkSpeaker(UInt16 device_id)
        {
            try
            {
                lock (_lockSpeakerUnit)
                {
                    ISpeakerUnitProcessor speakerUnitProcessor
                        = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface;

                    SpeakerUnitInformation unitInfo = speakerUnitProcessor.FindDevice(device_id);

                    SynchronizedCollection<SpkInformation> speakerList
                        = GetCurrentProjectParameter().SpkManager.ListSpkInformation;

                    SpkInformation speakerInfo
                        = speakerList.Single(spk => spk._idx == unitInfo.UnitIdInfo.UnitId);

                    unitInfo.LinkSpeakerId = unitInfo.UnitIdInfo.UnitId;

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns early for a null status, a device the processor does not know, or a device whose
        /// speaker id is 0xffff. Otherwise it forwards each status section to the unit processor in
        /// turn.
        /// </summary>
        private void SpeakerStatusCallback(ushort device_id, SpeakerControlStatusParameterManager status)
        {
            if (status == null)
                return;

            lock (_lockSpeakerUnit)
            {
                if (MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id) == null)
                    return;

                UInt16 speakerId
                    = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeviceId2SpeakerId(device_id);

                if (speakerId == 0xffff)
                    return;

                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitStatus(device_id, status.SpeakerStatus);

                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitImpediment(device_id, status.SpeakerImpediment);

                // The count is read once per manager, and each loop forwards entries 0 to count-1.
                Int32 CountCurrentIndex = status.LevelManager.Count;

                for (Int32 i = 0 ; i < CountCurrentIndex ; i++)
                {
                    // An indexer result cannot be passed by ref, so each entry is copied into a
                    // local first; changes the callee makes through the ref reach only that copy.
                    SpeakerStatusConstant.LevelStatusTAG tmp = status.LevelManager[i];
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitStatusLevel(device_id, ref tmp);
                }

                CountCurrentIndex = status.CompRdManager.Count;

                for (Int32 i = 0; i < CountCurrentIndex; i++)
                {
                    SpeakerStatusConstant.CompRdStatusTAG tmp = status.CompRdManager[i];
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitStatusCompRd(device_id, ref tmp);
                }

                CountCurrentIndex = status.GateManager.Count;

                for (Int32 i = 0; i < CountCurrentIndex; i++)
                {
                    SpeakerStatusConstant.GateStatusTAG tmp = status.GateManager[i];
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitStatusGate(device_id, ref tmp);
                }

                // CobraInterfaceStatus is a field of status, so it can be passed by ref directly
                // without a copy.
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitStatusCobraNet(device_id, ref status.CobraInterfaceStatus);

                CountCurrentIndex = status.DuckerManager.Count;

                for (Int32 i = 0; i < CountCurrentIndex; i++)
                {
                    SpeakerStatusConstant.DuckerStatusTAG tmp = status.DuckerManager[i];
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitStatusDucker(device_id, ref tmp);
                }

                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitStatusDuckerPriority(device_id, ref status.DuckerPriority);

                // Status data is stored even while offline, but listeners are told of the change
                // only when online.
                if (GetIsOnline())
                    RaiseStatusChanged(device_id);
            }
        }

        /// <summary>
        /// Runs without _speakerUnitLock. It records the firmware-update state and then, if the
        /// device appears in BadFirmwares, raises a property change for that entity's Status so
        /// bindings can re-read it.
        /// </summary>
        private void SpeakerFwUpdateStatusCallback(UInt16 device_id, SpeakerStatusConstant.UnitCheckStatusENUM state)
        {
            MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyFwUpdateState(device_id, state);

            ProjectEntity projectEntity = _entityManager.ProjectEntityInstance;

            MachineEntity fwEntity
                = projectEntity.BadFirmwares.FirstOrDefault(entity => entity.ID == device_id);

            if (fwEntity != null)
            {
                fwEntity.BeginRaisePropertyChanged(() => fwEntity.Status);
            }
        }

        /// <summary>
        /// The connection status is recorded even while offline. The impediment flag and the change
        /// notification are sent only when online.
        /// </summary>
        private void NetworkStatusCallback(UInt16 device_id, Int32 status)
        {
            lock (_lockSpeakerUnit)
            {
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.
                    NotifyConnectionStatus(device_id, status);

                if (GetIsOnline())
                {
                    // Any status other than CONNECTION_COMPLETE marks a network impediment, so
                    // only a completed connection clears it.
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.
                        NotifyUnitNetworkImpediment(device_id, status == (Int32)ControlINDStatus.CONNECTION_COMPLETE ? false : true);

                    RaiseStatusChanged(device_id);
                }
            }
        }

        /// <summary>
        /// Ignores a MAC address that has already been detected and a model name missing from the
        /// application's SpeakerProducts. A device id of 0xFFFF means the processor did not
        /// register the device; otherwise the good and bad IP lists are rebuilt.
        /// </summary>
        private void DetectSpeakerUnitCallback(ref SpeakerStatusConstant.DetectedDeviceTAG info)
        {
            lock (_lockSpeakerUnit)
            {
                if (MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsAlreadyDetected(info._mac))
                    return;

                if (!GetApplicationEntity().SpeakerProducts.Contains(info._modelName))
                    return;

                UInt16 device_id
                    = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyDetectedDevice(ref info);

                if (device_id == 0XFFFF)
                    return;

                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.
                    MakeUnitIpList(_entityManager.ProjectEntityInstance._goodIps, _entityManager.ProjectEntityInstance._badIps);
            }
        }

        private void TcpDetectSpeakerUnitCallback(UInt16 device_id, IPAddress ip)
        {
            SpeakerStatusConstant.DetectedDeviceTAG info;

            // Every field is assigned because a struct local must be definitely assigned before it
            // is passed by ref below; only _ip later receives a real value.
            info._writeMode = 0;
            info._dhcpMode = 0;
            info._mac = 0;
            info._ip = 0;
            info._subnetMask = 0;
            info._gateway = 0;
            info._dnsEnable = 0;
            info._primaryDns = 0;
            info._secondaryDns = 0;
            info._webPort = 0;
            info._modelName = string.Empty;
            info._name = string.Empty;
            info._systemName = string.Empty;

            // Folds the first four address bytes into _ip with the first byte highest: after three
            // shift-and-add steps the result equals (b[0] << 24) + (b[1] << 16) + (b[2] << 8) +
            // b[3].
            byte[] b = ip.GetAddressBytes();
            info._ip = b[0];
            info._ip = info._ip << 8;
            info._ip = info._ip + b[1];
            info._ip = info._ip << 8;
            info._ip = info._ip + b[2];
            info._ip = info._ip << 8;
            info._ip = info._ip + b[3];

            lock (_lockSpeakerUnit)
            {
                // The processor may return a different id than the one passed in; 0xFFFF means
                // registration failed.
                device_id = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyDetectedDeviceTcp(device_id, ref info);
                if (device_id == 0XFFFF)
                    return;

                // A device with a unique IP is appended to _goodIps. A duplicate IP instead
                // triggers a full rebuild of both the good and the bad lists.
                if (!MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsDuplicateIpDevice(device_id))
                    _entityManager.ProjectEntityInstance._goodIps.Add(new MachineEntity(device_id));
                else
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.
                        MakeUnitIpList(_entityManager.ProjectEntityInstance._goodIps, _entityManager.ProjectEntityInstance._badIps);
            }
            

        }

        /// <summary>
        /// The result code is not read; the device id, length and received bytes go straight to
        /// OnFindSpeakerComplete.
        /// </summary>
        private void DetectCheckCompleteCallback(Int32 result, UInt16 device_id, Int32 length, Byte[] receive_data)
        {
            OnFindSpeakerComplete(device_id, length, receive_data);
        }

        #endregion
    }
}
