/*
 * Builds the project's stack and speaker structure from the speakers that are online, and sends
 * grouped control requests to those speakers. MakeSystemStructure takes a snapshot of the online
 * units and pads each stack's missing positions with placeholder units from MakeDummy. It then
 * gives those placeholders unique IDs and names and registers stacks and speakers in the project
 * parameter, the default circle and the entity manager. The Transaction* methods create a
 * transaction while holding _lockTransaction, and TransactionSpeakers adds one request ID per
 * speaker before queuing each asynchronous control call. OnNotifyInvalidate and its helpers
 * re-raise property changes across every entity so bound views reread the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading;

using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.SteeringProcessorSection;
using MELDARIA.ALControlLib.Common;
using TransactionTypeENUM = MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM;
using FilterType = MELDARIA.ALControlLib.Common.ControlParameterFormatProcessor.ControlFilterTypeConstant;

using MELDARIA.CommonLib;


namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// データ構造更新のロックオブジェクトの有効期限は
    /// 
    /// 、UIスレッドからプロジェクト操作したときから始まり、
    /// コールバックでEntityManager更新がすべて完了して
    /// NotifyInvalidateが返ってきた後までが有効
    /// （動作保障のためで、ストラクチャ更新はそれ以降も可能、コンフリクトはしないであろうという判断）
    /// </summary>
    public sealed partial class MainControlProcessorEngine : IMainControlProcessor
    {
        /// <summary>
        /// Returns true when the structure was built, and also when no speaker is online, in which
        /// case nothing is changed. Returns false if any step throws, because the catch swallows
        /// every exception. Anything already added to the project before the failure stays there.
        /// </summary>
        public bool MakeSystemStructure()
        {
            try
            {
                //オンラインスピーカが接続されていない場合、システムストラクチャは作れない

                List<SpeakerUnitInformation> onlinizeUnitList;
                // The lock is held only while the online list is copied. Everything after this
                // works on that local list, so AddRange and the later loops do not touch the
                // processor's own collection.
                lock(_lockSpeakerUnit){
                    onlinizeUnitList = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetOnlinizeUnitList().ToList();
                    // With no online unit there is nothing to copy link or stack counts from, so
                    // the method returns here before CreateProjectData is called.
                    if (onlinizeUnitList.Count() <= 0) return true;
                }

                //① 既存のプロジェクトデータがあれば削除する

                this.CreateProjectData();

                //② プロジェクトデータにスタック、スピーカ、サークル情報を反映する

                ProjectParameter projectParameter = this.GetCurrentProjectParameter();
                // The parameter is fetched after CreateProjectData, so it reflects the data that
                // call leaves. Every stack and speaker built below is attached to this single
                // default circle.
                CircleInformation circle = projectParameter.CircleManager.GetDefaultCircle();

                //Unit列挙（ダミー情報補完）

                byte stackTotalCount = onlinizeUnitList.First().StackLinkStructInfo.StackCount;
                // Placeholders are collected separately so the ID and naming passes below can
                // visit only them while still checking against every unit.
                List<SpeakerUnitInformation> dummyUnit = new List<SpeakerUnitInformation>();
                // Example: with StackCount 3 and online units only in stacks 1 and 3, stack 2 gets
                // a single placeholder at speaker index 1.
                for (byte stackIndex = 1; stackIndex <= stackTotalCount; stackIndex++)
                {
                    List<SpeakerUnitInformation> stackSpeakerInfos = onlinizeUnitList.Where(unit =>
                        unit.StackLinkStructInfo.StackIndex == stackIndex).ToList();

                    // A stack with no online unit gets exactly one placeholder. The empty list
                    // passed on makes MakeDummy set its SpeakerCount to 1.
                    if (stackSpeakerInfos.Count == 0)
                    {
                        //そのストラクチャのスピーカはオフライン状態
                        dummyUnit.Add(this.MakeDummy(onlinizeUnitList[0], stackIndex, 1, stackSpeakerInfos));
                        continue;
                    }

                    // The expected speaker count of a partly online stack is read from its first
                    // online unit.
                    byte speakerCount = stackSpeakerInfos[0].StackLinkStructInfo.SpeakerCount;

                    for (byte spkIndex = 1; spkIndex <= speakerCount; spkIndex++)
                    {
                        // SingleOrDefault throws if two online units in one stack report the same
                        // speaker index. The catch then turns that into a false result.
                        SpeakerUnitInformation spkInfo = stackSpeakerInfos.SingleOrDefault(unit =>
                            unit.StackLinkStructInfo.SpeakerIndex == spkIndex);

                        if (spkInfo == null)
                        {
                            //該当IDのスピーカーはオフライン状態
                            dummyUnit.Add(this.MakeDummy(onlinizeUnitList[0], stackIndex, spkIndex, stackSpeakerInfos));
                        }
                    }
                }

                // Placeholders go after the online units, so in the later per-stack lists an
                // online unit, when there is one, comes first.
                onlinizeUnitList.AddRange(dummyUnit);


                /* 
                 * 補完後、Unit番号が被りがないかをチェック
                 */
                int idCounter = 1;
                // The counter is not reset between placeholders, and the check also sees
                // placeholders that already have their IDs. Example: with online IDs 1, 2 and 4,
                // the first placeholder gets 3 and the second gets 5. This holds unless a
                // placeholder's own unassigned ID already sits on that number.
                foreach (var dummy in dummyUnit)
                {
                    while (onlinizeUnitList.Any((unit) => unit.UnitIdInfo.UnitId == idCounter)) idCounter++;
                    dummy.UnitIdInfo.UnitId = (ushort)idCounter;
                }

                /*
                 * ダミー情報に補完したスタック名、スピーカ名が現存ものと重複しないようにする
                 */
                idCounter = 1;
                // Only placeholders of fully offline stacks other than stack 1 have an empty stack
                // name. Each one gets the lowest free "Stack(n)". Example: if "Stack(1)" exists,
                // the first becomes "Stack(2)" and the next "Stack(3)", because the name just
                // given is now in the list.
                foreach (var dummyStack in dummyUnit.Where(unit => unit.StackLinkStructInfo.StackName == string.Empty))
                {
                    string stackName = string.Format("Stack({0})", idCounter);
                    while (onlinizeUnitList.Any((unit) => unit.StackLinkStructInfo.StackName == stackName))
                    {
                        idCounter++;
                        stackName = string.Format("Stack({0})", idCounter);
                    }
                    dummyStack.StackLinkStructInfo.StackName = stackName;
                }
                idCounter = 1;
                // Empty speaker names come only from placeholders at index 2 or higher in partly
                // online stacks, and they get the lowest free "Speaker n". "Speaker 1", which
                // MakeDummy sets directly for offline stacks, is not adjusted by this pass.
                foreach (var dummySpeaker in dummyUnit.Where(unit => unit.StackLinkStructInfo.SpeakerName == string.Empty))
                {
                    string speakerName = string.Format("Speaker {0}", idCounter);
                    while (onlinizeUnitList.Any((unit) => unit.StackLinkStructInfo.SpeakerName == speakerName))
                    {
                        idCounter++;
                        speakerName = string.Format("Speaker {0}", idCounter);
                    }
                    dummySpeaker.StackLinkStructInfo.SpeakerName = speakerName;
                }

                /*
                 * ストラクチャ情報列挙
                 */
                for (int stackIndex = 1; stackIndex <= stackTotalCount; stackIndex++)
                {
                    // After padding, every position from 1 to the stack's SpeakerCount holds
                    // exactly one unit, either online or placeholder.
                    List<SpeakerUnitInformation> stackSpeakerInfos = onlinizeUnitList.Where( unit =>
                    unit.StackLinkStructInfo.StackIndex == stackIndex ).ToList();

                    // The unit at speaker index 1 is used as both master and source of the stack.
                    SpeakerUnitInformation masterSpeaker = stackSpeakerInfos.SingleOrDefault(unit =>
                        unit.StackLinkStructInfo.SpeakerIndex == 1);

                    StackInformation stackData = new StackInformation();

                    //ユニークなIDを払い出す
                    stackData._id = projectParameter.StackManager.GetStackId();
                    // Each stack gets an ID issued by StackManager and is tied to the default
                    // circle's ID.
                    stackData._circle = circle._id;

                    // The name comes from the first entry, which is an online unit whenever the
                    // stack has one.
                    stackData._name = stackSpeakerInfos[0].StackLinkStructInfo.StackName;
                    stackData._masterSpeaker = masterSpeaker.UnitIdInfo.UnitId;                       //リンクマスタが返ってくる
                    stackData._sourceSpeaker = masterSpeaker.UnitIdInfo.UnitId;   //リンクマスタを入れとく

                    // Each padded position becomes one SpkInformation. It is added to both the
                    // project's SpkManager and the stack, in index order.
                    byte speakerCount = stackSpeakerInfos[0].StackLinkStructInfo.SpeakerCount;
                    for (byte spkIndex = 1; spkIndex <= speakerCount; spkIndex++)
                    {
                        SpeakerUnitInformation spk = stackSpeakerInfos.SingleOrDefault(unit =>
                            unit.StackLinkStructInfo.SpeakerIndex == spkIndex);

                        SpkInformation spkData = new SpkInformation();

                        spkData._stack = stackData._id;                          //PC側で紐付ける
                        spkData._circle = circle._id;                            //PC側で紐付ける
                        // The speaker's index is the unit ID, which for placeholders was assigned
                        // in the ID pass above.
                        spkData._idx = spk.UnitIdInfo.UnitId;
                        spkData._name = spk.StackLinkStructInfo.SpeakerName;             //自動で払い出した名前（デフォルトのスピーカ）が入る
                        // Placeholders carry whatever device ID their constructor leaves, and an
                        // IP of 0 or the converted master or main IP.
                        spkData.LinkSpkInformation._spkID = spk.SpeakerDeviceId;
                        spkData.LinkSpkInformation._spkAddress = spk.LanInfo.IpAddress;
                        spkData.LinkSpkInformation._spkMacAddress = spk.LanInfo.MacAddress;
                        // The unit ID is also recorded as the link speaker ID on the unit object
                        // itself.
                        spk.LinkSpeakerId = spk.UnitIdInfo.UnitId;
                        projectParameter.SpkManager.ListAdd(spkData);
                        stackData.AddSpeaker(spkData);
                    }

                    // システム初期値を取得する
                    AppParameter appParam = MainControlProcessor.GetInstance().AppParameterInterface.Parameter;

                    // Flatを設定する
                    for (int o = 0; o < stackData._speakerCnt; o++)
                    {
                        // The initial configuration table is indexed first by the stack's speaker
                        // count and then by position. Example: a 3-speaker stack uses entries
                        // [3][0] to [3][2]. Each speaker's base configuration is set, then each of
                        // its PRESET_FUNC_LEN preset configurations.
                        appParam.SpkSteeringInitialConfig[(uint)stackData._speakerCnt][o].SetInitialConfigure(
                            projectParameter.SpkManager.ListFind(stackData._speaker[o]).SpkConfigure);
                        for (int pre = 0; pre < LibConstant.PRESET_FUNC_LEN; pre++)
                        {
                            appParam.SpkSteeringInitialConfig[(uint)stackData._speakerCnt][o].SetInitialConfigure(
                                projectParameter.SpkManager.ListFind(stackData._speaker[o]).PresetManager.SpkConfig[pre]);
                        }
                    }

                    // The stack is registered with the project, the circle and the entity manager
                    // only after all its speakers are attached.
                    projectParameter.StackManager.ListAdd(stackData);
                    circle.AddStack(stackData);
                    this._entityManager.AddStack(stackData);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Builds a placeholder for an offline position. Link-wide fields are copied from the base
        /// unit, and the stack and speaker indices come from the arguments. The stack name, speaker
        /// name, speaker count and IP depend on whether any unit of that stack is online.
        /// </summary>
        private SpeakerUnitInformation MakeDummy(SpeakerUnitInformation circleBase, byte stackIndex, byte speakerIndex, IEnumerable<SpeakerUnitInformation> stackSpeaker)
        {
            SpeakerUnitInformation unit = new SpeakerUnitInformation();
            unit.StackLinkStructInfo.MasterStackName = circleBase.StackLinkStructInfo.MasterStackName;
            unit.StackLinkStructInfo.MasterSpeakerName = circleBase.StackLinkStructInfo.MasterSpeakerName;
            unit.StackLinkStructInfo.StacklinkCount = circleBase.StackLinkStructInfo.StacklinkCount;
            unit.StackLinkStructInfo.StacklinkIndex = circleBase.StackLinkStructInfo.StacklinkIndex;
            unit.StackLinkStructInfo.StackCount = circleBase.StackLinkStructInfo.StackCount;
            unit.StackLinkStructInfo.StackIndex = stackIndex;
            unit.StackLinkStructInfo.SpeakerIndex = speakerIndex;

            // No unit of this stack is online, so the stack is treated as having a single speaker.
            if (stackSpeaker == null || stackSpeaker.Count() == 0)
            {
                //該当ストラクチャのスピーカが一つもオンラインになっていない
                unit.StackLinkStructInfo.SpeakerCount = 1;

                // For stack 1 the base unit's master stack name, master speaker name and master IP
                // fill the gaps, with the IP converted to an unsigned 32-bit value.
                if (stackIndex == 1)
                {
                    //先頭ストラクチャのIPとマスタスピーカ名をマスタ情報から補完
                    unit.StackLinkStructInfo.StackName = circleBase.StackLinkStructInfo.MasterStackName;
                    unit.StackLinkStructInfo.MainSpeakerName = circleBase.StackLinkStructInfo.MasterSpeakerName;
                    unit.StackLinkStructInfo.SpeakerName = circleBase.StackLinkStructInfo.MasterSpeakerName;
                    unit.LanInfo.IpAddress = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(circleBase.StackLinkStructInfo.MasterSpeakerIP);
                }
                else
                {
                    // The empty stack name marks this placeholder for the "Stack(n)" naming pass
                    // in MakeSystemStructure. The IP is left at 0.
                    unit.StackLinkStructInfo.StackName = string.Empty;
                    unit.StackLinkStructInfo.MainSpeakerName = "Speaker 1";
                    unit.StackLinkStructInfo.SpeakerName = "Speaker 1";
                    unit.LanInfo.IpAddress = 0;
                }
            }
            else
            {
                // Part of the stack is online, so stack-level fields are taken from its first
                // online unit.
                SpeakerStackLinkStructInfo info = stackSpeaker.First().StackLinkStructInfo;

                unit.StackLinkStructInfo.SpeakerCount = info.SpeakerCount;

                unit.StackLinkStructInfo.StackName = info.StackName;
                unit.StackLinkStructInfo.MainSpeakerName = info.MainSpeakerName;
                // Position 1 is the main speaker, so it takes the main speaker's name and
                // converted IP.
                if (speakerIndex == 1)
                {
                    unit.StackLinkStructInfo.SpeakerName = info.MainSpeakerName;
                    unit.LanInfo.IpAddress = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(info.MainSpeakerIP);
                }
                else
                {
                    // An empty speaker name marks this placeholder for the "Speaker n" naming
                    // pass, and its IP is 0.
                    unit.StackLinkStructInfo.SpeakerName = string.Empty;
                    unit.LanInfo.IpAddress = 0;
                }
            }
            return unit;
        }

        /// <summary>
        /// Discards edits to a stack's steering. It reloads the circle's current preset into the
        /// stack simulation and the steering processor, and refreshes the views. It then reloads
        /// speaker steering, sends the steering filter again and clears the edited flag.
        /// </summary>
        public void TrashSteering(ushort stackID)
        {
            ProjectParameter param = this.GetCurrentProjectParameter();

            CircleInformation circle = param.CircleManager.GetDefaultCircle();
            // Without a default circle nothing is reloaded and the edited flag stays as it is.
            if (circle == null) return;

            StackInformation stack = param.StackManager.ListFind(stackID);
            stack.SteeringSimulationManager.LoadPreset(circle._currentPresetNumber);
            MainControlProcessor.GetInstance().SteeringProcessorInterface.LoadResult(circle, circle._currentPresetNumber);

            // Views are refreshed after the simulation and processor reload but before speaker
            // steering reload and the filter send.
            this.OnNotifyInvalidate();
         
            param.SpkManager.LoadSteering(stackID, circle._currentPresetNumber);

            // When offline this sends nothing and returns false. The result is ignored, so the
            // edited flag is still cleared.
            this.TransactionSteeringFilter(stack);

            var entStack = GetStack(stack._id);
            entStack.IsEditedForSteering = false;
        }

        /// <summary>
        /// Adds one request to the transaction for each non-null speaker in the project and queues
        /// the control call for each. It returns true when offline, with nothing queued, so callers
        /// still mark the transaction complete and start it empty. It returns false for a null
        /// transaction or an empty speaker list.
        /// </summary>
        private bool TransactionSpeakers(TransactionInformation transaction, ushort control_type, ControlSpeakerParamTAG attr)
        {

            if (!this.GetIsOnline()) return true;

            if (transaction == null) return false;
            
            ProjectParameter param = this.GetCurrentProjectParameter();
            if (param.SpkManager.ListSpkInformation.Count <= 0) return false;

            for (int i = 0; i < param.SpkManager.ListSpkInformation.Count; i++)
            {
                SpkInformation speaker = param.SpkManager.ListSpkInformation[i];
                if (speaker == null) continue;

                // The request ID is added to the transaction before the asynchronous call is
                // queued, so the transaction already lists it when the call starts.
                uint requestId = this._transactionManager.GetRequestId();
                transaction.AddRequestId(requestId);

                // BeginInvoke is called with no callback and no state, and its result is not kept.
                this.ControlSpeakerHandler.BeginInvoke(
                    requestId, speaker.LinkSpkInformation._spkID, control_type, attr, null, null);
            }

            return true;
        }

        /// <summary>
        /// Sends the steering filter control to every speaker of one stack in a single real-time
        /// transaction. It returns false without creating a transaction if the stack is null or
        /// empty, or if the engine is offline.
        /// </summary>
        private bool TransactionSteeringFilter(StackInformation stack)
        {
            if (stack == null) return false;
            if (stack._speakerCnt <= 0 || stack._speaker == null) return false;
            if (!this.GetIsOnline()) return false;

            bool lockTaken = false;
            TransactionInformation transaction;
            try
            {
                // The ref flag lets the finally release the lock only if it was actually acquired.
                Monitor.Enter(this._lockTransaction, ref lockTaken);
                transaction = this._transactionManager.CreateNewTransactionInformation();
                transaction.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                // The transaction is started before its requests are added. IsPrepareComplete is
                // set only after every request has been registered.
                this.TransactionStart(
                    transaction.TransactionID,
                    transaction.TransactionType);
                
                for (int i = 0; i < stack._speakerCnt; i++)
                {
                    bool lockTakenSpk = false;
                    try
                    {
                        // _lockSpeakerUnit is taken inside _lockTransaction and held for one
                        // speaker at a time. MakeSystemStructure takes it on its own.
                        Monitor.Enter(this._lockSpeakerUnit, ref lockTakenSpk);

                        SpeakerUnitInformation speakerUnit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindSpeaker(stack._speaker[i]);
                        // The continue runs inside the try, so the finally still releases the
                        // speaker lock. An unknown speaker adds no request ID.
                        if (speakerUnit == null) continue;

                        uint requestId = this._transactionManager.GetRequestId();
                        transaction.AddRequestId(requestId);

                        // Only attr1 selects the steering filter; every other field is sent as
                        // zero.
                        ControlSpeakerParamTAG attr = new ControlSpeakerParamTAG();
                        attr.attr1 = FilterType.STEERING_FILTER;
                        attr.attr2 = 0;
                        attr.attr3 = 0;
                        attr.iattr1 = 0;
                        attr.iattr2 = 0;
                        attr.ulattr = 0;

                        this.ControlSpeakerHandler.BeginInvoke(
                            requestId, speakerUnit.SpeakerDeviceId,
                            ControlId.CONTROL_FILTER,
                            attr, null, null);
                    }
                    finally
                    {
                        if (lockTakenSpk) Monitor.Exit(this._lockSpeakerUnit);
                    }
                }

                // Still under _lockTransaction, so the transaction is marked complete only after
                // all of its request IDs are in place.
                transaction.IsPrepareComplete = true;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(this._lockTransaction);
            }
            return true;
        }
        
        /// <summary>
        /// Sends a parameter save of block_no to all speakers, then a preset timestamp, in one
        /// transaction. If either stage fails, the transaction is removed and TransactionStart is not called.
        /// </summary>
        private void TransactionSystemParams( byte block_no, ulong timestamp)
        {
            bool lockTaken = false;
            TransactionInformation transaction;
            try
            {
                Monitor.Enter(this._lockTransaction, ref lockTaken);
                transaction = this._transactionManager.CreateNewTransactionInformation();
                transaction.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                ControlSpeakerParamTAG attr1 = new ControlSpeakerParamTAG();
                // Only attr1 is set, carrying the block number; the other fields keep their
                // defaults. Example: with 4 speakers, the two stages together add 8 request IDs.
                attr1.attr1 = block_no;

                bool result_attr1 = this.TransactionSpeakers(
                    transaction,
                    ControlId.UPLOAD_SYSTEM_PARAM,
                    attr1);
                
                if (!result_attr1)
                {
                    // Removal happens while _lockTransaction is still held, before the return
                    // releases it through the finally.
                    this._transactionManager.RemoveTransactionInformation(transaction.TransactionID);
                    return;
                }

                ControlSpeakerParamTAG attr2 = new ControlSpeakerParamTAG();
                // The timestamp travels in the 64-bit field, separate from the block number
                // request.
                attr2.ulattr = timestamp;

                bool result_attr2 = this.TransactionSpeakers(
                    transaction,
                    ControlId.UPDATE_SYSTEM_TIMESTAMP,
                    attr2);
                
                if (!result_attr2)
                {
                    this._transactionManager.RemoveTransactionInformation(transaction.TransactionID);
                    return;
                }

                // Here, unlike TransactionSteeringFilter, TransactionStart is called only after the transaction
                // is marked complete.
                transaction.IsPrepareComplete = true;
                this.TransactionStart(
                    transaction.TransactionID,
                    transaction.TransactionType);
            }
            finally
            {
                if (lockTaken) Monitor.Exit(this._lockTransaction);
            }
        }

        /// <summary>
        /// Uploads each bundle name index to every speaker, then the timestamp, all within one
        /// transaction. Example: indices {2, 5} with 3 speakers add 6 name requests and 3 timestamp
        /// requests, 9 in all. An empty index list sends only the timestamp.
        /// </summary>
        private void TransactionBundle(IEnumerable<byte> indexList, ulong timestamp)
        {
            bool lockTaken = false;
            TransactionInformation transaction;

            try
            {

                Monitor.Enter(this._lockTransaction, ref lockTaken);
                transaction = this._transactionManager.CreateNewTransactionInformation();
                transaction.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                foreach (var index in indexList)
                {
                    ControlSpeakerParamTAG attr = new ControlSpeakerParamTAG();
                    attr.attr1 = index;
                    bool result = this.TransactionSpeakers(
                            transaction,
                            ControlId.UPLOAD_BUNDLE_NAME,
                            attr);
                    
                    // One failed index removes the whole transaction and returns, so the later
                    // indices and the timestamp are not queued.
                    if (!result)
                    {
                        this._transactionManager.RemoveTransactionInformation(transaction.TransactionID);
                        return;
                    }
                }

                ControlSpeakerParamTAG timestampAttr = new ControlSpeakerParamTAG();
                timestampAttr.ulattr = timestamp;
                bool resulttimestamp = this.TransactionSpeakers(
                        transaction,
                        ControlId.UPDATE_SYSTEM_TIMESTAMP,
                        timestampAttr);
                
                if (!resulttimestamp)
                {
                    this._transactionManager.RemoveTransactionInformation(transaction.TransactionID);
                    return;
                }

                // As in TransactionSystemParams, the transaction is marked complete before
                // TransactionStart and while _lockTransaction is held.
                transaction.IsPrepareComplete = true;
                TransactionStart(transaction.TransactionID, transaction.TransactionType);               
            }
            finally
            {
                if (lockTaken) Monitor.Exit(this._lockTransaction);
            }
        }


        /// <summary>
        /// Asks every bound view entity to raise its property changes again so views reread the
        /// project, stack-link, preset, stack and speaker data. The NotifyInvalidate event, if subscribed, runs
        /// first.
        /// </summary>
        private void OnNotifyInvalidate()
        {
            // Subscribers are notified before any entity raises its changes.
            if (this.NotifyInvalidate != null) this.NotifyInvalidate();

            ProjectEntity project = this._entityManager.ProjectEntityInstance;

            //Rack情報
            foreach (var item in project.InputBundles)
            {
                item.BeginRaiseAllPropertyChanged();
            }
            foreach (var item in project.OutputBundles)
            {
                item.BeginRaiseAllPropertyChanged();
            }
            // Bundles are refreshed before the project entity itself.
            project.BeginRaiseAllPropertyChanged();
            
            
            //StackLink情報
            foreach (var stackLink in this._entityManager.StackLinkEntitiesInterface.Collection)
            {
                // Each stack link is refreshed first, then its presets, then its stacks with their
                // speakers.
                stackLink.BeginRaiseAllPropertyChanged();

                //Presetの情報
                foreach (var preset in stackLink.PresetEntities)
                {
                    preset.BeginRaiseAllPropertyChanged();
                }

                //Stackの情報
                foreach (var stack in stackLink.StackEntities)
                {
                    this.NotifyStackInfoChanged(stack);
                }
            }
        }

        /// <summary>
        /// Raises change notifications for a fixed set of a stack's own properties, named through
        /// lambdas. It then covers its input selector, faders, automix, mixer matrix, CobraNet
        /// inputs and steering, including directions and audiences. Last come its speakers.
        /// </summary>
        private void NotifyStackInfoChanged(StackEntity stack)
        {
            stack.BeginRaisePropertyChanged(() => stack.Name);
            stack.BeginRaisePropertyChanged(() => stack.MainSpeaker);
            stack.BeginRaisePropertyChanged(() => stack.CanChangeName);
            stack.BeginRaisePropertyChanged(() => stack.CanCopy);
            stack.BeginRaisePropertyChanged(() => stack.CanPaste);
            stack.BeginRaisePropertyChanged(() => stack.IsDspMuteOn);

            stack.DspInputSelector.BeginRaiseAllPropertyChanged();

            foreach (var fader in stack.FaderInEntities) fader.BeginRaiseAllPropertyChanged();
            foreach (var fader in stack.FaderOutEntities) fader.BeginRaiseAllPropertyChanged();
            foreach (var automix in stack.AutomixInEntities) automix.BeginRaiseAllPropertyChanged();
            foreach (var mixer in stack.MixerMatrixEntities) mixer.BeginRaiseAllPropertyChanged();

            stack.BeginRaisePropertyChanged(() => stack.IsPresetMode);
            stack.BeginRaisePropertyChanged(() => stack.CobraNetInputBoxNumber1);
            stack.BeginRaisePropertyChanged(() => stack.CobraNetInputBoxNumber2);
            stack.BeginRaisePropertyChanged(() => stack.CobraNetInputBoxNumber3);
            stack.BeginRaisePropertyChanged(() => stack.CobraNetInputBoxNumber4);
            stack.BeginRaisePropertyChanged(() => stack.CobraNetOutput);
            stack.BeginRaisePropertyChanged(() => stack.CobraNetOutputBundle);

            foreach (var input in stack.CobraNetInputEntities) input.BeginRaiseAllPropertyChanged();
            
            stack.Steering.BeginRaiseAllPropertyChanged();
            foreach (var direction in stack.Steering.Directions) direction.BeginRaiseAllPropertyChanged();
            stack.SteeringEnvironment.BeginRaiseAllPropertyChanged();
            foreach (var audience in stack.SteeringEnvironment.Audiences) audience.BeginRaiseAllPropertyChanged();

            foreach (var speaker in stack.SpeakerEntities)
            {
                this.NotifySpeakerInfoChanged(speaker);
            }
        }

        /// <summary>
        /// Raises the speaker's name, address and copy or paste flags, then every processing
        /// sub-entity of that speaker.
        /// </summary>
        private void NotifySpeakerInfoChanged(SpeakerEntity speaker)
        {
            speaker.BeginRaisePropertyChanged(() => speaker.Name);
            speaker.BeginRaisePropertyChanged(() => speaker.IpAddress);
            speaker.BeginRaisePropertyChanged(() => speaker.CanChangeName);
            speaker.BeginRaisePropertyChanged(() => speaker.CanCopy);
            speaker.BeginRaisePropertyChanged(() => speaker.CanPaste);

            speaker.MuteEntity.BeginRaiseAllPropertyChanged();
            speaker.TrimEntity.BeginRaiseAllPropertyChanged();
            speaker.CompLevelerEntity.BeginRaiseAllPropertyChanged();
            speaker.HfCompLevelerEntity.BeginRaiseAllPropertyChanged();
            speaker.LfCompLevelerEntity.BeginRaiseAllPropertyChanged();
            foreach (var item in speaker.LpfHpfPointEntities) item.BeginRaiseAllPropertyChanged();
            foreach (var item in speaker.XoverPointEntities) item.BeginRaiseAllPropertyChanged();
            foreach (var item in speaker.EQPointEntities) item.BeginRaiseAllPropertyChanged();
            speaker.DelayEntity.BeginRaiseAllPropertyChanged();
            speaker.GroupingEntity.BeginRaiseAllPropertyChanged();
            foreach (var item in speaker.SecurityFilterEntities) item.BeginRaiseAllPropertyChanged();
        }


        /// <summary>
        /// Every lookup in this class goes through this property, so it always reads whatever
        /// parameter object the project processor holds at the time of the call.
        /// </summary>
        internal ProjectParameter GetCurrentProjectParameter()
        {

            return this._projectProcessor.ProjectParameterInterface.Parameter;
        }
        /// <summary>
        /// Finds a stack by ID in the current project's StackManager.
        /// </summary>
        internal StackInformation GetStackInformation(UInt16 id)
        {
            ProjectParameter param = this.GetCurrentProjectParameter();
            return param.StackManager.ListFind(id);
        }
        /// <summary>
        /// Finds a speaker by ID in the current project's SpkManager.
        /// </summary>
        internal SpkInformation GetSpkInformation(UInt16 id)
        {
            ProjectParameter param = this.GetCurrentProjectParameter();
            return param.SpkManager.ListFind(id);
        }
    }
}
