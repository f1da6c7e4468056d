/*
 * Turns user actions on stacks and speakers into control requests for speaker units, and holds the
 * online flag that decides whether those requests are sent at all. Most request methods follow one
 * path: check the inputs, sometimes refresh a parameter timestamp and set a store flag, return
 * true early when offline, then under _lockTransaction create a real-time transaction, take a
 * request id, fill a ControlSpeakerParamTAG and pass it to ControlSpeakerHandler with BeginInvoke.
 * FindSpeaker lookups and the online flag are read under _lockSpeakerUnit, which the mute and
 * selector methods take inside _lockTransaction. Switching to online sends a setup request to the
 * speakers and then replays mute and LED state through the same request methods, while
 * RaiseStatusChanged only re-raises property notifications on every stack and speaker.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using MELDARIA.ALControlLib.Common;
using FilterType = MELDARIA.ALControlLib.Common.ControlParameterFormatProcessor.ControlFilterTypeConstant;
using static MELDARIA.ALControlLib.Common.Enums;
using MELDARIA.ALControlLib.Entities;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessorEngine : IMainControlProcessor
    {
        #region -- Request methods --

        /// <summary>
        ///     指定されたスタック情報要求します。
        /// </summary>
        /// <param name="stack">スタック情報</param>
        /// <returns>要求処理結果</returns>
        /// <remarks>
        ///     Tailモードの場合引数に指定されたスタックの経路設定を更新し、その全スタックに通達する。
        ///     Bundleモードの場合は、引数に指定された経路設定を全スタックに通達する。
        /// </remarks>
        public bool RequestByBundleTx(StackEntity stack)
        {
            // Tail mode refreshes the static-parameter timestamp and flags a static store, then
            // sends one request to the linked speaker of the main speaker. Preset mode sends a
            // CONTROL_STATIC command with a preset action and does not touch the timestamp. Null stack
            // or null main speaker returns false before anything is marked for saving.
            if (stack == null)
                return false;

            if (stack.MainSpeaker == null)
                return false;

            // In preset mode the static timestamp is left as it is, so the ulattr sent below
            // carries the last stored timestamp instead of a fresh one.
            if (!stack.IsPresetMode)
            {
                // The timestamp comes from DateTime.Now, so it is local time converted to ulong,
                // and the same field is read back into ulattr below so the unit receives exactly
                // the value that gets stored.
                GetCurrentProjectParameter().StaticParameterManager._timeStamp =
                    UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
                // The store flag is set before the online check, so a change made while offline is
                // still marked for storing.
                IsNeedStaticStore = true;
            }
            // オフラインの場合、DB保存を行わない
            if (GetIsOnline() == false)
            {
                // Offline counts as success: true is returned although nothing is sent to any
                // unit.
                return true;
            }
            // The project speaker record is needed because the request goes to its
            // LinkSpkInformation._spkID, not to the main speaker's own ID.
            var spk = GetSpkInformation(stack.MainSpeaker.ID);
            // A missing record returns false, but in tail mode the timestamp and store flag above
            // have already been changed.
            if (spk == null)
                return false;

            // Both modes send CONTROL_STATIC (0x31). The action
            // code tells the unit which bundle-transmit variant is meant. The same pairing appears
            // in the input and output selector methods below.
            var command = stack.IsPresetMode ? ControlId.CONTROL_STATIC : ControlId.CONTROL_STATIC;
            // Besides the timestamp, this action code is the only value that differs between
            // preset and tail mode in the request.
            var action = stack.IsPresetMode ? FilterType.COBRA_BUNDLE : FilterType.STATIC_COBRA_BUNDLE;

            // _lockTransaction keeps transaction creation and request-id allocation from
            // interleaving with the other request methods and SetIsOnline.
            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                // Every transaction created in this file is typed RealTimeCommunicating.
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                // Here TransactionStart is called before the request id is added and before IsPrepareComplete is
                // set. In the mute methods it is called only after both. Keep this order unless
                // the transaction handling is checked for both sequences.
                TransactionStart(tran.TransactionID,tran.TransactionType);

                // The same reqId goes into the transaction and into the BeginInvoke call below,
                // which is what links the request to this transaction.
                var reqId = _transactionManager.GetRequestId();
                tran.AddRequestId(reqId);
                tran.IsPrepareComplete = true;

                // All fields of the tag are set explicitly; those this request does not use are
                // written as 0.
                var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                structControlSpeakerParamTag.attr1 = action;
                // attr2 is fixed at the Tx port for the bundle-transmit request.
                structControlSpeakerParamTag.attr2 = (ushort)CobraPhysicalENUM.Tx;
                structControlSpeakerParamTag.attr3 = 0;
                structControlSpeakerParamTag.iattr1 = 0;
                structControlSpeakerParamTag.iattr2 = 0;
                // ulattr carries the static timestamp: the one refreshed above in tail mode, the
                // previous one in preset mode.
                structControlSpeakerParamTag.ulattr = GetCurrentProjectParameter().StaticParameterManager._timeStamp;
                // BeginInvoke runs the handler asynchronously with no callback or state, so the
                // method returns true without waiting, and the outcome of the send does not affect
                // the return value.
                this.ControlSpeakerHandler.BeginInvoke(reqId, spk.LinkSpkInformation._spkID, command, structControlSpeakerParamTag, null, null);
            }
            return true;
        }

        /// <summary>
        ///     指定されたバンドル番号を要求します。
        /// </summary>
        /// <param name="inputNumber">バンドル番号</param>
        /// <returns>要求処理結果</returns>
        public bool RequestByInputBundleNumber(int index, int inputNumber)
        {
            // This method stamps the system parameters and IsNeedSystemStore, not the static ones,
            // and does so before any check, so it also runs while offline.
            var param = GetCurrentProjectParameter();
            param.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
            IsNeedSystemStore = true;

            // オフラインの場合、DB保存だけ行う
            if (GetIsOnline() == false)
            {
                return true;
            }

            // Only index is sent, as a one-byte array together with the system timestamp set
            // above; in the default unchecked context the (byte) cast keeps the low 8 bits, so 3
            // is sent as 3 and 260 as 4.
            TransactionBundle(new[] { (byte)index }, param.SystemParameterManager.TimeStamp);

            // The return value does not depend on anything TransactionBundle does.
            return true;
        }

        /// <summary>
        ///     指定された Cobra Net 入力チャンネルを要求します。
        /// </summary>
        /// <param name="inputChannel">Cobra Net 入力チャンネル</param>
        /// <returns>要求処理結果</returns>
        /// <remarks>StackEntityで入力できる割り込みも含めて設定します。</remarks>
        public bool RequestByCobraNetInput(int inputChannel)
        {
            return false;
        }

        /// <summary>
        ///     指定されたスタック情報要求します。
        /// </summary>
        /// <param name="stack">スタック情報</param>
        /// <param name="ch">ch</param>
        /// <returns>要求処理結果</returns>
        /// <remarks>
        ///     Tailモードの場合引数に指定されたスタックの割り込み設定を更新し、その全スタックに通達する。
        ///     Bundleモードの場合は、引数に指定された割り込み設定を全スタックに通達する。
        ///     今は使っていないが引数情報は残しておく。
        /// </remarks>
        public bool RequestByProject(StackEntity stack, int ch)
        {
            return false;
        }

        /// <summary>
        ///     相手に指定された情報を要求します(TCP)
        /// </summary>
        /// <param name="type">コントロールタイプ</param>
        /// <param name="attribute1">アトリビュート1</param>
        /// <param name="attribute2">アトリビュート2</param>
        /// <returns>要求処理結果</returns>
        public bool RequestByApplication(ApplicationEntityMemberType type, int attribute1, int attribute2)
        {
            return false;
        }

        /// <summary>
        /// 全体をMUTEする
        /// </summary>
        /// <returns></returns>
        public bool RequestByMuteAll()
        {
            // オフラインの場合、DB保存を行わない
            if (GetIsOnline() == false)
            {
                return true;
            }

            var currentProject = GetCurrentProjectParameter();
            // An empty speaker list returns false, but a list whose speakers are all null or
            // unreachable still returns true with a started transaction that holds no request id.
            if (currentProject.SpkManager.ListSpkInformation.Count <= 0)
                return false;

            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                // The loop walks the project's speaker list, not the stacks, so every registered
                // speaker with a connected unit receives the request.
                for (int i = 0; i < currentProject.SpkManager.ListSpkInformation.Count; i++)
                {
                    var spk = currentProject.SpkManager.ListSpkInformation[i];
                    if (spk == null)
                        continue;

                    // _lockSpeakerUnit is always taken inside _lockTransaction in these methods;
                    // keep that nesting order wherever both are held.
                    lock (_lockSpeakerUnit)
                    {
                        var spkUnit =
                            MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(spk._idx);
                        if (spkUnit == null)
                            continue;
                        // Only TcpConnectionStatus 1 counts as connected; any other value skips
                        // that unit without failing the whole request.
                        if (spkUnit.TcpConnectionStatus != 1)
                            continue;
                        var reqId = _transactionManager.GetRequestId();
                        tran.AddRequestId(reqId);

                        var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                        // attr1 carries the MuteAllStatus the unit already holds, so the request
                        // re-sends stored state rather than a value passed in by the caller.
                        structControlSpeakerParamTag.attr1 = spkUnit.MuteStatus.MuteAllStatus;
                        structControlSpeakerParamTag.attr2 = 0;
                        structControlSpeakerParamTag.attr3 = 0;
                        structControlSpeakerParamTag.iattr1 = 0;
                        structControlSpeakerParamTag.iattr2 = 0;
                        structControlSpeakerParamTag.ulattr = 0;
                    
                        // Each unit is addressed by its own SpeakerDeviceId, unlike the Cobra
                        // static requests, which go to the linked speaker's _spkID.
                        this.ControlSpeakerHandler.BeginInvoke(reqId, spkUnit.SpeakerDeviceId, ControlId.CONTROL_MUTE_ALL,
                            structControlSpeakerParamTag, null, null);
                    }
                }
                // The transaction is marked prepared only after every request id has been added,
                // and TransactionStart follows. The loop's requests are already in flight at this point.
                tran.IsPrepareComplete = true;

                TransactionStart(tran.TransactionID, tran.TransactionType);
            }
            return true;
        }

        public bool RequestByMuteStack(StackEntity entity)
        {
            // Offline is checked before the null check, so a null entity returns true while
            // offline and false only when online.
            if (GetIsOnline() == false)
            {
                return true;
            }

            if (entity == null)
                return false;

            var projectPrm = GetCurrentProjectParameter();

            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                // Only the stack's own speakers are visited; each is matched to the current
                // project by ID and then to its unit by _idx, and any miss or unconnected unit
                // just skips that speaker.
                for (int i = 0; i < entity.SpeakerEntities.Count; i++)
                {
                    var spk = entity.SpeakerEntities[i];
                    if (spk == null)
                        continue;

                    var spkOnCurrentPrm = projectPrm.SpkManager.ListFind(spk.ID);
                    if (spkOnCurrentPrm == null)
                        continue;

                    lock (_lockSpeakerUnit)
                    {
                        var spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(
                            spkOnCurrentPrm._idx);
                        if (spkUnit == null)
                            continue;
                        if (spkUnit.TcpConnectionStatus != 1)
                            continue;
                    
                        var reqId = _transactionManager.GetRequestId();
                        tran.AddRequestId(reqId);

                        var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                        // The unit's MuteStackStatus is sent, in the same way RequestByMuteAll
                        // sends MuteAllStatus.
                        structControlSpeakerParamTag.attr1 = spkUnit.MuteStatus.MuteStackStatus;
                        structControlSpeakerParamTag.attr2 = 0;
                        structControlSpeakerParamTag.attr3 = 0;
                        structControlSpeakerParamTag.iattr1 = 0;
                        structControlSpeakerParamTag.iattr2 = 0;
                        structControlSpeakerParamTag.ulattr = 0;

                        this.ControlSpeakerHandler.BeginInvoke(reqId, spkUnit.SpeakerDeviceId, ControlId.CONTROL_MUTE_STACK,
                            structControlSpeakerParamTag, null, null);
                    }
                }
                // As in RequestByMuteAll, a stack whose speakers are all skipped still yields a
                // prepared and started transaction with no request id.
                tran.IsPrepareComplete = true;

                TransactionStart(tran.TransactionID, tran.TransactionType);
            }
            return true;
        }

        public bool RequestByMuteSpeaker(SpeakerEntity entity)
        {
            // As in the stack version, a null entity returns true while offline.
            if (GetIsOnline() == false)
            {
                return true;
            }

            if (entity == null)
                return false;

            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                lock (_lockSpeakerUnit)
                {
                    // Unlike the stack loop, this looks the unit up directly by entity.ID.
                    // Returning false inside the locks leaves the new transaction behind with no
                    // request id and without raising TransactionStart.
                    var spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(entity.ID);
                    if (spkUnit == null)
                        return false;
                    // A unit that exists but is not connected (status other than 1) fails the
                    // whole call, whereas the loop methods only skip it.
                    if (spkUnit.TcpConnectionStatus != 1)
                        return false;
                    var reqId = _transactionManager.GetRequestId();
                    tran.AddRequestId(reqId);
                    // The transaction is marked prepared inside the speaker lock, before
                    // BeginInvoke, and started only after that lock is released.
                    tran.IsPrepareComplete = true;

                    var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                    // attr1 is the unit's MuteSpeakerStatus, whereas RequestByMuteUnit sends attr1
                    // as 0.
                    structControlSpeakerParamTag.attr1 = spkUnit.MuteStatus.MuteSpeakerStatus;
                    structControlSpeakerParamTag.attr2 = 0;
                    structControlSpeakerParamTag.attr3 = 0;
                    structControlSpeakerParamTag.iattr1 = 0;
                    structControlSpeakerParamTag.iattr2 = 0;
                    structControlSpeakerParamTag.ulattr = 0;
                    this.ControlSpeakerHandler.BeginInvoke(reqId, spkUnit.SpeakerDeviceId, ControlId.CONTROL_MUTE_SPEAKER,
                        structControlSpeakerParamTag, null, null);
                }

                TransactionStart(tran.TransactionID, tran.TransactionType);
            }
            return true;
        }

        /// <summary>
        /// Same steps and early returns as RequestByMuteSpeaker, but with CONTROL_MUTE_UNIT and no
        /// state value: every attribute is 0.
        /// </summary>
        public bool RequestByMuteUnit(SpeakerEntity entity)
        {
            if (GetIsOnline() == false)
            {
                return true;
            }

            if (entity == null)
                return false;

            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                lock (_lockSpeakerUnit)
                {
                    var spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(entity.ID);
                    if (spkUnit == null)
                        return false;
                    if (spkUnit.TcpConnectionStatus != 1)
                        return false;
                    var reqId = _transactionManager.GetRequestId();
                    tran.AddRequestId(reqId);
                    tran.IsPrepareComplete = true;

                    var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                    structControlSpeakerParamTag.attr1 = 0;
                    structControlSpeakerParamTag.attr2 = 0;
                    structControlSpeakerParamTag.attr3 = 0;
                    structControlSpeakerParamTag.iattr1 = 0;
                    structControlSpeakerParamTag.iattr2 = 0;
                    structControlSpeakerParamTag.ulattr = 0;
                    this.ControlSpeakerHandler.BeginInvoke(reqId, spkUnit.SpeakerDeviceId, ControlId.CONTROL_MUTE_UNIT,
                        structControlSpeakerParamTag, null, null);
                }

                TransactionStart(tran.TransactionID, tran.TransactionType);
            }
            return true;
        }

        /// <summary>
        /// Unlike the Cobra selector methods, this neither stamps a timestamp nor checks
        /// TcpConnectionStatus, and it sends to the main speaker's own unit rather than to the
        /// linked speaker.
        /// </summary>
        public bool RequestByInputSelectorChannel(StackEntity entity)
        {
            if (GetIsOnline() == false)
            {
                return true;
            }

            if (entity == null)
                return false;

            // The main speaker's ID is the FindSpeaker key below, so a stack without one cannot be
            // addressed.
            if (entity.MainSpeaker == null)
                return false;

            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                lock (_lockSpeakerUnit)
                {
                    var spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(entity.MainSpeaker.ID);
                    if (spkUnit == null)
                        return false;
                    var reqId = _transactionManager.GetRequestId();
                    tran.AddRequestId(reqId);
                    tran.IsPrepareComplete = true;

                    var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                    // The processor input selector block is sent with CONTROL_STATIC and no channel. Which
                    // input is meant must come from state already held for the unit.
                    structControlSpeakerParamTag.attr1 = FilterType.PROCESSOR_INPUT_SELECTOR;
                    structControlSpeakerParamTag.attr2 = 0;
                    structControlSpeakerParamTag.attr3 = 0;
                    structControlSpeakerParamTag.iattr1 = 0;
                    structControlSpeakerParamTag.iattr2 = 0;
                    structControlSpeakerParamTag.ulattr = 0;
                    this.ControlSpeakerHandler.BeginInvoke(reqId, spkUnit.SpeakerDeviceId,ControlId.CONTROL_STATIC,
                        structControlSpeakerParamTag, null, null);
                }

                TransactionStart(tran.TransactionID, tran.TransactionType);
            }
            return true;
        }
        /// <summary>
        ///     アドバンスモードを要求します。
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="is_advanced"></param>
        /// <returns></returns>
        public bool RequestByAdvancedMode(StackEntity entity, bool is_advanced)
        {
            // Here the null checks come before the online check, so a null entity returns false
            // even while offline.
            if (entity == null)
                return false;

            // 経路構成の形式を取得
            var stackInfo = entity.GetStackInformation();
            // Without the stack information there is no routing manager to update, so the call
            // fails before any timestamp is stamped.
            if (stackInfo == null)
                return false;

            // ブロック構成情報を更新 
            stackInfo.RoutingManager.RoutingConfigure.SetAdvancedParameters(
                is_advanced, stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure);

            // timstampを更新
            GetCurrentProjectParameter().StaticParameterManager._timeStamp =
               UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
            // The routing change and store flag are applied before the online check, so an offline
            // call still updates and marks the configuration for storing.
            IsNeedStaticStore = true;

            // オフラインの場合、DB保存のみを行う
            if (GetIsOnline() == false)
            {
                return true;
            }

            // The main speaker is checked only after the local update, so a stack without one
            // still gets its routing changed and marked for storing, yet the call returns false
            // when online.
            if (entity.MainSpeaker == null)
                return false;

            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                lock (_lockSpeakerUnit)
                {
                    var spkUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(entity.MainSpeaker.ID);
                    if (spkUnit == null)
                        return false;
                    
                    var reqId = _transactionManager.GetRequestId();
                    tran.AddRequestId(reqId);
                    tran.IsPrepareComplete = true;

                    var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                    // Only attr1 is set; unlike the Cobra selector methods, the timestamp
                    // refreshed above is not placed in ulattr.
                    structControlSpeakerParamTag.attr1 = FilterType.ROUTING_ALL;
                    structControlSpeakerParamTag.attr2 = 0;
                    structControlSpeakerParamTag.attr3 = 0;
                    structControlSpeakerParamTag.iattr1 = 0;
                    structControlSpeakerParamTag.iattr2 = 0;
                    structControlSpeakerParamTag.ulattr = 0;

                    this.ControlSpeakerHandler.BeginInvoke(reqId, spkUnit.SpeakerDeviceId, ControlId.CONTROL_STATIC, structControlSpeakerParamTag, null, null);
                }

                TransactionStart(tran.TransactionID, tran.TransactionType);
            }
            return true;
        }

        /// <summary>
        /// Follows RequestByBundleTx step for step; only the selector action codes differ, and
        /// attr2 carries ch.
        /// </summary>
        public bool RequestByCobraInputSelector(StackEntity stack, int ch)
        {
            if (stack == null)
                return false;

            if (stack.MainSpeaker == null)
                return false;

            if (!stack.IsPresetMode)
            {
                GetCurrentProjectParameter().StaticParameterManager._timeStamp =
                    UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
                IsNeedStaticStore = true;
            }
            // オフラインの場合、DB保存を行わない
            if (GetIsOnline() == false)
            {
                return true;
            }

            var spk = GetSpkInformation(stack.MainSpeaker.ID);
            if (spk == null)
                return false;

            var command = stack.IsPresetMode ? ControlId.CONTROL_STATIC : ControlId.CONTROL_STATIC;
            var action = stack.IsPresetMode ? FilterType.COBRA_INPUT_SELECTOR : FilterType.STATIC_COBRA_INPUT_SELECTOR;

            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                // As in RequestByBundleTx, TransactionStart comes before the request id is added.
                TransactionStart(tran.TransactionID,tran.TransactionType);

                var reqId = _transactionManager.GetRequestId();
                tran.AddRequestId(reqId);
                tran.IsPrepareComplete = true;

                // 自身のスピーカのみ
                var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                structControlSpeakerParamTag.attr1 = action;
                // In the default unchecked context (ushort)ch keeps the low 16 bits, so ch 2 is
                // sent as 2 and ch -1 as 65535.
                structControlSpeakerParamTag.attr2 = (ushort)ch;
                structControlSpeakerParamTag.attr3 = 0;
                structControlSpeakerParamTag.iattr1 = 0;
                structControlSpeakerParamTag.iattr2 = 0;
                structControlSpeakerParamTag.ulattr = GetCurrentProjectParameter().StaticParameterManager._timeStamp;

                this.ControlSpeakerHandler.BeginInvoke(reqId, spk.LinkSpkInformation._spkID, command, structControlSpeakerParamTag, null, null);
            }
            return true;
        }

        /// <summary>
        /// Same flow as RequestByCobraInputSelector without a channel, so attr2 stays 0.
        /// </summary>
        public bool RequestByCobraOutputSelector(StackEntity stack)
        {
            if (stack == null)
                return false;

            if (stack.MainSpeaker == null)
                return false;

            if (!stack.IsPresetMode)
            {
                GetCurrentProjectParameter().StaticParameterManager._timeStamp =
                    UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
                IsNeedStaticStore = true;
            }
            // オフラインの場合、DB保存を行わない
            if (GetIsOnline() == false)
            {
                return true;
            }

            var spk = GetSpkInformation(stack.MainSpeaker.ID);
            if (spk == null)
                return false;

            var command = stack.IsPresetMode ? ControlId.CONTROL_STATIC : ControlId.CONTROL_STATIC;
            var action = stack.IsPresetMode ? FilterType.COBRA_OUTPUT_SELECTOR : FilterType.STATIC_COBRA_OUTPUT_SELECTOR;

            lock (_lockTransaction)
            {
                var tran = _transactionManager.CreateNewTransactionInformation();
                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                TransactionStart(tran.TransactionID,tran.TransactionType);

                var reqId = _transactionManager.GetRequestId();
                tran.AddRequestId(reqId);
                tran.IsPrepareComplete = true;

                // 自身のスピーカのみ
                var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                structControlSpeakerParamTag.attr1 = action;
                structControlSpeakerParamTag.attr2 = 0;
                structControlSpeakerParamTag.attr3 = 0;
                structControlSpeakerParamTag.iattr1 = 0;
                structControlSpeakerParamTag.iattr2 = 0;
                structControlSpeakerParamTag.ulattr = GetCurrentProjectParameter().StaticParameterManager._timeStamp;
                this.ControlSpeakerHandler.BeginInvoke(reqId, spk.LinkSpkInformation._spkID, command, structControlSpeakerParamTag, null, null);
            }
            return true;
        }

        #endregion -- Request methods --

        #region -- Send methods --
        /// <summary>
        /// Reads the speaker's project record and unit record, then blinks the LED of the linked
        /// speaker with the on/off state held in LedStatus.
        /// </summary>
        public bool RequestByLED(SpeakerEntity speaker)
        {
            // Any exception, including a null speaker or a missing record, is turned into a false
            // return.
            try
            {
                var spk = speaker.GetSpkInformation();
                var unit = speaker.GetSpeakerUnitInformation();
                // The bytes of _spkAddress from BitConverter are reversed before the IPAddress is
                // built, so on a little-endian host the most significant byte becomes the first
                // byte of the address.
                var ipAddress =
                    new IPAddress(
                        BitConverter.GetBytes(spk.LinkSpkInformation._spkAddress)
                            .Reverse()
                            .ToArray());
                // Only LedStatus 1 means on; every other value, 0 included, maps to Off.
                var onOff = unit.LedStatus == 1 ? ControlLed.On : ControlLed.Off;
                // The LED request goes straight to BeginBlinkLed with the address, without a
                // transaction or request id.
                BeginBlinkLed(ipAddress, onOff);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion -- Send methods --

        #region -- Get/Set methods --

        /// <summary>
        ///     通信プロトコルを処理する通信ユニットの通信状態を取得します。
        /// </summary>
        /// <returns>通信状態</returns>
        public bool GetIsConnected()
        {
            bool retBool;
            // Connection state is read from the TCP network processor, while GetIsOnline reads the
            // speaker unit processor's IsOnline flag; these are separate values.
            lock (_lockSpeakerUnit)
            {
                retBool = (MainControlProcessor.GetInstance().TcpNetworkProcessorInterface.NetworkStatus == (int)TcpNetworkStatusENUM.ONLINE);
            }
            return retBool;
        }

        /// <summary>
        ///     オンラインモードかを取得します。
        /// </summary>
        /// <returns>オンライン/オフライン</returns>
        public bool GetIsOnline()
        {
            bool retBool;
            lock (_lockSpeakerUnit)
            {
                // The request methods call this before sending, so this flag decides whether they
                // contact the units at all.
                retBool = (MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsOnline);
            }
            return retBool;
        }

        /// <summary>
        ///     オンラインモードを設定します。
        /// </summary>
        /// <param name="isOnline">オンライン/オフライン</param>
        public void SetIsOnline(bool isOnline)
        {
            lock (_lockSpeakerUnit)
            {
                // Setting the value it already has returns at once: no log entry, no setup
                // transaction and no mute or LED resync.
                if (MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsOnline == isOnline)
                    return;
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsOnline = isOnline;
                var type = isOnline ? LogOperationTypeENUM.OperationConnect : LogOperationTypeENUM.OperatoinDisconnect;
                // The connect or disconnect operation is logged while the lock is still held,
                // right after the flag changes.
                LogOperation((ushort)type, 0, 0, 0, 0, 0, true);
            }

            // Going offline stops here; only a switch to online runs the setup and resync below.
            if (!isOnline)
                return;

            lock (_lockTransaction)
            {
                // The setup transaction is built under _lockTransaction, and the resync calls
                // below take that lock themselves after this block has released it.
                var tran = _transactionManager.CreateNewTransactionInformation();

                tran.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                // The setup request carries no parameters: every attribute is 0.
                var structControlSpeakerParamTag = new ControlSpeakerParamTAG();
                structControlSpeakerParamTag.attr1 = 0;
                structControlSpeakerParamTag.attr2 = 0;
                structControlSpeakerParamTag.attr3 = 0;
                structControlSpeakerParamTag.iattr1 = 0;
                structControlSpeakerParamTag.iattr2 = 0;
                structControlSpeakerParamTag.ulattr = 0;

                // This sends SETUP_SPEAKER with zero attributes to the speakers through
                // TransactionSpeakers. On failure the transaction is removed and the mute/LED
                // resync below is skipped entirely.
                var success = TransactionSpeakers(tran, ControlId.SETUP_SPEAKER, structControlSpeakerParamTag);
                if (!success)
                {
                    // The failed transaction is removed by its id without having been marked
                    // prepared or started.
                    _transactionManager.RemoveTransactionInformation(tran.TransactionID);
                    return;
                }
                // Here the transaction is marked prepared only after TransactionSpeakers has
                // reported success.
                tran.IsPrepareComplete = true;
                TransactionStart(tran.TransactionID, tran.TransactionType);
            }

            // 全体ミュート
            RequestByMuteAll();
            // Resync order: global mute, then for each online stack its stack mute, then for each
            // online speaker its speaker mute, unit mute and LED; each call runs its own
            // transaction and all return values are ignored.
            foreach (var link in GetStackLinkEntities())
            {
                foreach (var stack in link.StackEntities.Where(stack => stack.IsOnline))
                {
                    RequestByMuteStack(stack);
                    // The stack's IsOnline notification is raised after its stack mute request has
                    // been issued.
                    stack.BeginRaisePropertyChanged(() => stack.IsOnline);
                    foreach (var speaker in stack.SpeakerEntities.Where(spk => spk.IsOnline))
                    {
                        RequestByMuteSpeaker(speaker);
                        RequestByMuteUnit(speaker);
                        RequestByLED(speaker);
                        // Each speaker's IsOnline notification follows its three requests, so an
                        // offline speaker sends nothing and raises nothing.
                        speaker.BeginRaisePropertyChanged(() => speaker.IsOnline);
                    }
                }
            }
        }
        #endregion -- Get/Set methods --

        #region -- Private Method --
        /// <summary>
        /// Re-raises change notifications for the status properties of every stack and speaker in
        /// every link; it sends no request and changes no value.
        /// </summary>
        private void RaiseStatusChanged()
        {
            // Any exception ends the notifications for all remaining entities and is not passed to
            // the caller.
            try
            {
                foreach (var link in GetStackLinkEntities())
                {
                    foreach (var stack in link.StackEntities)
                    {
                        stack.BeginRaisePropertyChanged(() => stack.IsDuckerVisible);
                        stack.BeginRaisePropertyChanged(() => stack.IsMute);
                        stack.BeginRaisePropertyChanged(() => stack.IsMuteAll);
                        stack.BeginRaisePropertyChanged(() => stack.DuckPriority);
                        stack.BeginRaisePropertyChanged(() => stack.IsLanEnabled);
                        stack.BeginRaisePropertyChanged(() => stack.CobraStatus);
                        stack.BeginRaisePropertyChanged(() => stack.CompState);
                        stack.BeginRaisePropertyChanged(() => stack.IsLock);
                        stack.BeginRaisePropertyChanged(() => stack.Level);
                        stack.BeginRaisePropertyChanged(() => stack.IsFailure);
                        stack.BeginRaisePropertyChanged(() => stack.IsFaultIn);

                        // Each speaker gets its own status properties raised one by one before its
                        // pair and single entities are handled.
                        foreach (var spk in stack.SpeakerEntities)
                        {
                            spk.BeginRaisePropertyChanged(() => spk.IpAddress);
                            spk.BeginRaisePropertyChanged(() => spk.IsLanEnabled);
                            spk.BeginRaisePropertyChanged(() => spk.CobraStatus);
                            spk.BeginRaisePropertyChanged(() => spk.CompState);
                            spk.BeginRaisePropertyChanged(() => spk.IsLock);
                            spk.BeginRaisePropertyChanged(() => spk.Level);
                            spk.BeginRaisePropertyChanged(() => spk.IsMute);
                            spk.BeginRaisePropertyChanged(() => spk.IsStackMute);
                            spk.BeginRaisePropertyChanged(() => spk.IsAllMute);
                            spk.BeginRaisePropertyChanged(() => spk.IsFailure);
                            spk.BeginRaisePropertyChanged(() => spk.IsDuck);
                            spk.BeginRaisePropertyChanged(() => spk.DuckPriority);
                            spk.BeginRaisePropertyChanged(() => spk.IsFaultIn);
                            spk.BeginRaisePropertyChanged(() => spk.IsLedOn);
                            // Pair and single status entities use BeginRaiseAllPropertyChanged, so
                            // all their properties are announced rather than a chosen list.
                            foreach (var pair in spk.StatusPairEntities)
                            {
                                pair.BeginRaiseAllPropertyChanged();
                            }
                            foreach (var single in spk.StatusSingleEntities)
                            {
                                single.BeginRaiseAllPropertyChanged();
                            }
                            // RaiseLevelPropertiesChanged is called last for each speaker, after
                            // its pair and single entities.
                            spk.RaiseLevelPropertiesChanged();
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion -- Private Method --
    }
}
