/*
 * Public operations of the speaker control engine: committing bundle-out edits, finding units over
 * UDP or TCP, changing unit IP settings, deleting and editing units, going online and offline,
 * uploading firmware, sending unit IDs and switching unit LEDs. Most methods share one pattern.
 * They first check the online or connected state. Under _lockSpeakerUnit they look up or change
 * speaker unit records. Under _lockTransaction they create a TransactionInformation, add one
 * request ID per outgoing command, set IsPrepareComplete and call TransactionStart. Each command
 * starts through a delegate's BeginInvoke with its request ID, so these methods return without
 * waiting for replies. In the shown methods the speaker-unit lock is released before the
 * transaction lock is taken.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using UdpControlId = MELDARIA.ALControlLib.Interface.ALControlLibIF.UdpControlId;
using ControlLed = MELDARIA.ALControlLib.Interface.ALControlLibIF.ControlLed;
using TransactionTypeENUM = MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessorEngine : IMainControlProcessor
    {
        #region Api
        /// <summary>
        /// (設定中)次ページへ移行する bundle 設定があるか？
        /// </summary>
        /// <param name="isOk"></param>
        /// <returns>
        ///   次ページへ行けるかどうか
        /// </returns>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design_V1.6.docx
        /// Methodology：CobraNET2.0_Methodology_20150524.docx
        /// 3.3.6 bundle OUT 設定
        /// </remarks>
        public bool EndBundleTxEdit(bool isOk)
        {
            // A cancelled edit (isOk false) returns true at once, without touching entities, work
            // memory or the store flag, so the caller can still leave the page.
            if (!isOk)
            {
                return true;
            }

            // Output entities are indexed by bundle Index below, so collection[bundle.Index] gives
            // that bundle's edit flags IsNumberEdited and IsOutputTypeEdited.
            ReadOnlyObservableCollection<CobraNetOutputEntity> collection;
            collection = _entityManager.CobraOutputEntitiesInterface.Collection;

            // Holds, for each stack whose input number was edited, the output bundle that owns it,
            // so the stack can take the new number further down.
            Dictionary<StackEntity, CobraNetBundleEntity> dicInput;
            dicInput = new Dictionary<StackEntity, CobraNetBundleEntity>();

            //Stack毎編集
            for (int index = 0; index < 4; index++)
            {
                //Enity格納
                CobraNetBundleEntity inputEntity;
                // Stacks 0 to 3 are looked up by bundle Index. SingleOrDefault gives null when no
                // bundle has that index and throws if two bundles share it.
                inputEntity = _entityManager.ProjectEntityInstance.OutputBundles.SingleOrDefault(bundle => bundle.Index == index);

                //編集済みStackのみ
                if (inputEntity != null && collection[inputEntity.Index].IsNumberEdited)
                {
                    // Dictionary.Add throws if GetStack returns a stack that is already a key for
                    // an earlier index.
                    dicInput.Add(inputEntity.GetStack(index), inputEntity);
                }
            }

            //編集項目設定Enity
            ProjectParameter projectParameter;
            // The current project parameter supplies the stack manager for the Store call and the
            // lookups in the send loop, and it holds the timestamp set below.
            projectParameter = GetCurrentProjectParameter();

            //Cobra(Bundle Out)設定を保存
            _workMemoryManager.CobraOutputConfigure.Store(projectParameter.StackManager);

            {
                // Store has already run before this loop copies each edited bundle's InputNumber
                // into its stack's CobraNetInputBoxNumber1. The four stack-bundled flags of that
                // bundle are then re-notified, since they can depend on the new number.
                foreach (KeyValuePair<StackEntity, CobraNetBundleEntity> item in dicInput)
                {
                    //Stack
                    StackEntity stack;
                    stack = item.Key;
                    stack.CobraNetInputBoxNumber1 = item.Value.InputNumber;

                    // The expression lambdas name the property whose change notification is
                    // raised. Nothing is assigned here.
                    item.Value.BeginRaisePropertyChanged(() => item.Value.IsStack1Bundled);
                    item.Value.BeginRaisePropertyChanged(() => item.Value.IsStack2Bundled);
                    item.Value.BeginRaisePropertyChanged(() => item.Value.IsStack3Bundled);
                    item.Value.BeginRaisePropertyChanged(() => item.Value.IsStack4Bundled);
                }
            }

            //編集Bundle
            HashSet<ushort> setSpkId;
            // Bundle IDs to send to. A HashSet is used because a bundle can match both checks
            // below. For example, bundle ID 3 with both its number and its output type edited is
            // added twice but sent once.
            setSpkId = new HashSet<ushort>();

            //出力側
            foreach (CobraNetBundleEntity outputBundle in _entityManager.ProjectEntityInstance.OutputBundles)
            {
                //入力番号が編集済
                if (collection[outputBundle.Index].IsNumberEdited)
                {
                    // Only a number edit raises the InputNumber notification. An output-type edit
                    // only marks the bundle for sending.
                    outputBundle.BeginRaisePropertyChanged(() => outputBundle.InputNumber);

                    //編集Bundle追加
                    setSpkId.Add(outputBundle.ID);
                }

                //出力タイプが編集済
                if (collection[outputBundle.Index].IsOutputTypeEdited)
                {
                    //編集Bundle追加
                    setSpkId.Add(outputBundle.ID);
                }
            }

            // Every input bundle refreshes its four stack-bundled flags, not only the ones touched
            // above.
            foreach (CobraNetBundleEntity inputEntity in _entityManager.ProjectEntityInstance.InputBundles)
            {
                inputEntity.BeginRaisePropertyChanged(() => inputEntity.IsStack1Bundled);
                inputEntity.BeginRaisePropertyChanged(() => inputEntity.IsStack2Bundled);
                inputEntity.BeginRaisePropertyChanged(() => inputEntity.IsStack3Bundled);
                inputEntity.BeginRaisePropertyChanged(() => inputEntity.IsStack4Bundled);
            }


            // The current time becomes the static-parameter timestamp. It goes out as ulattr with
            // each bundle-out command below and again with STORE_STATIC when BeginCloseConnection
            // stores.
            projectParameter.StaticParameterManager._timeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);

            //保存要求
            IsNeedStaticStore = true;

            //オフライン時
            if (!GetIsOnline())
            {
                // While offline the edits stay local. IsNeedStaticStore stays set, so a later
                // store can pick them up.
                return true;
            }


            //編集Transaction開始
            bool lockTaken = false;
            // The transaction lock is held while the transaction is built and every bundle command
            // is queued, so all request IDs belong to this one transaction before it starts.
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                TransactionInformation transInfo;
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // The transaction type is cast to ushort here, where the other methods cast to
                // Int32.
                transInfo.TransactionType = (ushort)TransactionTypeENUM.RealTimeCommunicating;

                #region 編集Bundleへ送信
                //編集Bundle
                foreach (ushort actSpkId in setSpkId)
                {
                    //Request ID生成
                    UInt32 requestId;
                    // Each edited bundle gets its own request ID in the shared transaction, and
                    // that ID travels with its command.
                    requestId = _transactionManager.GetRequestId();

                    //Request IDを引き抜きプロパティ格納
                    transInfo.AddRequestId(requestId);

                    //スピーカ設定項目
                    StackInformation stackInfo;
                    // The bundle ID is used as the key into the stack manager. The stack's
                    // _masterSpeaker then selects the speaker, and the command goes to that
                    // speaker's linked _spkID.
                    stackInfo = projectParameter.StackManager.ListFind(actSpkId);

                    //スピーカ情報
                    SpkInformation spkInfo;
                    spkInfo = projectParameter.SpkManager.ListFind(stackInfo._masterSpeaker);

                    //パラメータTAG設定
                    RoutingStaticConfigure routingStatic;
                    routingStatic = stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure;
                    ControlSpeakerParamTAG paramTag;
                    paramTag = new ControlSpeakerParamTAG();

                    // Only ulattr is filled in the tag, and it carries the timestamp set above.
                    paramTag.ulattr = projectParameter.StaticParameterManager._timeStamp;

                    //Bundle Out 設定送信開始
                    this.ControlSpeakerHandler.BeginInvoke(requestId, spkInfo.LinkSpkInformation._spkID, ControlId.CONTROL_STATIC_COBRANET_OUTPUT, paramTag, null, null);
                }
                #endregion

                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
                // TransactionStart runs after IsPrepareComplete is set and every request ID is
                // added. If no bundle was edited, a transaction with no request IDs is still
                // started.
                this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }

            // Every path that gets past the isOk check also returns true, online or offline.
            return true;
        }


        /// <summary>
        /// (通信中)IP設定モードへ移行する
        /// </summary>
        /// <returns>
        ///   IP設定モードへ移行できるかどうか
        /// </returns>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design_V1.6.docx
        /// Methodology：CobraNET2.0_Methodology_20150524.docx
        /// 3.4.1 IP設定から送信
        /// 3.4.2 ユニットの作成完了
        /// 3.4.3 IP変更要求 シーケンス図
        /// 3.4.4 IP変更要求トランザクション中の自動リセット
        /// 3.4.5 シーケンス図（各トランザクション詳細）
        /// </remarks>
        public void StartIpSetting()
        {
            // Entering IP-setting mode only refreshes the local IP held in the network environment
            // parameters.
            MainControlProcessor.GetInstance().EnvParameterInterface.NetworkEnvParameter.UpdateLocalIP();
        }


        /// <summary>
        /// IP設定モード終了
        /// </summary>
        public void EndIpSetting()
        {
            // Leaving IP-setting mode clears those same network environment parameters.
            MainControlProcessor.GetInstance().EnvParameterInterface.NetworkEnvParameter.Clear();
        }


        /// <summary>
        /// Udp検索開始
        /// </summary>
        /// <param name="pcIp">自端末のIPアドレス</param>
        /// <returns>
        ///   true   : トランザクション正常開始
        ///   false  : トランザクション開始失敗
        /// </returns>
        public bool BeginGettingUnitIPList(IPAddress pcIp)
        {
            //オンライン判定
            if (GetIsOnline())
            {
                // Scanning is allowed only while offline. When online it returns false and nothing
                // changes.
                return false;
            }

            //スピーカユニット検索直接処理 ---
            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                // The list holds every known unit, not only online ones. The filter below keeps
                // those whose status is neither Udp_Detect nor Tcp_Detect.
                IEnumerable<SpeakerUnitInformation> onlineUnits;
                onlineUnits = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetAllSpeakerUnitList();

                //オフラインのものをピックアップ
                var offlineEnum = onlineUnits.Where(unit => unit.DeviceStatus != (Int32)SpeakerStatusConstant.SpeakerUnitStatusENUM.Udp_Detect && unit.DeviceStatus != (Int32)SpeakerStatusConstant.SpeakerUnitStatusENUM.Tcp_Detect);

                // Each unit no longer detected has its TCP session closed first and is then
                // removed from the unit list, so no session is left for a deleted device.
                foreach (SpeakerUnitInformation delUnitInfo in offlineEnum)
                {
                    //tcpソケットを閉じる
                    MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ClearTcpSession(delUnitInfo.SpeakerDeviceId);

                    //スピーカー一覧からオフラインのものを削除
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteDevice(delUnitInfo.SpeakerDeviceId);
                }


                // After the deletions the good and bad IP lists on the project entity are rebuilt.
                // The PC address is kept as LocalIpAddress, which SendIpSetting later passes to
                // ChangeIP.
                ProjectEntity projectEntity;
                projectEntity = _entityManager.ProjectEntityInstance;

                //IPアドレス一覧作成
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitIpList(projectEntity._goodIps, projectEntity._badIps);
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.LocalIpAddress = pcIp;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }
            //--- スピーカユニット検索直接処理

            //編集Transaction開始
            TransactionInformation transInfo;
            // The speaker-unit lock has been released. The transaction is built under the
            // transaction lock alone, with a single request ID for the whole scan.
            UInt32 requestId;
            lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                transInfo.TransactionType = (Int32)TransactionTypeENUM.UdpNetworkScanning;

                //Request ID生成
                requestId = _transactionManager.GetRequestId();

                //Request IDを引き抜きプロパティ格納
                transInfo.AddRequestId(requestId);


                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }
            // Here TransactionStart is called after the transaction lock is released and before
            // the scan is queued.
            this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);


            //通信処理
            Func<UInt32, IPAddress, Int32> method;
            // SearchUnitUdp runs asynchronously with the scan's request ID and the PC address. The
            // method returns true without waiting for results.
            method = MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SearchUnitUdp;
            method.BeginInvoke(requestId, pcIp, null, null);

            return true;
        }


        /// <summary>
        /// Udp検索中断
        /// </summary>
        public void TerminateGettingUnitIPList()
        {
            // Stops a running UDP search. It does not check online state.
            MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.TerminateSearchUnitUdp();
        }


        /// <summary>
        /// Udp LED点灯・消灯
        /// </summary>
        /// <param name="pcIp">自端末のIPアドレス</param>
        /// <param name="macAddress">MACアドレス</param>
        /// <returns>
        ///   true   : トランザクション正常開始
        ///   false  : スピーカ未検出もしくはトランザクション開始失敗
        /// </returns>
        public bool BeginUdpBlinkLed(IPAddress pcIp, UInt64 macAddress, UdpControlId ctrl = UdpControlId.LedOn)
        {
            // deviceId is always set before use, because a failed MAC lookup returns while still
            // under the lock.
            UInt16 deviceId;

            //スピーカユニット検索直接処理 ---
            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                SpeakerUnitInformation unitInfo;
                // The unit is found by MAC address. An unknown MAC returns false and creates no
                // transaction.
                unitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindMacDevice(macAddress);
                if (unitInfo == null)
                {
                    return false;
                }
                deviceId = unitInfo.SpeakerDeviceId;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }
            //--- スピーカユニット検索直接処理

            //編集Transaction開始
            TransactionInformation transInfo;
            UInt32 requestId;
            lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // A ControlLed transaction with one request ID covers this single command.
                transInfo.TransactionType = (Int32)TransactionTypeENUM.ControlLed;

                //Request ID生成
                requestId = _transactionManager.GetRequestId();

                //Request IDを引き抜きプロパティ格納
                transInfo.AddRequestId(requestId);


                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
                // TransactionStart runs inside the transaction lock here, before the command is
                // queued.
                this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);

                //通信処理
                Func<UInt32, IPAddress, UInt16, UdpControlId, Int32> method;
                method = MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.UdpControlCommand;
                // UdpControlCommand gets the request ID, PC address, device ID and control code.
                // The LED state is recorded right after queuing, without waiting for the unit's
                // reply.
                method.BeginInvoke(requestId, pcIp, deviceId, ctrl, null, null);

                //LEDステータスの保存
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitLedStatus(deviceId, ctrl);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }
            // True means a unit was found and the command was queued.
            return true;
        }


        /// <summary>
        /// IP設定要求
        /// </summary>
        /// <returns></returns>
        public bool SendIpSetting()
        {
            //オンライン判定
            if (GetIsOnline())
            {
                // IP changes are sent only while offline. When online it returns false.
                return false;
            }

            // Entries from any earlier IP change are cleared before the new set is built from the
            // unit records.
            _ipTransactionManager.Clear();

            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);
                // The speaker unit processor fills _ipTransactionManager with the pending IP
                // changes while the unit list is locked.
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeIpChangingTransactions(_ipTransactionManager);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }

            // With nothing to change it returns false, and no status or transaction is created.
            if (_ipTransactionManager.IsEmpty)
            {
                return false;
            }

            // The manager's status is set to IPChanging before the transaction is built.
            _ipTransactionManager.TransactionStatus = (ushort)IpChangingTransactionManager.TransactionStatusENUM.IPChanging;

            //編集Transaction開始
            TransactionInformation transInfo;
            lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                transInfo.TransactionType = (Int32)TransactionTypeENUM.IPChanging;

                //IP設定
                for (Int32 index = 0; index < this._ipTransactionManager.TransactionCount; index++)
                {
                    // Entries are read by index. A null entry is skipped, so it gets no request ID
                    // and no status change.
                    IpChangingTransactionInformation ipTransInfo;
                    ipTransInfo = _ipTransactionManager.GetTransaction(index);

                    if (ipTransInfo != null)
                    {
                        // Each unit being changed is marked Changing_IP. Its request ID is stored
                        // on the entry so the ChangeIP call can reuse it, and it is also added to
                        // the shared transaction.
                        MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.UpdateDeviceStatus(ipTransInfo.DeviceId, SpeakerStatusConstant.SpeakerUnitStatusENUM.Changing_IP);

                        //Request ID生成
                        ipTransInfo.RequestId = _transactionManager.GetRequestId();

                        //Request IDを引き抜きプロパティ格納
                        transInfo.AddRequestId(ipTransInfo.RequestId);
                    }
                }

                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }
            // The transaction starts after the lock is released and after every entry has its
            // request ID.
            this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);


            //通信処理
            IpChangingTransactionInformation changingTransactionInformation = _ipTransactionManager.PopTransaction();
            // Only one ChangeIP call starts here, for the entry returned by PopTransaction. It
            // uses that entry's stored request ID and device ID and the LocalIpAddress that
            // BeginGettingUnitIPList assigns.
            Func<UInt32, IPAddress, UInt16, Int32> method;
            method = MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ChangeIP;
            method.BeginInvoke(changingTransactionInformation.RequestId, MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.LocalIpAddress, changingTransactionInformation.DeviceId, null, null);

            // True means the transaction started and the first change was queued.
            return true;
        }


        /// <summary>
        /// スピーカユニット情報削除
        /// </summary>
        /// <param name="deviceId">スピーカユニットデバイスID</param>
        public void DeleteUnit(UInt16 deviceId)
        {
            // Deletion is ignored while online.
            if (GetIsOnline())
            {
                return;
            }

            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                // The TCP session is closed before the device is removed. Then the IP, firmware
                // and unit-ID good/bad lists on the project entity are rebuilt, so they no longer
                // count the deleted unit.
                MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ClearTcpSession(deviceId);
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteDevice(deviceId);
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitIpList(_entityManager.ProjectEntityInstance._goodIps, _entityManager.ProjectEntityInstance._badIps);
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitFirmwareList(_entityManager.ProjectEntityInstance._goodFirmwares, _entityManager.ProjectEntityInstance._badFirmwares);
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitIdList(_entityManager.ProjectEntityInstance._goodUnitIds, _entityManager.ProjectEntityInstance._badUnitIds);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }
        }


        /// <summary>
        /// IP設定変更
        /// </summary>
        /// <param name="macAddress">MACアドレス</param>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="subnetMask">サブネットマスク</param>
        /// <param name="gateway">ゲートウェイアドレス</param>
        public void ModifyIpSetting(UInt64 macAddress, IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway)
        {
            // IP edits are ignored while online.
            if (GetIsOnline())
            {
                return;
            }

            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);


                SpeakerUnitInformation unitInfo;
                // The unit is found by MAC address. An unknown MAC returns with no change.
                unitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindMacDevice(macAddress);
                if (unitInfo == null)
                {
                    return;
                }

                // The three addresses are stored as UInt32 values in UpdateLanInfo and flagged
                // with IsEdit. Nothing is sent here; the pending values are what SendIpSetting
                // works from.
                unitInfo.UpdateLanInfo.IpAddress = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(ipAddress);
                unitInfo.UpdateLanInfo.SubnetMask = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(subnetMask);
                unitInfo.UpdateLanInfo.Gateway = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(gateway);
                unitInfo.UpdateLanInfo.IsEdit = true;

                // The three good/bad lists are rebuilt because the edited IP can change which
                // units count as good or bad.
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitIpList(_entityManager.ProjectEntityInstance._goodIps, _entityManager.ProjectEntityInstance._badIps);
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitFirmwareList(_entityManager.ProjectEntityInstance._goodFirmwares, _entityManager.ProjectEntityInstance._badFirmwares);
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitIdList(_entityManager.ProjectEntityInstance._goodUnitIds, _entityManager.ProjectEntityInstance._badUnitIds);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }
        }


        /// <summary>
        /// スピーカユニット追加開始
        /// </summary>
        /// <param name="ipAddress">IPアドレス</param>
        /// <returns>
        ///   true   : トランザクション正常開始
        ///   false  : トランザクション開始失敗
        /// </returns>
        public Boolean BeginAddUnit(IPAddress ipAddress)
        {
            //オンライン判定
            if (GetIsOnline())
            {
                // When online it returns true and starts no TCP scan.
                return true;
            }

            //編集Transaction開始
            TransactionInformation transInfo;
            UInt32 requestId;
            bool lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // TCP scanning uses one transaction with a single request ID.
                transInfo.TransactionType = (Int32)TransactionTypeENUM.TcpNetworkScanning;

                //Request ID生成
                requestId = _transactionManager.GetRequestId();

                //Request IDを引き抜きプロパティ格納
                transInfo.AddRequestId(requestId);


                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
            }

            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }

            // TransactionStart runs after the lock is released and before the search is queued.
            this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);


            //通信処理
            Func<UInt32, IPAddress, Int32> method;
            // SearchUnitTcp is queued with the request ID and target address. The method then
            // returns false, which matches the other Begin methods that return false once a
            // transaction has started.
            method = MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.SearchUnitTcp;
            method.BeginInvoke(requestId, ipAddress, null, null);
            return false;
        }


        /// <summary>
        /// スピーカ一覧へ全スピーカ追加および、スピーカの Online 通信を開始する
        /// </summary>
        /// <returns>
        ///   true   : トランザクション正常開始
        ///   false  : トランザクション開始失敗
        /// </returns>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design.docx
        /// Methodology：CobraNET2.0_Methodology_20150619.docx
        ///
        /// 3.2.1 スピーカ Online、Offline 移行動作
        /// 【図3.2.1	スピーカ Online 要求 シーケンス図】
        /// 【表3.2.3	トランザクション詳細（スピーカ Online 開始）】
        /// </remarks>
        public bool BeginOpenConnection()
        {
            //オンライン判定
            if (GetIsOnline())
            {
                // When already online it returns true without building a transaction.
                return true;
            }

            //スピーカユニット検索直接処理 ---
            IEnumerable<SpeakerUnitInformation> unitEnumerable;
            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                // The units to bring online are read under the speaker-unit lock. Count()
                // enumerates them, and an empty result returns true with no transaction.
                unitEnumerable = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList();

                //対象なし
                if (unitEnumerable.Count() <= 0)
                {
                    return true;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }

            //編集Transaction開始
            TransactionInformation transInfo;
            lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // For an Online transaction, TransactionStart is called before any request ID is
                // added. IsPrepareComplete is set only after every unit's command is queued.
                transInfo.TransactionType = (Int32)TransactionTypeENUM.Online;



                //Transaction開始可能でCallback
                this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);

                //Request ID生成
                foreach (SpeakerUnitInformation unitInfo in unitEnumerable)
                {
                    IPAddress ipAddress;
                    // LanInfo.IpAddress is a UInt32. On a little-endian host BitConverter gives
                    // its low byte first, so the bytes are reversed into network order. For
                    // example, 0xC0A80001 gives {01,00,A8,C0}, reversed to {C0,A8,00,01}, which is
                    // 192.168.0.1.
                    ipAddress = new IPAddress(BitConverter.GetBytes(unitInfo.LanInfo.IpAddress).Reverse().ToArray());

                    //Request IDを引き抜きプロパティ格納
                    UInt32 requestId;
                    // Each unit gets its own request ID in the same Online transaction.
                    requestId = _transactionManager.GetRequestId();
                    transInfo.AddRequestId(requestId);


                    //通信処理
                    Func<UInt32, UInt16, IPAddress, Int32> method;
                    // Online is queued per unit with its device ID and address.
                    method = MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.Online;
                    method.BeginInvoke(requestId, unitInfo.SpeakerDeviceId, ipAddress, null, null);
                }

                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }

            // False means the Online transaction was started.
            return false;
        }


        /// <summary>
        /// スピーカの Offline 通信を開始する
        /// </summary>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design.docx
        /// Methodology：CobraNET2.0_Methodology_20150619.docx
        ///
        /// 3.2.1 スピーカ Online、Offline 移行動作
        /// 【図3.2.2	スピーカ Offline 要求 シーケンス図】
        /// 【表3.2.4	トランザクション詳細（スピーカ Offline 開始）】
        /// </remarks>
        public bool BeginCloseConnection()
        {
            //接続判定
            if (!GetIsConnected())
            {
                // When not connected it returns true and nothing is sent or cleared.
                return true;
            }

            //ファームウェアストア判定
            Boolean isNeedStore;
            // Whether system or static parameters still need storing decides if units get store
            // commands before going offline.
            isNeedStore = IsNeedSystemStore || IsNeedStaticStore;


            // The list stays empty unless the engine was online and a store is needed. An empty
            // list later selects the single Offline command.
            List<SpeakerUnitInformation> lstOnlineUnits;
            lstOnlineUnits = new List<SpeakerUnitInformation>();

            //オンラインステータス判定
            if (GetIsOnline())
            {
                //オフラインステータス指定
                SetIsOnline(false);

                //オンライン対象のスピーカ取得
                if (isNeedStore)
                {
                    // The online-capable units are copied to a list while the speaker-unit lock is
                    // held. The list is then used under the transaction lock.
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                        lstOnlineUnits = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList().ToList();
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit((this._lockSpeakerUnit));
                        }
                    }	
                }
            }



            //編集Transaction開始
            TransactionInformation transInfo;
            bool transactionLockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref transactionLockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // For an Offline transaction, TransactionStart is also called before request IDs
                // are added.
                transInfo.TransactionType = (Int32)TransactionTypeENUM.Offline;


                //Transaction開始可能でCallback
                this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);

                //StaticConfigure & SystemConfigureの保存が不要な場合
                if (lstOnlineUnits.Count == 0)
                {
                    //通信処理
                    UInt32 requestId = _transactionManager.GetRequestId();
                    // With no store needed, one request ID and one Offline call make up the whole
                    // transaction.
                    transInfo.AddRequestId(requestId);

                    // Offline takes only the request ID, not a device.
                    Func<uint, int> method;
                    method = MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.Offline;
                    method.BeginInvoke(requestId, null, null);
                }
                else
                {
                    //Request ID生成
                    foreach (SpeakerUnitInformation lstOnlineUnit in lstOnlineUnits)
                    {
                        // Each unit gets up to two store commands, each with its own request ID.
                        // For example, two units with both flags set give four request IDs.
                        if (IsNeedSystemStore)
                        {
                            UInt32 requestId = _transactionManager.GetRequestId();
                            transInfo.AddRequestId(requestId);

                            ControlSpeakerParamTAG paramTAG = new ControlSpeakerParamTAG();
                            // The system-parameter timestamp goes in ulattr with
                            // STORE_SYSTEM_PARAM.
                            paramTAG.ulattr = GetCurrentProjectParameter().SystemParameterManager.TimeStamp;
                            //ファームウェアストア
                            this.ControlSpeakerHandler.BeginInvoke(requestId, lstOnlineUnit.SpeakerDeviceId, ControlId.STORE_SYSTEM_PARAM, paramTAG, null, null);
                        }

                        if (IsNeedStaticStore)
                        {
                            UInt32 requestId = _transactionManager.GetRequestId();
                            transInfo.AddRequestId(requestId);

                            ControlSpeakerParamTAG paramTAG = new ControlSpeakerParamTAG();
                            // The static timestamp set by EndBundleTxEdit goes in ulattr with
                            // STORE_STATIC.
                            paramTAG.ulattr = GetCurrentProjectParameter().StaticParameterManager._timeStamp;
                            //StaticConfigureストア
                            this.ControlSpeakerHandler.BeginInvoke(requestId, lstOnlineUnit.SpeakerDeviceId, ControlId.STORE_STATIC, paramTAG, null, null);
                        }
                    }
                }

                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
            }
            finally
            {
                if (transactionLockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }

            //ファームウェアストア完了
            IsNeedSystemStore = false;
            // Both store flags are cleared as soon as the commands are queued, not when replies
            // arrive. They are also cleared when connected but not online, where no store command
            // is sent.
            IsNeedStaticStore = false;


            // False means the Offline transaction was started.
            return false;
        }


        /// <summary>
        /// ファームウェアアップデートへ移行する
        /// </summary>
        /// <param name="deviceId">スピーカユニットデバイスID</param>
        /// <returns>
        ///   移行完了できるか否か
        /// </returns>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design.docx
        /// Methodology：CobraNET2.0_Methodology_20150619.docx
        ///
        /// 3.2.8 Firmware 設定変更 通信
        /// 【図3.2.7	Firmware Update アップデート 要求 シーケンス図】
        /// 【表3.2.13	トランザクション詳細（Firmware Update アップデート 開始）】
        /// </remarks>
        public Boolean BeginUpdateFirmware(UInt16 deviceId)
        {
            //接続判定
            if (!GetIsConnected())
            {
                // When not connected it returns true and starts no upload.
                return true;
            }


            UInt16 actDeviceId;

            //スピーカユニット検索直接処理 ---
            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                SpeakerUnitInformation unitInfo;
                // The device is looked up by its ID. If it is not found, the method returns true
                // and starts no transaction.
                unitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(deviceId);
                if (unitInfo == null)
                {
                    return true;
                }
                actDeviceId = unitInfo.SpeakerDeviceId;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }
            //--- スピーカユニット検索直接処理

            //編集Transaction開始
            TransactionInformation transInfo;
            UInt32 requestId;
            lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // A firmware upload uses one FwUploading transaction with a single request ID.
                transInfo.TransactionType = (Int32)TransactionTypeENUM.FwUploading;

                //Request ID生成
                requestId = _transactionManager.GetRequestId();

                //Request IDを引き抜きプロパティ格納
                transInfo.AddRequestId(requestId);


                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
                // TransactionStart runs inside the transaction lock, before the upload is queued.
                this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);


                //通信処理
                Func<UInt32, UInt16, FtpCommConstant.TransFileTypeENUM, Int32> method;
                // UploadFW is queued for the found device with file type FwBinary.
                method = MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.UploadFW;
                method.BeginInvoke(requestId, actDeviceId, FtpCommConstant.TransFileTypeENUM.FwBinary, null, null);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }

            // False means the upload transaction was started.
            return false;
        }


        /// <summary>
        /// ユニットID設定変更開始
        /// </summary>
        /// <returns>
        ///   トランザクション開始可能
        /// </returns>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design.docx
        /// Methodology：CobraNET2.0_Methodology_20150619.docx
        ///
        /// 3.2.10  ユニットID 設定変更 通信
        /// 【図3.2.9	ユニットID 設定変更 要求 シーケンス図】
        /// 【表3.2.15	トランザクション詳細（ユニットID 設定変更開始）】
        /// </remarks>
        public Boolean BeginSendUnitIdSetting()
        {
            //接続判定
            if (!GetIsConnected())
            {
                // When not connected it returns true.
                return true;
            }

            //スピーカユニット取得
            IEnumerable<SpeakerUnitInformation> onlineUnits;
            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                // The units whose unit ID needs sending are read under the speaker-unit lock. An
                // empty list returns true with no transaction.
                onlineUnits = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetUnitIdUpdatingList();
                //対象なし
                if (onlineUnits.Count() <= 0)
                {
                    return true;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }

            //編集Transaction開始
            TransactionInformation transInfo;
            lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // All unit-ID updates share one UnitIdUpdating transaction.
                transInfo.TransactionType = (Int32)TransactionTypeENUM.UnitIdUpdating;


                //Transaction開始可能でCallback(Request IDの前に呼ぶ)
                this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);

                //Request ID生成
                foreach (SpeakerUnitInformation unitInfo in onlineUnits)
                {
                    //Request ID生成
                    UInt32 requestId;
                    // Each unit gets its own request ID.
                    requestId = _transactionManager.GetRequestId();

                    //Request IDを引き抜きプロパティ格納
                    transInfo.AddRequestId(requestId);

                    Func<UInt32, UInt16, UInt16, Int32> method;
                    // UpdataUnitID sends each unit's device ID together with UnitIdInfo.UnitId,
                    // which SetUnitId fills.
                    method = MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.UpdataUnitID;
                    method.BeginInvoke(requestId, unitInfo.SpeakerDeviceId, unitInfo.UnitIdInfo.UnitId, null, null);
                }

                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }
            // False means the unit-ID transaction was started.
            return false;
        }


        /// <summary>
        /// Udp LED点灯・消灯
        /// </summary>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="ctrl">制御対象</param>
        /// <returns>
        ///   true   : トランザクション正常開始
        ///   false  : スピーカ未検出もしくはトランザクション開始失敗
        /// </returns>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design.docx
        /// Methodology：CobraNET2.0_Methodology_20150619.docx
        ///
        /// 3.2.5 LED点灯設定変更 通信
        /// 【図3.2.15 Offline 時 LED ON/OFF 通信 要求 シーケンス図】
        /// 【表3.2.25	トランザクション詳細（Offline 時 LED ON/OFF 通信 開始）】
        /// </remarks>
        public Boolean BeginBlinkLed(IPAddress ipAddress, ControlLed ctrl = ControlLed.On)
        {
            //オフライン状態判定
            if (!GetIsConnected())
            {
                // When not connected it returns true and sends nothing.
                return true;
            }

            UInt16 deviceId;
            UInt32 requestId;

            //スピーカユニット検索直接処理 ---
            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                //IPアドレスをUInt32に変換
                UInt32 ipInteger;
                // The address is converted to UInt32 to match the stored LAN info, then used to
                // find the unit.
                ipInteger = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(ipAddress);

                //IPアドレスエキストラ
                SpeakerUnitInformation unitInfo;
                unitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindIpDevice(ipInteger);
                if (unitInfo == null)
                {
                    // An unknown address returns true with no transaction.
                    return true;
                }
                deviceId = unitInfo.SpeakerDeviceId;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }
            //--- スピーカユニット検索直接処理

            //編集Transaction開始
            TransactionInformation transInfo;
            lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // One ControlLed transaction with a single request ID.
                transInfo.TransactionType = (Int32)TransactionTypeENUM.ControlLed;

                //Request ID生成
                requestId = _transactionManager.GetRequestId();

                //Request IDを引き抜きプロパティ格納
                transInfo.AddRequestId(requestId);


                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
                // TransactionStart runs inside the lock, before the LED command is queued.
                this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);


                //パラメータTAG設定
                ControlSpeakerParamTAG paramTag;
                // The tag carries the LED control value in attr1 as a byte. Every other field is
                // zero.
                paramTag = new ControlSpeakerParamTAG();
                paramTag.attr1 = (Byte)ctrl;
                paramTag.attr2 = 0;
                paramTag.attr3 = 0;
                paramTag.iattr1 = 0;
                paramTag.iattr2 = 0;
                // After BLINK_LED is queued, the same byte is recorded as the unit's LED status
                // without waiting for a reply.
                paramTag.ulattr = 0;
                //LED制御
                ControlSpeakerHandler.BeginInvoke(requestId, deviceId, ControlId.BLINK_LED, paramTag, null, null);

                //スピーカユニット検索直接処理 ---
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitLedStatus(deviceId, paramTag.attr1);
                //--- スピーカユニット検索直接処理
            }

            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }
            // False means the LED transaction was started.
            return false;
        }


        /// <summary>
        /// Udp LED点灯・消灯
        /// </summary>
        /// <param name="speakerID">speaker ID</param>
        /// <param name="ctrl">制御対象</param>
        /// <returns>
        ///   true   : トランザクション正常開始
        ///   false  : スピーカ未検出もしくはトランザクション開始失敗
        /// </returns>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design.docx
        /// Methodology：CobraNET2.0_Methodology_20150619.docx
        ///
        /// 3.2.5 LED点灯設定変更 通信
        /// 【図3.2.15 Offline 時 LED ON/OFF 通信 要求 シーケンス図】
        /// 【表3.2.25	トランザクション詳細（Offline 時 LED ON/OFF 通信 開始）】
        /// </remarks>
        public Boolean BeginBlinkLed(UInt16 speakerID, ControlLed ctrl = ControlLed.On)
        {
            //オフライン状態判定
            if (!GetIsConnected())
            {
                // When not connected it returns true.
                return true;
            }

            UInt16 deviceId;
            UInt32 requestId;

            //スピーカユニット検索直接処理 ---
            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);


                SpeakerUnitInformation unitInfo;
                // This overload finds the unit by speaker ID, not by device ID. The command then
                // goes to the device ID of the unit found.
                unitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(speakerID);
                if (unitInfo == null)
                {
                    // An unknown speaker ID returns true with no transaction.
                    return true;
                }
                deviceId = unitInfo.SpeakerDeviceId;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }
            //--- スピーカユニット検索直接処理

            //編集Transaction開始
            TransactionInformation transInfo;
            lockTaken = false;
            try
            {
                Monitor.Enter((_lockTransaction), ref lockTaken);

                //Transaction Object作成
                transInfo = _transactionManager.CreateNewTransactionInformation();
                // The transaction is the same as in the IP overload, with one ControlLed request
                // ID.
                transInfo.TransactionType = (Int32)TransactionTypeENUM.ControlLed;

                //Request ID生成
                requestId = _transactionManager.GetRequestId();

                //Request IDを引き抜きプロパティ格納
                transInfo.AddRequestId(requestId);


                //Transaction開始可能でCallback
                transInfo.IsPrepareComplete = true;
                this.TransactionStart(transInfo.TransactionID, transInfo.TransactionType);


                //パラメータTAG設定
                ControlSpeakerParamTAG paramTag;
                // The tag is built as in the IP overload: attr1 holds the LED control value and
                // every other field is zero.
                paramTag = new ControlSpeakerParamTAG();
                paramTag.attr1 = (Byte)ctrl;
                paramTag.attr2 = 0;
                paramTag.attr3 = 0;
                paramTag.iattr1 = 0;
                paramTag.iattr2 = 0;
                paramTag.ulattr = 0;
                //LED制御
                ControlSpeakerHandler.BeginInvoke(requestId, deviceId, ControlId.BLINK_LED, paramTag, null, null);

                //スピーカユニット検索直接処理 ---
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyUnitLedStatus(deviceId, paramTag.attr1);
                //--- スピーカユニット検索直接処理
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((_lockTransaction));
                }
            }
            // False means the LED transaction was started.
            return false;
        }


        /// <summary>
        /// スピーカUnitIDを設定
        /// </summary>
        /// <param name="deviceID">DeviceID</param>
        /// <param name="unitIdEntity">Unit ID</param>
        /// <returns>
        /// なし
        /// </returns>
        /// <remarks>
        /// Design Document: CobraNET_2.0_GUI_detail_design.docx
        /// Methodology：CobraNET2.0_Methodology_20150619.docx
        /// 3.2.9 ユニットID 設定変更
        /// </remarks>
        public void SetUnitId(UInt16 deviceID, UnitNameEntity unitIdEntity)
        {
            // A null entity is ignored.
            if (unitIdEntity == null)
            {
                return;
            }

            bool lockTaken = false;
            try
            {
                Monitor.Enter((this._lockSpeakerUnit), ref lockTaken);

                SpeakerUnitInformation unitInfo;
                // The device is looked up by its ID. An unknown ID returns with no change.
                unitInfo = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(deviceID);
                if (unitInfo == null)
                {
                    return;
                }

                // The new unit ID is stored on the unit and flagged with IsEdit. Nothing is sent
                // here; BeginSendUnitIdSetting sends the value later.
                unitInfo.UnitIdInfo.UnitId = unitIdEntity.ID;
                unitInfo.UnitIdInfo.IsEdit = true;

                // LinkSpeaker runs for the device while the speaker-unit lock is still held.
                LinkSpeaker(unitInfo.SpeakerDeviceId);


                // The good and bad unit-ID lists are rebuilt so they reflect the new ID.
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitIdList(_entityManager.ProjectEntityInstance._goodUnitIds, _entityManager.ProjectEntityInstance._badUnitIds);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit((this._lockSpeakerUnit));
                }
            }
        }
        #endregion
    }
}
