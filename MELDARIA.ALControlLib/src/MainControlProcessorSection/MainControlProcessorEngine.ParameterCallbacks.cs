/*
 * Handles completion notices for parameter exchange with speaker units and for steering
 * simulation, updating the project model, each unit's sync status and the display. When parameters
 * are read from a unit, FilterParameterCallback parses the reply into copies of the stored
 * settings, writes them back, records the unit's timestamp and marks that block complete.
 * SendParameterCallback does the reverse bookkeeping after a send, copying the project's timestamp
 * into the unit status. Both advance the unit's progress count and raise property-change notices.
 * The steering callbacks refresh stack entities and close the owning transaction under
 * _lockTransaction once its last request id is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using MELDARIA.CommonLib;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using System.Xml;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessorEngine : IMainControlProcessor
    {
        /// <summary>
        /// Normalises a steering simulation result for TransactionComplete: 0 stays Success, and
        /// any other value is reported as Return (-1).
        /// </summary>
        internal enum OnCommandCompleteMethodResultENUM : int
        {
            Success = 0,
            Return = -1,
        }

        /// <summary>
        /// Parses a parameter reply from device_id for the block chosen by preset_no and stores it
        /// in the project. The common system block fills preset names, bundle inputs and system
        /// parameters. CURRENT, FIXED_PARAMETER and presets 1..PRESET_FUNC_LEN are parsed into the
        /// speaker, routing, static and steering settings. Any other preset_no returns without
        /// touching status.
        /// </summary>
        private void FilterParameterCallback(UInt16 device_id, byte preset_no, int length, byte[] receive_data)
        {
            // Every step, including the status and display updates, sits inside this try. An
            // exception anywhere (a failed string conversion, First on an empty online list, a
            // null lookup) ends the callback with no block marked complete and no progress
            // counted.
            try
            {
                //各機器の情報取得更新にかかわるタイムスタンプの処理
                UInt16 speaker_id = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeviceId2SpeakerId(device_id);
                SpkInformation info = this._projectProcessor.ProjectParameterInterface.Parameter.SpkManager.ListFind(speaker_id);
                StackInformation stack = this._projectProcessor.ProjectParameterInterface.Parameter.StackManager.ListFind(info._stack);
                /*パラメータ同期ステータス取得*/
                ProjectParameter param = this.GetCurrentProjectParameter();

                SpeakerSyncStatusManager status = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id).SyncStatus;

                // Assigning a string to the attribute's InnerXml and reading Value back turns XML
                // character and entity references into plain text. For example, a received name
                // "A&amp;B" is stored as "A&B".
                XmlDocument doc = new XmlDocument();//文字列取得用（仕様書参照）
                XmlAttribute dummyAttribute = doc.CreateAttribute("dummy");//文字列取得用（仕様書参照）

                if (preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.COMMON_SYSTEM_PARAMETER)
                {//startup呼び出し
                    // Only one unit's copy of the common system block is parsed: the main speaker
                    // of the default stack link or, when that speaker is not found, the first
                    // online unit. Replies from other units skip parsing but still have the system
                    // status marked complete below.
                    UInt16 linkSpeakerId = this._entityManager.DefaultStackLink.FirstStackEntity.MainSpeaker.ID;
                    SpeakerUnitInformation selectUnitInfo
                        = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(linkSpeakerId);
                    if (null == selectUnitInfo)
                    {
                        selectUnitInfo
                            = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList().First();
                        linkSpeakerId = selectUnitInfo.LinkSpeakerId;
                    }
                    if (selectUnitInfo.SpeakerDeviceId == device_id)
                    {
                        int index = 0;
                        CirclePresetManager presetManager
                            = this._projectProcessor.ProjectParameterInterface.Parameter.CircleManager.ListFind(info._circle).PresetManager;
                        // Each preset record is 100 bytes: a 2-byte id field whose first byte is
                        // used as the id, then a 98-byte name field. Preset k (counting from 0)
                        // therefore starts at offset k*100.
                        for (int i = 0; i < LibConstant.PRESET_FUNC_LEN; i++)
                        {//プリセット情報
                            UInt16 id = receive_data[index];
                            index += 2;
                            string presetName;
                            if (ConvertControlFormatProcessor.ConvertStringFormat2Value(out presetName, receive_data, index) == -1)
                                throw (new Exception("プリセット名称取得失敗"));
                            index += 98;
                            dummyAttribute.InnerXml = presetName;
                            presetManager.SetPresetName(id, dummyAttribute.Value);
                        }
                        // 64 bundle records follow, each 102 bytes: a 1-byte input id, 1 skipped
                        // category byte, a 2-byte network-order bundle number and a 98-byte name.
                        // Because the presets take PRESET_FUNC_LEN*100 bytes, bundle i starts at
                        // PRESET_FUNC_LEN*100 + i*102.
                        for (int i = 0; i < 64; i++)
                        {//バンドル情報
                            byte id = receive_data[index++];

                            index++;// category

                            UInt16 bundleNo;
                            if (HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out bundleNo, receive_data, index) == -1)
                                throw (new Exception("バンドル番号取得失敗"));

                            index += sizeof(UInt16);
                            string bundleName;
                            if (ConvertControlFormatProcessor.ConvertStringFormat2Value(out bundleName, receive_data, index) == -1)
                                throw (new Exception("バンドル名称取得失敗"));
                            index += 98;

                            // The input id byte selects the input entry whose bundle number and
                            // decoded name are overwritten in place.
                            CobraInputInformation cobInfo = param.CobraNetManager.ListFind(id);
                            cobInfo._bundle = bundleNo;
                            dummyAttribute.InnerXml = bundleName;
                            cobInfo._name = dummyAttribute.Value;
                        }
                        // The bytes from the current index onward go to the system parameter
                        // parser, which returns the index after the data it read.
                        index = SystemParameterFormatProcessor.ParseSystemParameter(receive_data, index);//大域共通パラメータ
                    }
                }
                else
                {//プリセット時状態と「current (pat.255)」呼び出し
                    // When the default stack's main speaker is not found, linkSpeakerId becomes
                    // the link id of the first online unit. This id decides below whether the
                    // whole static block is replaced.
                    UInt16 linkSpeakerId = this._entityManager.DefaultStackLink.FirstStackEntity.MainSpeaker.ID;
                    SpeakerUnitInformation selectUnitInfo
                        = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(linkSpeakerId);
                    if (null == selectUnitInfo)
                    {
                        SpeakerUnitInformation first
                            = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList().First();
                        linkSpeakerId = first.LinkSpeakerId;
                    }
                    // The master link id starts as the stack's master speaker. If that speaker is
                    // not found, the loop takes the first speaker of the stack that is found and
                    // uses its link id, stopping at that first hit. If none of the _speakerCnt
                    // speakers is found, the stack's master id is kept.
                    UInt16 masterLinkSpeakerId = stack._masterSpeaker;
                    SpeakerUnitInformation masterLinkSelectUnitInfo
                        = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(masterLinkSpeakerId);
                    for (int roop = 0; roop < stack._speakerCnt; roop++)
                    {
                        if (null != masterLinkSelectUnitInfo)
                        {
                            break;
                        }
                        masterLinkSelectUnitInfo
                            = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(stack._speaker[roop]);
                        if (null != masterLinkSelectUnitInfo)
                        {
                            masterLinkSpeakerId = masterLinkSelectUnitInfo.LinkSpeakerId;
                        }
                    }
                    //マスタースピーカは主なので、マスタースピーカが不在の場合を考慮してループさせる
                    //AU未接続はシミュレーションができないのでメインスピーカで問題ない
                    if ((preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.CURRENT)
                    || (preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.FIXED_PARAMETER))
                    {//outputセッティング（現在）と同期、stack共通情報と同期
                        // The buf_* variables are the stored objects. The parse below works on
                        // fresh copies of them, so a failed parse leaves the stored settings
                        // untouched.
                        SpkConfigure buf_spkcfg = info.SpkConfigure;
                        RoutingConfigure buf_route_cfg = stack.RoutingManager.RoutingConfigure;
                        RoutingStaticConfigure buf_route_static = stack.RoutingManager.RoutingPresetManager.RoutingStaticConfigure;
                        StaticParameterManager buf_static = this._projectProcessor.ProjectParameterInterface.Parameter.StaticParameterManager;
                        SteeringSimulationInformation buf_steering = stack.SteeringSimulationManager.CurrentInformation;

                        SpkConfigure spk_cfg = new SpkConfigure();
                        RoutingConfigure route_cfg = new RoutingConfigure();
                        RoutingStaticConfigure route_static = new RoutingStaticConfigure();
                        StaticParameterManager static_param = new StaticParameterManager();
                        SteeringSimulationInformation steering = new SteeringSimulationInformation();
                        spk_cfg.Copy(buf_spkcfg, true);//現在EQ情報の詳細コピー
                        route_cfg.Copy(buf_route_cfg);//ルーティング情報のコピー
                        route_static.Copy(buf_route_static);//input割当情報のコピー
                        static_param.Copy(buf_static);//static情報のコピー
                        steering.Copy(buf_steering);

                        // Parses the reply into the copies. On failure the callback returns before
                        // any write-back, status update or progress increment.
                        bool result
                            = ControlParameterProcessor.ParseParameter(device_id, spk_cfg, route_cfg, route_static, static_param, steering, 2, length, receive_data);
                        if (result == false)
                        {
                            return;
                        }

                        // The speaker configuration is always written back. Routing, input
                        // assignment, steering and the static block's priority table are written
                        // only when this unit is the stack's master link speaker, so other units
                        // of the stack do not overwrite stack-wide settings.
                        buf_spkcfg.Copy(spk_cfg, true);
                        /*パラメータぶん実効値と同じ基準のスピーカと同期する場合は常に全部反映*/
                        if (speaker_id == masterLinkSpeakerId)
                        {//コピーはアドレスでなく、値がコピーされる。
                            buf_route_cfg.Copy(route_cfg);
                            buf_route_static.Copy(route_static);
                            buf_steering.Copy(steering);
                            // Here only the priority array is copied into the stored static block;
                            // the rest of that block is replaced only by the link speaker's reply
                            // below.
                            static_param.RouteCobraCfg.Priority.CopyTo(buf_static.RouteCobraCfg.Priority, 0);
                        }

                        /*publicデータはメインスピーカに同期する場合は常に全部反映*/
                        if (speaker_id == linkSpeakerId)
                        {
                            // When this unit is the link speaker, the entire stored static block
                            // is replaced by the parsed copy, including the priority array already
                            // copied above.
                            buf_static.Copy(static_param);
                        }

                        // A 0 in this sync slot is set to 1, so after a successful parse the slot
                        // is never left at 0.
                        if (buf_spkcfg.SpkGroupSyncConfigure._sync[6] == 0)
                        {
                            buf_spkcfg.SpkGroupSyncConfigure._sync[6] = 1;//現在優先が「publicデータ」でヒットしなかった場合は1
                        }
                        // When the reply comes from a main-type unit and preset_no is a preset
                        // number, the stack's saved steering result for that preset is deleted.
                        if (MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id).SpeakerType == (byte)SpeakerStatusConstant.SpeakerDeviceTypeENUM.Main)
                        {
                            if (0 < preset_no && preset_no <= LibConstant.PRESET_FUNC_LEN)
                            {
                                MainControlProcessor.GetInstance().SteeringProcessorInterface.DeleteResult(stack._id, preset_no);
                            }
                        }
                    }
                    else if ((0 < preset_no) && (preset_no <= LibConstant.PRESET_FUNC_LEN))
                    {//プリセット（任意）
                        // Preset replies use the same copy, parse and write-back steps as above,
                        // but the speaker, routing and steering targets are the entries at index
                        // preset_no - 1; for example, preset 3 uses element 2. The input
                        // assignment and static blocks are the shared ones.
                        SpkConfigure buf_spkcfg
                            = info.PresetManager.SpkConfig[preset_no - 1];
                        RoutingConfigure buf_route_cfg
                            = stack.RoutingManager.RoutingPresetManager.RoutingConfigure[preset_no - 1];
                        RoutingStaticConfigure buf_route_static
                            = stack.RoutingManager.RoutingPresetManager.RoutingStaticConfigure;
                        StaticParameterManager buf_static
                            = this._projectProcessor.ProjectParameterInterface.Parameter.StaticParameterManager;
                        SteeringSimulationInformation buf_steering
                            = stack.SteeringSimulationManager.SteeringSimulationInfo[preset_no - 1];

                        SpkConfigure spk_cfg = new SpkConfigure();
                        RoutingConfigure route_cfg = new RoutingConfigure();
                        RoutingStaticConfigure route_static = new RoutingStaticConfigure();
                        StaticParameterManager static_param = new StaticParameterManager();
                        SteeringSimulationInformation steering = new SteeringSimulationInformation();
                        spk_cfg.Copy(buf_spkcfg, true);//現在EQ情報の詳細コピー
                        route_cfg.Copy(buf_route_cfg);//ルーティング情報のコピー
                        route_static.Copy(buf_route_static);//input割当情報のコピー
                        static_param.Copy(buf_static);//static情報のコピー
                        steering.Copy(buf_steering);

                        bool result
                            = ControlParameterProcessor.ParseParameter(device_id, spk_cfg, route_cfg, route_static, static_param, steering, 2, length, receive_data);
                        if (result == false)
                        {
                            return;
                        }
                        

                        buf_spkcfg.Copy(spk_cfg, true);
                        if (speaker_id == masterLinkSpeakerId)
                        {//マスタースピーカ同期時
                            buf_route_cfg.Copy(route_cfg);
                            buf_route_static.Copy(route_static);
                            buf_steering.Copy(steering);
                            static_param.RouteCobraCfg.Priority.CopyTo(buf_static.RouteCobraCfg.Priority, 0);
                        }

                        /*publicデータはメインスピーカに同期する場合は常に全部反映*/
                        if (speaker_id == linkSpeakerId)
                        {
                            buf_static.Copy(static_param);
                        }

                        if (buf_spkcfg.SpkGroupSyncConfigure._sync[6] == 0)
                        {
                            buf_spkcfg.SpkGroupSyncConfigure._sync[6] = 1;//現在優先が「publicデータ」でヒットしなかった場合は1
                        }
                        if (MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id).SpeakerType == (byte)SpeakerStatusConstant.SpeakerDeviceTypeENUM.Main)
                        {
                            if (0 < preset_no && preset_no <= LibConstant.PRESET_FUNC_LEN)
                            {
                                MainControlProcessor.GetInstance().SteeringProcessorInterface.DeleteResult(stack._id, preset_no);
                            }
                        }
                    }
                    else
                    {
                        // Preset numbers outside the known blocks and outside 1..PRESET_FUNC_LEN
                        // end here, with no status change and no progress increment.
                        return;
                    }

                }

                // Marks the received block as synchronised. For static, system and preset blocks,
                // the unit's update timestamp is copied into the project, so the project records
                // the time held by the unit.
                if (preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.FIXED_PARAMETER)
                {
                    param.StaticParameterManager._timeStamp = status.StaticStatus.UpdateTimeStamp;
                    status.StaticStatus.SyncStatus = LibConstant.SYNC_STATUS.COMPLETE;
                    status.StaticStatus.IsMismatch = false; // 相違無し
                }
                else if (preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.COMMON_SYSTEM_PARAMETER)
                {
                    param.SystemParameterManager.TimeStamp = status.SystemStatus.UpdateTimeStamp;// スピーカユニットの時刻を格納
                    status.SystemStatus.SyncStatus = LibConstant.SYNC_STATUS.COMPLETE;
                    status.SystemStatus.IsMismatch = false; // 相違無し
                }
                else if (preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.CURRENT)
                {
                    // The current block has no timestamp to store; only its sync status and
                    // mismatch flag are set.
                    status.CurrentStatus.SyncStatus = LibConstant.SYNC_STATUS.COMPLETE;
                    status.CurrentStatus.IsMismatch = false; // 相違無し
                }
                else if ((0 < preset_no) && (preset_no <= LibConstant.PRESET_FUNC_LEN))
                {
                    //プリセットのスピーカタイムスタンプ格納
                    param.SpkManager.ListSpkInformation
                        .First(item => item.LinkSpkInformation._spkID == device_id)
                        .PresetManager._spkTimeStamp[preset_no - 1]
                            = status.PresetStatus[preset_no - 1].UpdateTimeStamp;
                    // The preset timestamp above goes to the speaker entry whose linked _spkID
                    // equals device_id, at index preset_no - 1. First throws when no entry
                    // matches, and the surrounding catch then ends the callback.
                    status.PresetStatus[preset_no - 1].SyncStatus = LibConstant.SYNC_STATUS.COMPLETE;
                    status.PresetStatus[preset_no - 1].IsMismatch = false; // 相違無し
                }
                // Counts one completed block for this unit; each reply that reaches this point
                // adds exactly one.
                ++status.ProgressCurrent;

                /*表示への反映*/
                ProjectEntity projectEntity = this.GetProjectEntity();
                // Raises property-change notices on the display entities for this device, so that
                // their progress, status, local time and detail status refresh.
                foreach (CommunicationUnitEntity stateEntity
                        in projectEntity.CommunicationUnitStateList.Where(item => item.ID == device_id))
                {
                    stateEntity.BeginRaisePropertyChanged(() => stateEntity.Progress);
                    stateEntity.BeginRaisePropertyChanged(() => stateEntity.Status);
                    foreach (CommunicationDetailEntity detailEntity in stateEntity.Details)
                    {
                        detailEntity.BeginRaisePropertyChanged(() => detailEntity.LocalDateTime);
                        detailEntity.BeginRaisePropertyChanged(() => detailEntity.Status);
                    }
                }

                // Preset name and default flag are refreshed only for preset replies, with
                // preset_no 1 mapping to GetPresets()[0].
                if (0 < preset_no && preset_no <= LibConstant.PRESET_FUNC_LEN)
                {
                    PresetEntity presetEntity = this.GetPresets()[preset_no - 1];
                    presetEntity.BeginRaisePropertyChanged(() => presetEntity.IsDefault);
                    presetEntity.BeginRaisePropertyChanged(() => presetEntity.Name);
                }

                // Every input bundle is refreshed on each reply, since a system block reply may
                // have changed bundle names and numbers.
                foreach (CobraNetBundleEntity bundleEntity in this.GetProjectEntity().InputBundles)
                {
                    bundleEntity.BeginRaisePropertyChanged(() => bundleEntity.BundleName);
                    bundleEntity.BeginRaisePropertyChanged(() => bundleEntity.InputNumber);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 送信終了イベントハンドラ
        /// </summary>
        private void SendParameterCallback(UInt16 device_id, byte preset_no, int length, byte[] receive_data)
        {
            // Runs after parameters were sent to device_id. Timestamps flow from the project into
            // the unit's status, the opposite direction to FilterParameterCallback, so the unit
            // status carries the project's time and the block is marked as matching.
            ProjectParameter param = this.GetCurrentProjectParameter();
            SpeakerSyncStatusManager status = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id).SyncStatus;
            /*タイムスタンプの処理*/

            if (preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.FIXED_PARAMETER)
            {
                status.StaticStatus.UpdateTimeStamp = param.StaticParameterManager._timeStamp;
                status.StaticStatus.SyncStatus = LibConstant.SYNC_STATUS.COMPLETE;
                status.StaticStatus.IsMismatch = false; // 相違無し
            }
            else if (preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.COMMON_SYSTEM_PARAMETER)
            {
                status.SystemStatus.UpdateTimeStamp = param.SystemParameterManager.TimeStamp;// サーバの時刻をスピーカユニットの時刻として格納
                status.SystemStatus.SyncStatus = LibConstant.SYNC_STATUS.COMPLETE;
                status.SystemStatus.IsMismatch = false; // 相違無し
            }
            else if (preset_no == (byte)LibConstant.SET_COMMAND_PRESET_NUMBER.CURRENT)
            {
                status.CurrentStatus.SyncStatus = LibConstant.SYNC_STATUS.COMPLETE;
                status.CurrentStatus.IsMismatch = false; // 相違無し
            }
            else if ((0 < preset_no) && (preset_no <= LibConstant.PRESET_FUNC_LEN))
            {

                // For a preset, the project's stored timestamp for that preset of the speaker
                // linked to device_id becomes the unit's update timestamp; preset 1 uses index 0.
                var presetStatus = status.PresetStatus[preset_no - 1];
                //プリセットのスピーカタイムスタンプ格納
                presetStatus.UpdateTimeStamp = param.SpkManager.ListSpkInformation
                    .First(item => item.LinkSpkInformation._spkID == device_id)
                    .PresetManager._spkTimeStamp[preset_no - 1];
                status.PresetStatus[preset_no - 1].SyncStatus = LibConstant.SYNC_STATUS.COMPLETE;
                status.PresetStatus[preset_no - 1].IsMismatch = false; // 相違無し
            }
            // Progress grows by one for each handled send, including preset numbers that match
            // none of the branches above.
            ++status.ProgressCurrent;
            /*画面への反映*/
            try
            {
                ProjectEntity projectEntity = this.GetProjectEntity();
                foreach (CommunicationUnitEntity stateEntity
                        in projectEntity.CommunicationUnitStateList.Where(item => item.ID == device_id))
                {
                    stateEntity.BeginRaisePropertyChanged(() => stateEntity.Progress);
                    stateEntity.BeginRaisePropertyChanged(() => stateEntity.Status);
                    foreach (CommunicationDetailEntity detailEntity in stateEntity.Details)
                    {
                        // Sent blocks refresh UnitDateTime, whereas received blocks refresh
                        // LocalDateTime.
                        detailEntity.BeginRaisePropertyChanged(() => detailEntity.UnitDateTime);
                        detailEntity.BeginRaisePropertyChanged(() => detailEntity.Status);
                    }
                }
            }
            catch
            {
            }
        }
        private void SteeringSimulationSplMapCompleteCallback(ushort stack_id)
        {
            // Refreshes the stack's SPL map display; a stack id with no matching entity is
            // ignored.
            StackEntity entity = this._entityManager.FindStack(stack_id);
            if (null == entity)
            {
                return;
            }
            entity.Steering.BeginRaisePropertyChanged(() => entity.Steering.StackSplMap);
        }
        // 自動ステアリング完了通知
        private void SteeringSimulationCompleteCallback(uint request_id, int result, ushort stack_id)
        {
            // If the stack's steering has not been edited, the simulated result is applied, saved
            // under the current preset number, and the project is flagged as edited. Otherwise the
            // result is only reported to the handler.
            StackEntity stack = this.GetStack(stack_id);
            if (stack.IsEditedForSteering == false)
            {
                MainControlProcessor.GetInstance().SteeringProcessorInterface.Apply(stack_id);
                MainControlProcessor.GetInstance().SteeringProcessorInterface
                    .SaveResult(stack_id, this.GetCurrentPresetNumber());
                this._entityManager.ProjectEntityInstance.IsEditedForProject = true;
            }

            if (null != this.NotifySteeringSimulationCompleteHandler)
            {
                // The handler receives the raw simulation result, not the normalised value sent
                // with TransactionComplete.
                this.NotifySteeringSimulationCompleteHandler(result, stack_id);
            }

            // The transaction lookup, request removal, completion event and transaction removal
            // all run under _lockTransaction, so concurrent completions see a consistent request
            // list. The early returns release the lock.
            lock (this._lockTransaction)
            {
                //リクエストIDの削除と、リクエストIDがなくなればコールバック呼出
                TransactionInformation transaction_info = this._transactionManager.FindTransactionByRequest(request_id);
                if (null == transaction_info)
                {
                    return;
                }
                transaction_info.RemoveRequestId(request_id);

                // A transaction holding several requests completes only when its last request id
                // has been removed; completions before that stop here.
                if (false == transaction_info.IsTransactionComplete)
                {
                    return;
                }

                // Result 0 gives 0 and result 5 gives -1, for example. Only the result of the
                // request that completes the transaction is reported.
                int res = ((int)OnCommandCompleteMethodResultENUM.Success == result) ?
                            (int)OnCommandCompleteMethodResultENUM.Success : (int)OnCommandCompleteMethodResultENUM.Return;

                if (null != TransactionComplete)
                {
                    TransactionComplete(transaction_info.TransactionID, transaction_info.TransactionType, res);
                }

                //トランザクションの終了
                this._transactionManager.RemoveTransactionInformation(transaction_info.TransactionID);
            }
        }
        private int ControlSpeakerHandler_Invoke(uint requestId, ushort device_id, ushort ctrl_type, ControlSpeakerParamTAG attr)
        {
            // Starts the handler asynchronously with no completion callback and returns 0 at once,
            // so the return value says nothing about the handler's outcome.
            this.ControlSpeakerHandler.BeginInvoke(requestId, device_id, ctrl_type, attr, null, null);
            return 0;
        }
        /// <summary>
        /// システム共通パラメータの相違有無を返す
        /// </summary>
        /// <param name="unit">ユニット情報</param>
        /// <returns>true..相違有り、false...相違無し</returns>
        private bool GetHasSystemDateMismatch(SpeakerUnitInformation unit)
        {
            // データ有効かつ、タイムスタンプが同一でなければ、相違有りとして扱う。
            return GetHasSystemDateMismatch(unit.SpeakerDeviceId);
        }
        /// <summary>
        /// 固定パラメータの相違有無を返す
        /// </summary>
        /// <param name="unit">ユニット情報</param>
        /// <returns>true..相違有り、false...相違無し</returns>
        private bool GetHasStaticDateMismatch(SpeakerUnitInformation unit)
        {
            // データ有効かつ、タイムスタンプが同一でなければ、相違有りとして扱う。
            return GetHasStaticDateMismatch(unit.SpeakerDeviceId);
        }
    }
}
