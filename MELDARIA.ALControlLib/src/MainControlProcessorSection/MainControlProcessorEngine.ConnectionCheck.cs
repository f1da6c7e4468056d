/*
 * Compares what the online speaker units report against the current project parameters, answering
 * yes/no questions about ID setup, sync, structure, timestamps and filters, and runs the start and
 * end steps of the connection check and of communication. Most per-device checks find the project
 * speaker linked to the device ID, then its stack and circle, and compare names, counts, 1-based
 * positions, timestamps or per-preset steering data with the unit's own report. GetHasMismatch and
 * GetHasSystemConfigurationMismatch loop those per-device checks over every online unit. Two lists
 * on the project entity are shared state: StartCheckingConnection clears _checkingConnections and
 * MakeSpeakerUnitInformation hands it to MakeCheckingConnectionList. StartCommunication passes
 * _checkSyncUnits to MakeCommunicationUnitStateList and EndCommunication clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Text;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessorEngine : IMainControlProcessor
    {
        #region Public PropertyChange Check

        /// <summary>
        /// Returns true when ID setting is still needed: either the unit ID check has not been
        /// cleared, or some unlinked project speaker maps to a unit whose IP address is still 0.
        /// Any exception along the way also yields true, so a failed check errs toward asking for
        /// setup.
        /// </summary>
        public bool GetIsNeedIDSetting()
        {
            try
            {
                ISpeakerUnitProcessor spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface;
                Boolean isUnitIDCleared = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsUnitIDCheckCleared();
                if (!(isUnitIDCleared))
                    return true;

                // Only speakers whose link is not set are checked; if every speaker is linked the
                // sequence is empty, All returns true and the method returns false.
                IEnumerable<SpkInformation> needIDSettings = GetCurrentProjectParameter().SpkManager.ListSpkInformation.Where(spk => !(spk.LinkSpkInformation.IsLinked));

                bool isFindUnitIdAll = needIDSettings.All(
                    spk => spkUnit.FindSpeaker(spk._idx).LanInfo.IpAddress  != 0);

                return  !isFindUnitIdAll;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Sync対象機器が1台でも存在する場合はyellowlighton
        /// </summary>
        public bool GetIsNeedSync()
        {
            try
            {
                // True as soon as one unit in the communication state list reports a sync
                // mismatch; an empty list gives false, while an exception gives true.
                return _entityManager.ProjectEntityInstance.CommunicationUnitStateList.Any(
                    spk => spk.GetSpeakerSyncStatusManager().IsMismatch
                    );
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// システム構造の不一致を確認
        /// </summary>
        /// <param name="deviceId">機器デバイスID</param>
        /// <returns>True:不一致有 False:不一致無</returns>
        public Boolean GetHasSystemStructureMismatch(ushort deviceId)
        {
            // Every lookup below uses Single or First, so a device ID with no link, a missing
            // stack or circle, or duplicate IDs throws instead of returning, and GetHasMismatch
            // does not catch it.
            ProjectParameter projectParameter = GetCurrentProjectParameter();

            // Linkで設定されている機器を探す。
            SpkInformation linkSpeaker = projectParameter.SpkManager.ListSpkInformation.Single(spk => spk.LinkSpkInformation._spkID == deviceId);

            // 設定対象機器の設定を取得する。
            StackInformation stackInfoByFind = projectParameter.StackManager.ListStackInformation.Single(stack => stack._id == linkSpeaker._stack);

            // マスタースタック機器を取得する。
            SpkInformation stackMasterByFind = projectParameter.SpkManager.ListSpkInformation.Single(spk => spk._idx == stackInfoByFind._masterSpeaker);

            // マスタースタック機器を取得する。
            StackInformation masterStackInfo = projectParameter.StackManager.ListStackInformation.First();

            // The first stack in the project list serves as the master stack; its master speaker
            // must match the unit's MasterSpeakerIP and MasterSpeakerName, while the master of the
            // device's own stack must match MainSpeakerIP and MainSpeakerName.
            SpkInformation nextMasterStackMasterByFind = projectParameter.SpkManager.ListSpkInformation.Single(spk => spk._idx == masterStackInfo._masterSpeaker);

            CircleInformation circleInfo = projectParameter.CircleManager.ListCircleInformation.Single(circle => circle._id == stackInfoByFind._circle);

            SpeakerUnitInformation masterUnitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(deviceId);

            SpeakerStackLinkStructInfo info = masterUnitInfo.StackLinkStructInfo;

            // The stored address is an integer; BitConverter yields its bytes least significant
            // first on a little-endian host, and Reverse puts the most significant byte first, so
            // a four-byte 0x0A000001 becomes 10.0.0.1.
            IPAddress nextMasterMasterSpkIp = new IPAddress(BitConverter.GetBytes(nextMasterStackMasterByFind.LinkSpkInformation._spkAddress).Reverse().ToArray());
            IPAddress masterMasterSpkIp = new IPAddress(BitConverter.GetBytes(stackMasterByFind.LinkSpkInformation._spkAddress).Reverse().ToArray());
            if (!info.MasterSpeakerIP.Equals(nextMasterMasterSpkIp) || !info.MainSpeakerIP.Equals(masterMasterSpkIp))
                return true;

            // String != in C# is an ordinal comparison, so any difference in case or spacing
            // counts as a mismatch.
            if (info.MasterStackName != masterStackInfo._name
                || info.MasterSpeakerName != nextMasterStackMasterByFind._name
                || info.StackName != stackInfoByFind._name
                || info.MainSpeakerName != stackMasterByFind._name
                || info.SpeakerName != linkSpeaker._name)
                return true;

            // StacklinkCount is the number of circles in the project, StackCount the stack count
            // of the device's circle, and SpeakerCount the speaker count of its stack.
            if (info.StacklinkCount != projectParameter.CircleManager.ListCircleInformation.Count
                || info.StackCount != circleInfo._stackCnt
                || info.SpeakerCount != stackInfoByFind._speakerCnt)
                return true;

            // Positions are 1-based: a speaker at array index 2 of its stack has SpeakerIndex 3,
            // and an ID absent from its array gives IndexOf -1, so position 0.
            int stacklinkIndex = projectParameter.CircleManager.ListCircleInformation.IndexOf(circleInfo) + 1;
            int stackIndex = Array.IndexOf(circleInfo._stack, stackInfoByFind._id) + 1;
            int speakerIndex = Array.IndexOf(stackInfoByFind._speaker, linkSpeaker._idx) + 1;

            if (info.StacklinkIndex != stacklinkIndex
                || info.StackIndex != stackIndex
                || info.SpeakerIndex != speakerIndex)
                return true;

            return false;
        }

        /// <summary>
        /// スタティックフィルタ不一致を確認
        /// (同一スタック内のスピーカユニットのスタティックフィルタが一致しているか。最初の1台を基準に確認)
        /// </summary>
        /// <param name="deviceId">機器デバイスID</param>
        /// <returns>True:不一致有 False:不一致無</returns>
        public Boolean GetHasStaticFilterMismatch(ushort deviceId)
        {
            SpeakerUnitInformation targetSpeakerUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(deviceId);
            // Only Main units take part in the static filter check; other unit types never report
            // a mismatch.
            if (targetSpeakerUnit.SpeakerType != (ushort)SpeakerStatusConstant.SpeakerDeviceTypeENUM.Main)
                return false;

            // The target unit only decides whether the check runs; the comparison covers all
            // online Main units, so one differing Main unit makes every Main unit report a
            // mismatch. This filtered sequence is lazy and is enumerated again by Count, First and
            // Any.
            IEnumerable<SpeakerUnitInformation> onlinizeUnitList = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList().Where(unit => unit.SpeakerType == (ushort)SpeakerStatusConstant.SpeakerDeviceTypeENUM.Main);

            // With one Main unit or none there is nothing to compare. Otherwise the first Main
            // unit online is the reference for latency and resolution.
            if (onlinizeUnitList.Count() > 1)
            {
                StaticCobraConfigureTAG checkData = onlinizeUnitList.First().StaticCobraConfigure;
                if (onlinizeUnitList.Any(unit => checkData._latency != unit.StaticCobraConfigure._latency
                    || checkData._resolution != unit.StaticCobraConfigure._resolution))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the device's system-status update timestamp with that of the first online unit,
        /// whatever its type; First throws if no unit is online, and the first unit itself never
        /// reports a mismatch.
        /// </summary>
        public bool GetHasSystemDateMismatch(ushort deviceId)
        {
            var selectedUnit =
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(deviceId);
            var spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList().First();
            if (selectedUnit.SyncStatus.SystemStatus.UpdateTimeStamp != spkUnit.SyncStatus.SystemStatus.UpdateTimeStamp)
                return true;
            return false;
        }

        /// <summary>
        /// Same comparison as GetHasSystemDateMismatch, applied to the static-status update
        /// timestamp.
        /// </summary>
        public bool GetHasStaticDateMismatch(ushort deviceId)
        {
            var selectedUnit =
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(deviceId);
            var spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList().First();
            if (selectedUnit.SyncStatus.StaticStatus.UpdateTimeStamp != spkUnit.SyncStatus.StaticStatus.UpdateTimeStamp)
                return true;
            return false;

        }

        /// <summary>
        /// Checks whether all speakers in the device's stack hold the same beam1 and beam2 steering
        /// settings for one preset; the device is located through its link and stack with Single,
        /// which throws on a missing or duplicate match.
        /// </summary>
        public bool GetHasFilterMismatch(ushort deviceId, ushort preset)
        {
            ProjectParameter projectParameter = GetCurrentProjectParameter();

            // Linkで設定されている機器を探す。
            SpkInformation linkSpeaker = projectParameter.SpkManager.ListSpkInformation.Single(spk => spk.LinkSpkInformation._spkID == deviceId);

            // 設定対象機器の設定を取得する。
            StackInformation stackInfoByFind = projectParameter.StackManager.ListStackInformation.Single(stack => stack._id == linkSpeaker._stack);

            List<SteeringSimulationConfigureTAG> list = new List<SteeringSimulationConfigureTAG>();

            // Walks the first _speakerCnt entries of the stack's speaker array; an entry for which
            // FindSpeaker returns null is skipped. The preset is cast to byte and used directly as
            // the index into SteeringSimulationConfigure, so values above 255 wrap.
            for (int i = 0; i < stackInfoByFind._speakerCnt; i++)
            {
                SpeakerUnitInformation spkUnitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(stackInfoByFind._speaker[i]);
                if (spkUnitInfo != null)
                    list.Add(spkUnitInfo.SteeringSimulationConfigure[(byte)preset]);
            }

            // スタック内の機器で比較
            if (list.Count > 1)
            {
                // With fewer than two speakers found the result is false; otherwise the first one
                // is the reference and each beam is compared with Equals.
                SteeringSimulationConfigureTAG checkData = list.First();
                if (list.Any(data => !(checkData.beam1.Equals(data.beam1)
                    && checkData.beam2.Equals(data.beam2))))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the per-device checks over every online unit in a fixed order (structure, system
        /// date, static date, then filter for each preset) and returns true at the first hit, so
        /// later checks are skipped. Exceptions from their Single and First lookups propagate to
        /// the caller.
        /// </summary>
        public Boolean GetHasMismatch()
        {
            IEnumerable<SpeakerUnitInformation> onlineUnits = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();

            if (onlineUnits.Any(unit => GetHasSystemStructureMismatch(unit.SpeakerDeviceId))) return true;
            if (onlineUnits.Any(unit => GetHasSystemDateMismatch(unit.SpeakerDeviceId))) return true;
            if (onlineUnits.Any(unit => GetHasStaticDateMismatch(unit.SpeakerDeviceId))) return true;
            // Presets are numbered 1 to PRESET_FUNC_LEN inclusive here, and each number goes
            // straight to GetHasFilterMismatch as the array index.
            for (int i = 1; i <= LibConstant.PRESET_FUNC_LEN; i++)
            {
                if (onlineUnits.Any(unit => GetHasFilterMismatch(unit.SpeakerDeviceId, (ushort)i)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True when any online unit sits at a different circle, stack or speaker position than the
        /// project gives it; with no online units the result is false.
        /// </summary>
        public bool GetHasSystemConfigurationMismatch()
        {
            IEnumerable<SpeakerUnitInformation> targetDevice = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
            foreach (SpeakerUnitInformation unitInfo in targetDevice)
            {
                bool isDeviceConfigurationMismatch = GetHasDeviceConfigurationMismatch(unitInfo.SpeakerDeviceId);
                if (isDeviceConfigurationMismatch)
                {
                    return true;
                }   
            }
            return false;
        }

        /// <summary>
        /// 機器構造の不一致を確認
        /// </summary>
        /// <param name="deviceId">機器デバイスID</param>
        /// <returns>True:不一致有 False:不一致無</returns>
        public Boolean GetHasDeviceConfigurationMismatch(ushort deviceId)
        {
            // Performs only the position part of GetHasSystemStructureMismatch, using the same
            // Single lookups and 1-based indexes, and compares no addresses, names or counts.
            ProjectParameter projectParameter = GetCurrentProjectParameter();

            // Linkで設定されている機器を探す。
            SpkInformation linkSpeaker = projectParameter.SpkManager.ListSpkInformation.Single(spk => spk.LinkSpkInformation._spkID == deviceId);

            // 設定対象機器の設定を取得する。
            StackInformation stackInfoByFind = projectParameter.StackManager.ListStackInformation.Single(stack => stack._id == linkSpeaker._stack);

            // 設定対象機器の円管を取得する。
            CircleInformation circleInfo = projectParameter.CircleManager.ListCircleInformation.Single(circle => circle._id == stackInfoByFind._circle);

            // 接続中機器の情報
            SpeakerUnitInformation masterUnitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(deviceId);

            // 接続中機器の対象スタックボックスの情報
            SpeakerStackLinkStructInfo info = masterUnitInfo.StackLinkStructInfo;

            int stacklinkIndex = projectParameter.CircleManager.ListCircleInformation.IndexOf(circleInfo) + 1;
            int stackIndex = Array.IndexOf(circleInfo._stack, stackInfoByFind._id) + 1;
            int speakerIndex = Array.IndexOf(stackInfoByFind._speaker, linkSpeaker._idx) + 1;

            if (info.StacklinkIndex != stacklinkIndex
                || info.StackIndex != stackIndex
                || info.SpeakerIndex != speakerIndex)
                return true;

            return false;
        }

        /// <summary>
        /// Returns true if any online Main unit flags a mismatch for any preset status, with
        /// presets indexed 0 to PRESET_FUNC_LEN minus 1.
        /// </summary>
        public Boolean GetReceiveSteeringInfo()
        {
            IEnumerable<SpeakerUnitInformation> onlineUnits = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
            foreach (SpeakerUnitInformation unitInfo in onlineUnits)
            {
                // Only Main units carry preset sync status to be checked.
                if (unitInfo.SpeakerType != (ushort)SpeakerStatusConstant.SpeakerDeviceTypeENUM.Main)
                    continue;

                for (ushort i = 0; i < LibConstant.PRESET_FUNC_LEN; i++)
                {
                    if (unitInfo.SyncStatus.PresetStatus[i].IsMismatch == true)
                        return true;
                }
            }
            return false;
        }
        #endregion

        #region Public Method

        public void StartCheckingConnection()
        {
            // The check list starts empty; MakeSpeakerUnitInformation fills it for this check.
            lock (_lockSpeakerUnit)
            {
                // This is the same lock StartCommunication holds, so clearing cannot interleave
                // with listing units for communication.
                _entityManager.ProjectEntityInstance._checkingConnections.Clear();
            }
        }

        public void EndCheckingConnection()
        {
            // This clear takes no lock, and any exception is swallowed so ending the check never
            // fails.
            try
            {
                // Clearing the check list ends the connection check, as EndCommunication does for
                // the sync targets.
                _entityManager.ProjectEntityInstance._checkingConnections.Clear();
            }
            catch { }
        }

        /// <summary>
        /// 通信を開始する
        /// </summary>
        public void StartCommunication()
        {
            lock (_lockSpeakerUnit)
            {
                //guard
                var spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface;
                // Without a speaker unit processor the method returns and nothing is reset or
                // listed.
                if (spkUnit == null) return;

                //通信前に処理中デバイスの予定値をリセット
                var unitInfoList = spkUnit.GetOnlinizeUnitList().ToList();
                // ToList takes a snapshot of the online units, and every unit in it has its
                // progress counters set to 0 before the list is built, so progress starts from
                // zero for this run.
                unitInfoList.ForEach(spk =>
                {
                    spk.SyncStatus.ProgressCurrent = 0;
                    spk.SyncStatus.ProgressTotal = 0;
                });

                //通信対象をリストアップ
                spkUnit.MakeCommunicationUnitStateList(_entityManager.ProjectEntityInstance._checkSyncUnits);
            }
        }

        /// <summary>
        /// 通信を終了させる
        /// </summary>
        public void EndCommunication()
        {
            try
            {
                // Clears _checkSyncUnits without taking the lock; exceptions are swallowed.
                _entityManager.ProjectEntityInstance._checkSyncUnits.Clear();
            }
            catch { }
        }

        public void PrepareOnline()
        {
            // Delegates entirely to the speaker control processor.
            MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.PrepareOnline();
        }

        public void SkipCheckConnection()
        {
            // Skipping the check consists only of having the speaker unit processor delete its
            // error devices.
            MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteErrorDevice();
        }

        /// <summary>
        /// SPKリンク情報の構築
        /// </summary>
        public bool LinkSpeaker()
        {
            // Any exception, including First finding no project speaker whose _idx equals a unit's
            // LinkSpeakerId, returns false; changes already made for earlier units are kept.
            try
            {
                ProjectEntity projectEntity = GetProjectEntity();

                // プロジェクトに登録されている機器情報を取得する。
                IEnumerable<SpeakerUnitInformation> speakerUnitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();
                SynchronizedCollection<SpkInformation> spkInformationList = GetCurrentProjectParameter().SpkManager.ListSpkInformation;

                foreach (var unitInfo in speakerUnitInfo)
                {
                    // ユニットIDから、SPKリンク情報を検索する。SpkIDは、デバイスIDへ変更する。
                    var linkSpkInfo =
                        spkInformationList
                        .First(spk => (spk._idx == unitInfo.LinkSpeakerId))
                        .LinkSpkInformation;

                    // From here on the unit's LinkSpeakerId holds its UnitId, so the FindSpeaker
                    // call below looks up the entity by that ID, and a later call of this method
                    // would search the project list by UnitId.
                    unitInfo.LinkSpeakerId = unitInfo.UnitIdInfo.UnitId;

                    // IPアドレスが更新された場合は、構成データを編集状態にする
                    if (linkSpkInfo._spkAddress != unitInfo.LanInfo.IpAddress
                        || linkSpkInfo._spkMacAddress != unitInfo.LanInfo.MacAddress)
                    {
                        // A changed IP or MAC stamps the current time into the system parameters
                        // and marks the project edited; when both match, neither happens, though
                        // the link fields below are written either way.
                        GetCurrentProjectParameter().SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
                        projectEntity.IsEditedForProject = true;
                    }

                    linkSpkInfo._spkID = unitInfo.SpeakerDeviceId;
                    linkSpkInfo._spkAddress = unitInfo.LanInfo.IpAddress;
                    linkSpkInfo._spkMacAddress = unitInfo.LanInfo.MacAddress;

                    // UIへ通知
                    SpeakerEntity spkEntity = _entityManager.FindSpeaker(unitInfo.LinkSpeakerId);
                    // The change notification is raised for IpAddress only, even when only the MAC
                    // address changed.
                    spkEntity.BeginRaisePropertyChanged(() => spkEntity.IpAddress);

                    //ユニットID=0xFFFFFFFFの機器とのリンクを解除する。
                    //（SPKリンクに設定されている機器が複数になってるものが複数あると困るため）
                    var initLinkSpks = spkInformationList.Where(spk => spk.LinkSpkInformation._spkID == 0xFFFFFFFF);
                    // This cleanup and the one below run inside the unit loop, so they repeat
                    // after every unit rather than once at the end.
                    foreach (SpkInformation spk in initLinkSpks)
                    {
                        spk.LinkSpkInformation.SetDefault();
                    }

                    //デバイスIDが0xffffの機器とのリンクを解除する。
                    //（SPKリンクを全てのスピーカに復帰させる際に、解除するため）
                    var initLinkSpkIds = spkInformationList.Where(spk => spk.LinkSpkInformation._spkID == 0xffff);
                    foreach (SpkInformation spk in initLinkSpkIds)
                    {
                        spk.LinkSpkInformation.SetSpeakerIdDefault();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// プロジェクトから取得したデータをもとに機器情報を準備する
        /// </summary>
        /// <returns>OK:true,NG:false</returns>
        public bool MakeSpeakerUnitInformation()
        {
            // A device is added for each project SpkInformation before MakeCheckingConnectionList
            // receives _checkingConnections, which StartCheckingConnection clears beforehand. An
            // exception returns false, and any devices already added stay in place.
            try
            {
                // プロジェクトに登録されている機器情報を取得する。
                ISpeakerUnitProcessor spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface;

                // 現在のプロジェクトを取得
                SynchronizedCollection<SpkInformation> spkInformationList = GetCurrentProjectParameter().SpkManager.ListSpkInformation;

                // 登録済みスピーカ数分の空間を作成する
                foreach (SpkInformation spk in spkInformationList) spkUnit.AddDevice(spk);

                // 通信対象をリストアップ
                ProjectEntity projectEntity = _entityManager.ProjectEntityInstance;
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeCheckingConnectionList(projectEntity._checkingConnections);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public SpeakerInformationState CheckSpeakerInformation()
        {
            ProjectEntity projectEntity = _entityManager.ProjectEntityInstance;
            // Returns the speaker unit processor's result for the project entity's _bulkUnits
            // unchanged.
            return MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.CheckConfiguration(projectEntity._bulkUnits);
        }

        #endregion
    }
}
