/*
 * Keeps the current project's presets, paste permissions, entity lookups and device control
 * requests in step for the main control engine. Each edit first changes the in-memory project
 * parameters: the default circle and its stacks and speakers, or the static and system parameter
 * managers. Only while online is the change then sent as a real-time transaction, built under
 * _lockTransaction. Broadcast actions (preset load, store, trash and name, and static settings)
 * fill the transaction through TransactionSpeakers and start it only after that succeeds.
 * Per-speaker requests start the transaction first, then register a request id for each
 * ControlSpeakerHandler send and mark it prepared. Static-parameter edits stamp the current time
 * and set IsNeedStaticStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControlLib.Common;
using TransactionTypeENUM = MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessorEngine
    {
        #region Preset 関連関数

        /// <summary>
        /// Reports whether the stack work memory may be pasted into the given stack. It returns
        /// false for an unknown stack id, and false when the security entity's beam steering level
        /// is locked. Otherwise the stack configure's own CanPaste decides, with allFlg passed
        /// through unchanged.
        /// </summary>
        public bool CanPasteStack(UInt16 stack_id, bool allFlg)
        {
            ProjectParameterSection.ProjectParameter param = GetCurrentProjectParameter();
            ProjectParameterSection.StackInformation stack = param.StackManager.ListFind(stack_id);
            if (stack == null)
                return false;
            SecurityEntity entity = GetSecurityEntity();
            // With no security entity the lock check is skipped, so the paste is not refused on
            // security grounds.
            if (entity != null)
            {
                SecurityLevel level = entity.BeamSteeringLevel;
                bool secret = SecurityProcessor.IsSecurityLocked((UInt16)level);
                if (secret)
                    return false;
            }

            return _workMemoryManager.StackConfigure.CanPaste(stack, allFlg);
        }

        /// <summary>
        /// Refuses when the speaker's preset parameters are security locked. When is_paste_speaker
        /// is true it also refuses on the speaker work memory index. Passing false checks only the
        /// lock.
        /// </summary>
        public bool CanPasteSpeaker(UInt16 speaker_id, bool is_paste_speaker = true)
        {
            if (IsSecurityLockedPresetParameter(speaker_id))
                return false;

            var param = GetCurrentProjectParameter();
            if (is_paste_speaker)
            {
                // A speaker work memory index of 0 or 0xFFFF denies a speaker paste; any other
                // value allows it.
                if (_workMemoryManager.SpeakerWorkMemory._idx == 0xFFFF ||
                    _workMemoryManager.SpeakerWorkMemory._idx == 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// An unknown speaker id counts as not locked. Otherwise the speaker information decides
        /// from the engine's _security state.
        /// </summary>
        public bool IsSecurityLockedPresetParameter(ushort speaker_id)
        {
            ProjectParameterSection.SpkInformation spk = GetSpkInformation(speaker_id);
            if (spk == null)
                return false;

            return spk.IsSecurityLockedPresetParameter(_security);
        }

        /// <summary>
        /// Reads the preset number of the default circle, or returns 1 when the project has no
        /// default circle.
        /// </summary>
        public ushort GetCurrentPresetNumber()
        {
            ProjectParameterSection.ProjectParameter param = GetCurrentProjectParameter();
            ProjectParameterSection.CircleInformation circle = param.CircleManager.GetDefaultCircle();
            if (circle == null)
                return 1;

            return circle._currentPresetNumber;
        }

        /// <summary>
        /// Writes the number to the default circle and copies it to each stack and speaker of that
        /// circle, so all of them report the same current preset. It does nothing without a default
        /// circle.
        /// </summary>
        private void SetPresetNumber(ushort preset_number)
        {
            ProjectParameterSection.ProjectParameter param = GetCurrentProjectParameter();
            ProjectParameterSection.CircleInformation circle = param.CircleManager.GetDefaultCircle();
            if (circle == null)
                return;

            circle._currentPresetNumber = preset_number;
            // Only members whose _circle equals the default circle's id are touched; stacks and
            // speakers of other circles keep their own preset number.
            foreach (var stack in param.StackManager.ListStackInformation.Where(x => x._circle == circle._id))
                stack._currentPresetNo = preset_number;
            foreach (var spk in param.SpkManager.ListSpkInformation.Where(x => x._circle == circle._id))
                spk._currentPresetNo = preset_number;
        }

        /// <summary>
        /// Wraps LoadPresetData and logs the outcome as a LoadPreset operation. The two log calls
        /// differ only in the second-to-last argument: 0 on success and 0xFFF1 on failure.
        /// </summary>
        public bool LoadPreset(ushort preset_number)
        {
            bool result = LoadPresetData(preset_number);

            if (result)
                LogOperation((ushort)Enums.LogOperationTypeENUM.LoadPreset, 0, 0, preset_number, 0, 0, true);
            else
                LogOperation((ushort)Enums.LogOperationTypeENUM.LoadPreset, 0, 0, preset_number, 0, 0xFFF1, true);
            return result;
        }

        /// <summary>
        /// Applies a preset to the local model and then, if online, asks the speakers to load it.
        /// It returns false only when there is no default circle or the transaction cannot be
        /// filled.
        /// </summary>
        private bool LoadPresetData(ushort preset_number)
        {
            ProjectParameterSection.ProjectParameter param = GetCurrentProjectParameter();
            ProjectParameterSection.CircleInformation circle = param.CircleManager.GetDefaultCircle();
            if (circle == null)
                return false;

            // Expects at most one preset to be flagged loaded, since SingleOrDefault throws when
            // several report IsLoaded.
            PresetEntity currentEntity = GetPresets().SingleOrDefault(preset => preset.IsLoaded);
            // preset_number is 1-based, so preset 1 reads index 0. A preset_number of 0 gives
            // index -1 and throws, as does a number past the collection or a null GetPresets()
            // when there is no default stack link.
            PresetEntity nextEntity = GetPresets()[preset_number - 1];
            // The circle and its members get the new number before the stack and speaker managers
            // load that preset for the circle.
            SetPresetNumber(preset_number);

            param.StackManager.LoadPreset(circle._id, preset_number);
            param.SpkManager.LoadPreset(circle._id, preset_number);

            // The steering processor receives the load result for the circle before views are
            // invalidated.
            MainControlProcessor.GetInstance().SteeringProcessorInterface.LoadResult(
                circle, preset_number);

            OnNotifyInvalidate();

            // Offline, the local load alone counts as success and nothing is sent.
            if (!GetIsOnline())
                return true;

            // Creation, filling and start of the transaction happen under _lockTransaction, so
            // they don't interleave with other requests that take the same lock.
            lock (_lockTransaction)
            {
                var info = _transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                // For a load, attr1 carries the preset number and every other field is zero.
                var data = new ControlSpeakerParamTAG()
                {
                    attr1 = preset_number,
                    attr2 = 0,
                    attr3 = 0,
                    iattr1 = 0,
                    iattr2 = 0,
                    ulattr = 0,
                };

                // If TransactionSpeakers fails, the half-built transaction is removed so it is
                // never started, and false reaches LoadPreset as a failure. The local model
                // already holds the new preset by then.
                bool ret = TransactionSpeakers(info, ControlId.LOAD_PRESET, data);
                if (!ret)
                {
                    _transactionManager.RemoveTransactionInformation(info.TransactionID);
                    return false;
                }

                // The transaction is marked prepared and only then started. The per-speaker
                // requests further down do the reverse: they start first and add request ids
                // afterwards.
                info.IsPrepareComplete = true;
                this.TransactionStart(info.TransactionID, info.TransactionType);
            }

            return true;
        }

        /// <summary>
        /// Stores the current state into the given 1-based preset, stamps it with the current time
        /// and, when online, sends STORE_PRESET. Without a default circle it logs StorePreset with
        /// 0xFFF3 and returns false. A success entry is logged before the online send, so a failed
        /// send still returns false after that entry.
        /// </summary>
        public bool SavePreset(ushort preset_number)
        {
            ProjectParameterSection.ProjectParameter param = GetCurrentProjectParameter();
            ProjectParameterSection.CircleInformation circle = param.CircleManager.GetDefaultCircle();
            if (circle == null)
            {
                LogOperation((ushort)Enums.LogOperationTypeENUM.StorePreset, 0, 0, preset_number, 0, 0xFFF3, true);
                return false;
            }

            var datetime = DateTime.Now;
            // A single timestamp goes both to the speaker manager's store and to ulattr of the
            // device request, so the local and device copies carry the same value.
            var timestamp = UtilityProcessor.ConvertDateTime2Ulong(datetime);

            // The preset flagged loaded is captured before SetPresetNumber, so its IsLoaded change
            // can be announced after the store.
            PresetEntity currentEntity = GetPresets().SingleOrDefault(preset => preset.IsLoaded);
            PresetEntity nextEntity = GetPresets()[preset_number - 1];
            SetPresetNumber(preset_number);

            // The stack store takes no timestamp; only the speaker manager records one.
            param.StackManager.StorePreset(circle._id, preset_number);
            param.SpkManager.StorePreset(circle._id, preset_number, timestamp);

            MainControlProcessor.GetInstance().SteeringProcessorInterface.SaveResult(
                circle, preset_number);

            // Change notices go to the previously loaded preset, if any, for IsLoaded, and to the
            // stored preset for IsDefault and IsLoaded, so bound views re-read those flags.
            if (currentEntity != null)
                currentEntity.BeginRaisePropertyChanged(() => currentEntity.IsLoaded);
            nextEntity.BeginRaisePropertyChanged(() => nextEntity.IsDefault);
            nextEntity.BeginRaisePropertyChanged(() => nextEntity.IsLoaded);

            LogOperation((ushort)Enums.LogOperationTypeENUM.StorePreset, 0, 0, preset_number, 0, 0, true);

            if (!GetIsOnline())
                return true;

            lock (_lockTransaction)
            {
                var info = _transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                var data = new ControlSpeakerParamTAG()
                {
                    attr1 = preset_number,
                    attr2 = 0,
                    attr3 = 0,
                    iattr1 = 0,
                    iattr2 = 0,
                    ulattr = timestamp,
                };

                bool ret = TransactionSpeakers(info, ControlId.STORE_PRESET, data);
                if (!ret)
                {
                    _transactionManager.RemoveTransactionInformation(info.TransactionID);
                    return false;
                }

                info.IsPrepareComplete = true;
                this.TransactionStart(info.TransactionID, info.TransactionType);
            }

            return true;
        }

        /// <summary>
        /// Trashes the default circle's current preset in the stack and speaker managers and
        /// invalidates views. Online, it sends TRASH_PRESET with that number. It takes no preset
        /// argument; whatever circle._currentPresetNumber holds is the target, and false comes back
        /// only with no circle or a failed transaction.
        /// </summary>
        public bool TrashPreset()
        {
            ProjectParameterSection.ProjectParameter param = GetCurrentProjectParameter();
            ProjectParameterSection.CircleInformation circle = param.CircleManager.GetDefaultCircle();
            if (circle == null)
                return false;

            param.StackManager.TrashPreset(circle._id, circle._currentPresetNumber);
            param.SpkManager.TrashPreset(circle._id, circle._currentPresetNumber);

            // After trashing, the steering processor is given a load result for the same number,
            // as LoadPresetData does after a load.
            MainControlProcessor.GetInstance().SteeringProcessorInterface.LoadResult(
                circle, circle._currentPresetNumber);

            OnNotifyInvalidate();

            if (!GetIsOnline())
                return true;

            lock (_lockTransaction)
            {
                var info = _transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                var data = new ControlSpeakerParamTAG()
                {
                    attr1 = circle._currentPresetNumber,
                    attr2 = 0,
                    attr3 = 0,
                    iattr1 = 0,
                    iattr2 = 0,
                    ulattr = 0,
                };

                bool ret = TransactionSpeakers(info, ControlId.TRASH_PRESET, data);
                if (!ret)
                {
                    _transactionManager.RemoveTransactionInformation(info.TransactionID);
                    return false;
                }

                info.IsPrepareComplete = true;
                this.TransactionStart(info.TransactionID, info.TransactionType);
            }

            return true;
        }

        /// <summary>
        /// Values outside 1..PRESET_FUNC_LEN are replaced by 255 before being stored in the
        /// one-byte Pom; for example 0 or -3 both store 255. The &amp; 0xFF keeps the low byte for
        /// the byte cast. It always returns true, whatever the request does.
        /// </summary>
        public bool SetPowerOnPresetNumber(int presetNumber)
        {
            var param = GetCurrentProjectParameter();

            if (presetNumber <= 0 || presetNumber > LibConstant.PRESET_FUNC_LEN)
                presetNumber = 255;
            param.StaticParameterManager.PowerOnMemoryConfigure.Pom =
                (byte)((presetNumber) & 0xFF);

            // RequestByPowerOnMemory stamps the static parameters, sets IsNeedStaticStore and,
            // when online, sends the write.
            RequestByPowerOnMemory();

            return true;
        }

        /// <summary>
        /// Returns 0 for a stored Pom of 0 or one above PRESET_FUNC_LEN, and the stored value
        /// otherwise. A 255 written for invalid input therefore reads back as 0 whenever
        /// PRESET_FUNC_LEN is below 255.
        /// </summary>
        public int GetPowerOnPresetNumber()
        {
            var param = GetCurrentProjectParameter();

            if (param.StaticParameterManager.PowerOnMemoryConfigure.Pom <= 0 ||
                param.StaticParameterManager.PowerOnMemoryConfigure.Pom > LibConstant.PRESET_FUNC_LEN)
                return 0;

            return param.StaticParameterManager.PowerOnMemoryConfigure.Pom;
        }

        #endregion

        #region GetEntities

        public SecurityEntity GetSecurityEntity()
        {
            return _entityManager.SecurityEntityInterface;
        }

        public System.Collections.ObjectModel.ReadOnlyObservableCollection<StackLinkEntity> GetStackLinkEntities()
        {
            return this._entityManager.StackLinkEntitiesInterface.Collection;
        }

        /// <summary>
        /// Returns the stacks of the default stack link, or null when there is none, so callers
        /// must handle null.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<StackEntity> GetStackEntities(int stackLinkNumber)
        {
            var stack_link_entity = this._entityManager.DefaultStackLink;
            if (stack_link_entity == null)
                return null;
            return stack_link_entity.StackEntities;
        }

        /// <summary>
        /// A null stack gives null rather than an empty collection.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<SpeakerEntity> GetSpeakerEntities(
            StackEntity stack)
        {
            if (stack == null)
                return null;
            return stack.SpeakerEntities;
        }

        public StackEntity GetStack(ushort stackId)
        {
            return this._entityManager.FindStack(stackId);
        }

        public SpeakerEntity GetSpeaker(ushort speakerId)
        {
            return this._entityManager.FindSpeaker(speakerId);
        }

        /// <summary>
        /// Null without a default stack link. LoadPresetData and SavePreset index into this result
        /// directly.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<PresetEntity> GetPresets()
        {
            var stack_link_entity = this._entityManager.DefaultStackLink;
            if (stack_link_entity == null)
                return null;
            return stack_link_entity.PresetEntities;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<GroupingEntity> GetGroupingEntities()
        {
            // Null without a default stack link. Otherwise each call builds a new read-only list,
            // so later changes to the stacks are not reflected in a list already returned.
            var stack_link_entity = this._entityManager.DefaultStackLink;
            if (stack_link_entity == null)
                return null;
            // The grouping of every speaker of the default stack link, stack by stack.
            return stack_link_entity.StackEntities
                .SelectMany(stack => stack.SpeakerEntities)
                .Select(speaker => speaker.GroupingEntity)
                .ToList().AsReadOnly();
        }

        public ApplicationEntity GetApplicationEntity()
        {
            return this._entityManager.ApplicationEntityInstance;
        }

        public ProjectEntity GetProjectEntity()
        {
            return this._entityManager.ProjectEntityInstance;
        }

        //名前に重複があるかどうかをビットフラグで返す
        public int CheckDuplicateName(params string[] names)
        {
            // Bit i is set when names[i] equals any other entry; for example {"A","B","A"} sets
            // bits 0 and 2, giving 5. == compares ordinally, so names differing only in case don't
            // match, while two null entries do.
            int result = 0;
            if (names == null)
                return result;

            // Each pair is compared once (j > i), so an empty or one-entry array returns 0. Index
            // 31 sets the sign bit, and from index 32 on the int shift wraps, because C# masks the
            // shift count.
            for (int i = 0; i < names.Length - 1; i++)
                for (int j = i + 1; j < names.Length; j++)
                    if (names[i] == names[j])
                    {
                        result |= (1 << i);
                        result |= (1 << j);
                    }

            return result;
        }

        /// <summary>
        /// Renames a preset in the default circle's preset manager and returns silently with no
        /// circle or no preset manager. Online, it sends UPLOAD_PRESET_NAME, whose request data
        /// carries only the preset number in attr1.
        /// </summary>
        public void SetPresetName(ushort presetNumber, string name)
        {
            ProjectParameterSection.ProjectParameter param = GetCurrentProjectParameter();
            ProjectParameterSection.CircleInformation circle = param.CircleManager.GetDefaultCircle();
            if (circle == null)
                return;
            if (circle.PresetManager == null)
                return;

            // The system timestamp and IsNeedSystemStore are set before the rename and stay set
            // even if the later send fails.
            param.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
            IsNeedSystemStore = true;

            circle.PresetManager.SetPresetName(presetNumber, name);

            if (!GetIsOnline())
                return;

            {
                lock (this._lockTransaction)
                {
                    var info = this._transactionManager.CreateNewTransactionInformation();
                    info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                    var data = new ControlSpeakerParamTAG()
                    {
                        attr1 = presetNumber,
                        attr2 = 0,
                        attr3 = 0,
                        iattr1 = 0,
                        iattr2 = 0,
                        ulattr = 0,
                    };

                    bool ret = TransactionSpeakers(info, ControlId.UPLOAD_PRESET_NAME, data);
                    if (!ret)
                    {
                        _transactionManager.RemoveTransactionInformation(info.TransactionID);
                        return;
                    }

                    info.IsPrepareComplete = true;
                    this.TransactionStart(info.TransactionID, info.TransactionType);
                }
            }


        }

        #endregion

        #region Request By

        /// <summary>
        /// Sends one control edit to its speaker. AutoMix and the fader kinds go to
        /// RequestByMixerControl. Other kinds map to a sync group index and a device function
        /// index; for example Gain gives group 1 with FUNC_SRD_08_INPUT_GAIN, and Delay gives group
        /// 6.
        /// </summary>
        public bool RequestByControl(ControlEntityBase control)
        {
            if (control == null)
                return false;

            if (control.ControlTypeKind == ControlEntityBase.ControlType.AutoMix ||
                control.ControlTypeKind == ControlEntityBase.ControlType.FaderIn ||
                control.ControlTypeKind == ControlEntityBase.ControlType.FaderOut)
                return RequestByMixerControl(control);

            if (control.Speaker == null)
                return false;

            // An unknown speaker id stops here with false, before the control kind is mapped.
            var spk = GetSpkInformation(control.Speaker.ID);
            if (spk == null)
                return false;

            int group_index = -1;
            ushort function_index = 0xFFFF;
            switch (control.ControlTypeKind)
            {
                case ControlEntityBase.ControlType.Mute:
                    group_index = 0;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_INPUT_MUTE;
                    break;

                case ControlEntityBase.ControlType.Gain:
                    group_index = 1;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_INPUT_GAIN;
                    break;

                case ControlEntityBase.ControlType.Comp:
                    group_index = 4;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_COMP_LIMITTER;
                    break;

                case ControlEntityBase.ControlType.LFComp:
                    group_index = 5;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_LF_COMP_LIMITTER;
                    break;

                case ControlEntityBase.ControlType.HFComp:
                    group_index = 5;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_LF_COMP_LIMITTER;
                    break;

                case ControlEntityBase.ControlType.Xover:
                    group_index = 2;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_XOVER_LPF_HPF;
                    break;

                case ControlEntityBase.ControlType.LpfHpf:
                    group_index = 2;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_XOVER_LPF_HPF;
                    break;

                case ControlEntityBase.ControlType.EQ:
                    group_index = 3;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_EQ;
                    break;

                case ControlEntityBase.ControlType.Delay:
                    group_index = 6;
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_DELAY;
                    break;
            }

            // Kinds with no case above leave group_index at -1 and return false before any sync or
            // send.
            if (group_index < 0)
                return false;

            if (!GetIsOnline())
            {
                // Offline the edit still reaches the speaker's sync group in the project; with no
                // transaction nothing is sent.
                this._groupProcessor.Synchronize(
                    spk,
                    group_index, control.Index, control.Attribute1, null);
                return true;
            }

            // Online, the transaction is started before its request id is added, and it is marked
            // prepared only at the end.
            lock (this._lockTransaction)
            {
                var info = this._transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;
                this.TransactionStart(info.TransactionID, info.TransactionType); // 対象スピーカー送信を含むトランザクション開始

                // The request id is registered on info before the send begins.
                uint request_id = this._transactionManager.GetRequestId();
                info.AddRequestId(request_id);

                // attr1 names the device function and attr2 carries the control's Attribute1
                // value.
                var data = new ControlSpeakerParamTAG()
                {
                    attr1 = function_index,
                    attr2 = control.Attribute1,
                    attr3 = 0,
                    iattr1 = 0,
                    iattr2 = 0,
                    ulattr = 0,
                };

                // The send is started with BeginInvoke and not awaited here, with no callback. It
                // targets the linked speaker id, spk.LinkSpkInformation._spkID, rather than
                // control.Speaker.ID.
                this.ControlSpeakerHandler.BeginInvoke(request_id, spk.LinkSpkInformation._spkID,
                    ControlId.CONTROL_FILTER,
                    data, null, null);

                // Synchronize gets the live transaction here, while the offline branch passes
                // null.
                this._groupProcessor.Synchronize(
                    spk,
                    group_index, control.Index, control.Attribute1, info);

                // Marked prepared only after both the send and the group sync have been issued.
                info.IsPrepareComplete = true;
            }

            return true;
        }
        /// <summary>
        /// Sends an AutoMix or fader edit to the linked speaker of the stack's main speaker.
        /// Offline it returns true without touching anything; unlike RequestByControl, no local
        /// sync happens.
        /// </summary>
        public bool RequestByMixerControl(ControlEntityBase control)
        {
            if (!GetIsOnline())
                return true;
            if (control == null)
                return false;
            if (control.Stack == null)
                return false;

            var stack = GetSpkInformation(control.Stack.MainSpeaker.ID);
            if (stack == null)
                return false;

            ushort function_index = 0xFFFF;
            // FaderIn and FaderOut both send FUNC_SRD_08_MIXER_CONTROL, with the control's
            // Attribute1 and Attribute2 passed in attr2 and attr3.
            switch (control.ControlTypeKind)
            {
                case ControlEntityBase.ControlType.AutoMix:
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_CONTROL_AUTO_MIX;
                    break;

                case ControlEntityBase.ControlType.FaderIn:
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_MIXER_CONTROL;
                    break;

                case ControlEntityBase.ControlType.FaderOut:
                    function_index = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_MIXER_CONTROL;
                    break;
            }

            // Any other kind leaves 0xFFFF and returns false.
            if (function_index == 0xFFFF)
                return false;

            lock (this._lockTransaction)
            {
                var info = this._transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;
                this.TransactionStart(info.TransactionID, info.TransactionType); // 対象スピーカー送信を含むトランザクション開始

                uint request_id = this._transactionManager.GetRequestId();
                info.AddRequestId(request_id);
                // Here IsPrepareComplete is set before the send is started, unlike
                // RequestByControl.
                info.IsPrepareComplete = true;

                var data = new ControlSpeakerParamTAG()
                {
                    attr1 = function_index,
                    attr2 = control.Attribute1,
                    attr3 = control.Attribute2,
                    iattr1 = 0,
                    iattr2 = 0,
                    ulattr = 0,
                };

                this.ControlSpeakerHandler.BeginInvoke(request_id, stack.LinkSpkInformation._spkID,
                    ControlId.CONTROL_FILTER,
                    data, null, null);
            }

            return true;
        }
        /// <summary>
        /// Applies a sync-group edit for a speaker. Synchronized is consulted online or offline,
        /// and value reaches only that call. Its result decides whether a second request is sent.
        /// Offline it returns true right after that call.
        /// </summary>
        public bool RequestBySpeaker(SpeakerEntity spk_entity, int group_index, int value)
        {
            if (spk_entity == null)
                return false;

            var spk = GetSpkInformation(spk_entity.ID);
            if (spk == null)
                return false;

            bool sync = _groupProcessor.Synchronized(spk, group_index, value);

            if (!GetIsOnline())
                return true;

            ushort device_address;
            // _lockSpeakerUnit covers only the id-to-address lookup and is released before
            // _lockTransaction is taken, so the two locks are never held together here.
            lock (this._lockSpeakerUnit)
            {
                device_address = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.SpeakerId2DeviceId(
                    spk_entity.ID);
                // An address of 0xFFFF stops the request with false, after the group processor has
                // already been called.
                if (device_address == 0xFFFF)
                    return false;
            }

            ushort attr1;
            // group_index picks the device function through SyncFilterENUM. Any other value
            // returns false, again after Synchronized has run.
            switch (group_index)
            {
                case (int)Enums.SyncFilterENUM.Mute:
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_INPUT_MUTE;
                    break;
                case (int)Enums.SyncFilterENUM.Gain:
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_INPUT_GAIN;
                    break;
                case (int)Enums.SyncFilterENUM.Pf:
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_XOVER_LPF_HPF;
                    break;
                case (int)Enums.SyncFilterENUM.Eq:
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_EQ;
                    break;
                case (int)Enums.SyncFilterENUM.Comp:
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_COMP_LIMITTER;
                    break;
                case (int)Enums.SyncFilterENUM.Fcomp:
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_LF_COMP_LIMITTER;
                    break;
                case (int)Enums.SyncFilterENUM.Delay:
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_DELAY;
                    break;
                default:
                    return false;
            }

            lock (this._lockTransaction)
            {
                var info = this._transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;
                this.TransactionStart(info.TransactionID, info.TransactionType); // 対象スピーカー送信を含むトランザクション開始

                uint request_id = this._transactionManager.GetRequestId();
                info.AddRequestId(request_id);

                ControlSpeakerParamTAG data = new ControlSpeakerParamTAG();
                data.attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_GROUP_UNLOCK_GET_STATE; // 48
                // The chosen function index is split into two bytes for the first request, high
                // byte in attr2 and low byte in attr3; a function index of 0x0123 would give attr2
                // 0x01 and attr3 0x23.
                data.attr2 = (UInt16)(attr1 >> 8);
                data.attr3 = (UInt16)(attr1 & 0xFF);
                ControlSpeakerHandler.BeginInvoke(request_id, device_address,
                    ControlId.CONTROL_FILTER,
                    data, null, null);

                // Only when Synchronized returned true is a second request sent, with the bare
                // function index in attr1. Each request gets its own id on the same transaction.
                if (sync)
                {
                    request_id = this._transactionManager.GetRequestId();
                    info.AddRequestId(request_id);

                    data = new ControlSpeakerParamTAG();
                    data.attr1 = attr1;
                    ControlSpeakerHandler.BeginInvoke(request_id, device_address,
                        ControlId.CONTROL_FILTER,
                        data, null, null);
                }

                info.IsPrepareComplete = true;
            }

            return true;
        }
        /// <summary>
        /// Sends a mixer-matrix setting to the linked speaker of control.Speaker. attribute1 and
        /// attribute2 are cast to UInt16, which keeps the low 16 bits in the default unchecked
        /// context, so 65537 becomes 1. Offline it returns true with no local change.
        /// </summary>
        public bool RequestByMixerMatrix(ControlEntityBase control, int attribute1, int attribute2)
        {
            if (!GetIsOnline())
                return true;

            if (control == null)
                return false;
            if (control.Speaker == null)
                return false;

            var stack = GetSpkInformation(control.Speaker.ID);
            if (stack == null)
                return false;

            if (!GetIsOnline())
                return true;

            lock (_lockTransaction)
            {
                var info = _transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;
                this.TransactionStart(info.TransactionID, info.TransactionType); // 対象スピーカー送信を含むトランザクション開始

                uint request_id = this._transactionManager.GetRequestId();
                info.AddRequestId(request_id);
                info.IsPrepareComplete = true;

                var data = new ControlSpeakerParamTAG()
                {
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_MIXER_MATRIX,
                    attr2 = (UInt16)attribute1,
                    attr3 = (UInt16)attribute2,
                    iattr1 = 0,
                    iattr2 = 0,
                    ulattr = 0,
                };

                this.ControlSpeakerHandler.BeginInvoke(request_id, stack.LinkSpkInformation._spkID,
                    ControlId.CONTROL_FILTER,
                    data, null, null);
            }

            return true;
        }
        /// <summary>
        /// Raises change notices for CobraNetBitLength and CobraNetLatency, stamps the static
        /// parameters and sets IsNeedStaticStore. Online, it sends FUNC_SRD_08_COBRANET_CONFIG_SET
        /// through CONTROL_STATIC. If TransactionSpeakers fails, the transaction is removed and the
        /// method returns silently, leaving the stamp and store flag set.
        /// </summary>
        public void RequestByCobraNetConfigure()
        {
            //bit lengthとlatencyのエンティティ変更だけ検出しない。
            GetProjectEntity().BeginRaisePropertyChanged(() => GetProjectEntity().CobraNetBitLength);
            GetProjectEntity().BeginRaisePropertyChanged(() => GetProjectEntity().CobraNetLatency);

            // The stamp written here is read back into ulattr, so the device request and the
            // project carry the same value.
            GetCurrentProjectParameter().StaticParameterManager._timeStamp =
                UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
            IsNeedStaticStore = true;

            if (!GetIsOnline())
                return;

            {
                lock (this._lockTransaction) // Live - CobraNet WRITE
                {
                    var info = this._transactionManager.CreateNewTransactionInformation();
                    info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                    var data = new ControlSpeakerParamTAG()
                    {
                        attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_COBRANET_CONFIG_SET,
                        attr2 = 0,
                        attr3 = 0,
                        iattr1 = 0,
                        iattr2 = 0,
                        ulattr = GetCurrentProjectParameter().StaticParameterManager._timeStamp,
                    };

                    bool ret = TransactionSpeakers(info, ControlId.CONTROL_STATIC,
                        data);
                    if (!ret)
                    {
                        _transactionManager.RemoveTransactionInformation(info.TransactionID);
                        return;
                    }

                    info.IsPrepareComplete = true;
                    this.TransactionStart(info.TransactionID, info.TransactionType);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as the CobraNet configuration write, but with
        /// FUNC_SRD_08_POWER_ON_MEMORY_SET and no entity notices. The request data holds only the
        /// timestamp, not the Pom value.
        /// </summary>
        public void RequestByPowerOnMemory()
        {
            GetCurrentProjectParameter().StaticParameterManager._timeStamp =
                UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
            IsNeedStaticStore = true;

            if (!GetIsOnline())
                return;

            {
                lock (this._lockTransaction) // PowerOn Memory WRITE
                {
                    var info = this._transactionManager.CreateNewTransactionInformation();
                    info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                    var data = new ControlSpeakerParamTAG()
                    {
                        attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_POWER_ON_MEMORY_SET,
                        attr2 = 0,
                        attr3 = 0,
                        iattr1 = 0,
                        iattr2 = 0,
                        ulattr = GetCurrentProjectParameter().StaticParameterManager._timeStamp,
                    };

                    bool ret = TransactionSpeakers(info, ControlId.CONTROL_STATIC,
                        data);
                    if (!ret)
                    {
                        _transactionManager.RemoveTransactionInformation(info.TransactionID);
                        return;
                    }

                    info.IsPrepareComplete = true;
                    this.TransactionStart(info.TransactionID, info.TransactionType);
                }
            }
        }

        public bool RequestByBundleName(CobraNetEntityMemberType member,
            CobraNetBundleType type, int index, string name)
        {
            return false;
        }

        public bool RequestByBundleNumber(CobraNetEntityMemberType member,
            CobraNetBundleType type, int index, int number)
        {
            return false;
        }

        public bool RequestByBundleStack(CobraNetEntityMemberType member,
            CobraNetBundleType type, int index, bool isBundled)
        {
            return false;
        }

        /// <summary>
        /// Stamps the static data and sets IsNeedStaticStore before any check, so even a null stack
        /// or an offline call leaves the flag set. Offline, it returns true before the stack is
        /// examined. Online, it sends FUNC_SRD_08_COBRANET_FILTER_SET through CONTROL_STATIC to the
        /// main speaker's linked id, with the stamp in ulattr.
        /// </summary>
        public bool RequestByBundlePrimaryRx(StackEntity stack)
        {
            GetCurrentProjectParameter().StaticParameterManager._timeStamp =
                UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
            IsNeedStaticStore = true;

            if (!GetIsOnline())
                return true;

            if (stack == null)
                return false;
            if (stack.MainSpeaker == null)
                return false;

            var spk = GetSpkInformation(stack.MainSpeaker.ID);
            if (spk == null)
                return false;

            lock (this._lockTransaction)
            {
                var info = this._transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;
                this.TransactionStart(info.TransactionID, info.TransactionType); // 対象スピーカー送信を含むトランザクション開始

                uint request_id = this._transactionManager.GetRequestId();
                info.AddRequestId(request_id);
                info.IsPrepareComplete = true;

                var data = new ControlSpeakerParamTAG()
                {
                    attr1 = (UInt16)DeviceFunctionIndex.FUNC_SRD_08_COBRANET_FILTER_SET,
                    attr2 = 0,
                    attr3 = 0,
                    iattr1 = 0,
                    iattr2 = 0,
                    ulattr = GetCurrentProjectParameter().StaticParameterManager._timeStamp,
                };

                this.ControlSpeakerHandler.BeginInvoke(request_id, spk.LinkSpkInformation._spkID,
                    ControlId.CONTROL_STATIC,
                    data, null, null);
            } // end lock transaction

            return true;
        }

        /// <summary>
        /// Sends the receive setting of one CobraNet channel for a stack; ch is 1-based, 1 to 4. A
        /// null stack or main speaker returns false before anything is stamped.
        /// </summary>
        public bool RequestByBundleRx(StackEntity stack, int ch)
        {
            if (stack == null)
                return false;
            if (stack.MainSpeaker == null)
                return false;

            // Static data is marked for storing only outside preset mode; in preset mode, a filter
            // load is sent with CONTROL_ROUTING instead of a static set.
            if (!stack.IsPresetMode)
            {
                GetCurrentProjectParameter().StaticParameterManager._timeStamp =
                    UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
                IsNeedStaticStore = true;
            }

            // Offline it returns true before ch is checked, so an invalid ch fails only when
            // online.
            if (!GetIsOnline())
                return true;

            var spk = GetSpkInformation(stack.MainSpeaker.ID);
            if (spk == null)
                return false;

            // Preset mode selects both CONTROL_ROUTING and FUNC_SRD_08_COBRANET_FILTER_LOAD;
            // otherwise CONTROL_STATIC and FUNC_SRD_08_COBRANET_FILTER_SET are used.
            UInt16 message_index = !stack.IsPresetMode
                ? ControlId.CONTROL_STATIC
                : ControlId.CONTROL_ROUTING;
            UInt16 function_index = !stack.IsPresetMode
                ? (UInt16)DeviceFunctionIndex.FUNC_SRD_08_COBRANET_FILTER_SET
                : (UInt16)DeviceFunctionIndex.FUNC_SRD_08_COBRANET_FILTER_LOAD;

            ushort i;
            // The channel becomes the 0-based i placed in attr2, so ch 3 sends 2. Any ch outside
            // 1..4 returns false.
            switch (ch)
            {
                case 1:
                    i = 0;
                    break;
                case 2:
                    i = 1;
                    break;
                case 3:
                    i = 2;
                    break;
                case 4:
                    i = 3;
                    break;
                default:
                    return false;
            }

            lock (this._lockTransaction)
            {
                var info = this._transactionManager.CreateNewTransactionInformation();
                info.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;
                this.TransactionStart(info.TransactionID, info.TransactionType); // 対象スピーカー送信を含むトランザクション開始

                uint request_id = this._transactionManager.GetRequestId();
                info.AddRequestId(request_id);
                info.IsPrepareComplete = true;

                // ulattr carries the static timestamp in both modes, including preset mode, where
                // this call did not refresh it.
                var data = new ControlSpeakerParamTAG()
                {
                    attr1 = function_index,
                    attr2 = i,
                    attr3 = 0,
                    iattr1 = 0,
                    iattr2 = 0,
                    ulattr = GetCurrentProjectParameter().StaticParameterManager._timeStamp,
                };

                this.ControlSpeakerHandler.BeginInvoke(request_id, spk.LinkSpkInformation._spkID,
                    message_index,
                    data, null, null);
            } // end lock transaction

            return true;
        }

        #endregion

    }
}
