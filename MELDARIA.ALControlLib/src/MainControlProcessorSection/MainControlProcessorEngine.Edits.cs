/*
 * Runs the engine's edit sessions and a few direct settings. Each Start…Edit method loads one
 * section of the current project parameters into a work-memory copy, binds that copy to an entity
 * interface, and returns the entities the caller edits. The matching End…Edit method does nothing
 * on cancel. On confirm it stores the copy, usually stamps the system timestamp and sets
 * IsNeedSystemStore, queues property-change notifications and, when online, sends the change to
 * the speakers. Speaker sends are built under _lockTransaction as one transaction: a failure
 * removes it, and success marks it prepared and starts it. The user-level and CobraNet latency,
 * bit-length and priority members read or write security and static parameters directly, with no
 * work memory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using MELDARIA.ALControlLib.Common;
using TransactionTypeENUM = MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessorEngine : IMainControlProcessor
    {
        /// <summary>
        /// Maps a device id to its linked speaker and queues change notifications for that
        /// speaker's status properties, for its status child entities and for its parent. Any
        /// exception during the lookups or notifications ends the method silently; calls already
        /// made are not undone.
        /// </summary>
        private void RaiseStatusChanged(ushort deviceId)
        {
            try
            {
                ushort linkSpeakerId;
                
                linkSpeakerId = 
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(deviceId).LinkSpeakerId;

                // The entity lookup uses the linked speaker id taken from the device, not deviceId
                // itself.
                var spkEntity = _entityManager.FindSpeaker(linkSpeakerId);

                var parent = spkEntity.Parent;

                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsLanEnabled);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.CobraStatus);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.CompState);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsLock);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.Level);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsMute);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsStackMute);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsAllMute);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsFailure);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsDuck);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.DuckPriority);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsFaultIn);
                spkEntity.BeginRaisePropertyChanged(() => spkEntity.IsLedOn);

                // Level-related properties are raised through a separate helper, in addition to
                // Level above.
                spkEntity.RaiseLevelPropertiesChanged();

    
                // Each pair and single status entity raises all of its properties, not a chosen
                // subset.
                foreach (var status in spkEntity.StatusPairEntities)
                {
                    status.BeginRaiseAllPropertyChanged();
                }
                foreach (var status in spkEntity.StatusSingleEntities)
                {
                    status.BeginRaiseAllPropertyChanged();
                }
                // The parent's list differs from the speaker's: it adds IsDuckerVisible and
                // IsMuteAll and leaves out IsStackMute, IsAllMute, IsDuck and IsLedOn.
                parent.BeginRaisePropertyChanged(() => parent.IsDuckerVisible);
                parent.BeginRaisePropertyChanged(() => parent.IsMute);
                parent.BeginRaisePropertyChanged(() => parent.IsMuteAll);
                parent.BeginRaisePropertyChanged(() => parent.DuckPriority);
                parent.BeginRaisePropertyChanged(() => parent.IsLanEnabled);
                parent.BeginRaisePropertyChanged(() => parent.CobraStatus);
                parent.BeginRaisePropertyChanged(() => parent.CompState);
                parent.BeginRaisePropertyChanged(() => parent.IsLock);
                parent.BeginRaisePropertyChanged(() => parent.Level);
                parent.BeginRaisePropertyChanged(() => parent.IsFailure);
                parent.BeginRaisePropertyChanged(() => parent.IsFaultIn);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Mode 255 maps to Administrator. Mode 0 and any other value map to Operator, so a mode of
        /// 1 also yields Operator.
        /// </summary>
        public UserLevelType GetCurrentUserLevel()
        {
            switch (_security.CurrentUserMode)
            {
                case 0:
                    return UserLevelType.Operator;
                case 255:
                    return UserLevelType.Administrator;
                default:
                    return UserLevelType.Operator;
            }
        }

        public bool ChangeUser(string password)
        {
            return _security.Administration(password);
        }

        /// <summary>
        /// Returns true whatever happens inside Logout.
        /// </summary>
        public bool LogoutAdministrator()
        {
            _security.Logout();
            return true;
        }


        public void SetAuthorityPassword(string password)
        {
             _security.SetAuthorityPassword(password);
        }

        /// <summary>
        /// The stored byte is cast to the enum without a range check, so a byte with no matching
        /// member comes back as an unnamed enum value.
        /// </summary>
        public CobraNetLatencyKind GetCobraNetLatency()
        {
            var parameter = GetCurrentProjectParameter();
            return
                (CobraNetLatencyKind)parameter.StaticParameterManager.RouteCobraCfg.Latency;
        }

        /// <summary>
        /// Writes straight into the current project parameters. There is no work-memory step, no
        /// timestamp, no IsNeedSystemStore flag and no transaction to the speakers.
        /// </summary>
        public void SetCobraNetLatency(CobraNetLatencyKind latency)
        {
            var parameter = GetCurrentProjectParameter();

            parameter.StaticParameterManager.RouteCobraCfg.Latency = (byte)latency;

        }

        public CobraNetBitLengthKind GetCobraNetBitLength()
        {
            var parameter = GetCurrentProjectParameter();
            return
                (CobraNetBitLengthKind)parameter.StaticParameterManager.RouteCobraCfg.Resolution;
        }

        /// <summary>
        /// Like the latency setter, this writes the resolution byte directly, with no timestamp,
        /// store flag or transaction.
        /// </summary>
        public void SetCobraNetBitLength(CobraNetBitLengthKind bitLength)
        {
            var parameter = GetCurrentProjectParameter();

            parameter.StaticParameterManager.RouteCobraCfg.Resolution = (byte)bitLength;
        }

        public byte[] GetCobraNetPriority()
        {
            var parameter = GetCurrentProjectParameter();
            return
                parameter.StaticParameterManager.RouteCobraCfg.Priority;
        }

        /// <summary>
        /// Array.CopyTo writes from index 0 of the destination. A longer input throws, a shorter
        /// one leaves the remaining entries unchanged, and a null input throws.
        /// </summary>
        public void SetCobraNetPriority(byte[] priority)
        {
            var parameter = GetCurrentProjectParameter();

            priority.CopyTo(parameter.StaticParameterManager.RouteCobraCfg.Priority, 0);
        }


        /// <summary>
        /// Loads the security configuration, together with the speaker manager, into work memory
        /// and binds that copy as WorkMemoryOrigin. The caller then edits through the returned
        /// entity, and EndSecurityEdit later stores or abandons the copy.
        /// </summary>
        public SecurityEntity StartSecurityEdit()
        {
            var parameter = GetCurrentProjectParameter();

            _workMemoryManager.SecurityConfigure.Load(
                parameter.SecurityManager.SecurityConfigure,
                parameter.SpkManager);

 

            _entityManager.SecurityEntityInterface.WorkMemoryOrigin =
                _workMemoryManager.SecurityConfigure;

            return _entityManager.SecurityEntityInterface;

        }

        public bool EndSecurityEdit(bool isOk, bool isEditSystem, bool isEditFilter)
        {
            // The binding is cleared before the isOk check, so the security entity stops pointing
            // at work memory whether the edit is confirmed or cancelled.
            _entityManager.SecurityEntityInterface.WorkMemoryOrigin = null;

            // On cancel nothing is stored or sent, and true is returned.
            if (!isOk)
            {
                return true;
            }

            var parameter = GetCurrentProjectParameter();

            // Only system edits update the timestamp and set IsNeedSystemStore; a filter-only edit
            // goes on with the timestamp unchanged.
            if (isEditSystem)
            {
                parameter.SystemParameterManager.TimeStamp =
                    UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);

                IsNeedSystemStore = true;
            }



            // The work-memory copy is stored for any confirmed edit, before notifications are
            // raised and before anything is sent.
            _workMemoryManager.SecurityConfigure.Store();

            // Exceptions while raising notifications are swallowed, so the online send below still
            // takes place.
            try
            {
                var entity = GetSecurityEntity();

                entity.BeginRaiseAllPropertyChanged();

                // Only speakers in the stacks of the default stack link are told that
                // SecurityFilterEntities changed.
                foreach (var stack in GetStackEntities(_entityManager.DefaultStackLink.ID))
                {
                    foreach (var speaker in stack.SpeakerEntities)
                    {
                        speaker.BeginRaisePropertyChanged(
                            () => speaker.SecurityFilterEntities);
                    }
                }
            }

            catch
            {

            }

            // Offline, the change stays in the local parameters and the method reports success.
            if (!GetIsOnline())
            {
                return true;
            }

            if (isEditSystem)
            {
                TransactionSystemParams(
                    1,
                    parameter.SystemParameterManager.TimeStamp);
              
            }

            if (isEditFilter)
            {
                // The lock keeps this transaction's build, from creation to start, from
                // interleaving with other code that locks _lockTransaction.
                lock (_lockTransaction)
                {
                    // Block ids 1 (MUTE) to 7 (DELAY) are sent in a fixed order, all within one
                    // transaction.
                    var filterIds = new ushort[] {1, 2, 3, 4, 5, 6,7};


                    var transactionInformation = _transactionManager.CreateNewTransactionInformation();

                    transactionInformation.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;

                    foreach (var filterId in filterIds)
                    {
                        // The block id is split big-endian across attr2 (high byte) and attr3 (low
                        // byte). For example, 7 gives attr2 = 0x00 and attr3 = 0x07.
                        var sendParam = new ControlSpeakerParamTAG
                            {
                                attr1 = ControlParameterFormatProcessor.ControlFilterTypeConstant.SECURITY,
                                attr2 = (byte) (filterId >> 8),
                                attr3 = (byte) (filterId & 0xFF)
                            };



                        // Each block is queued as a CONTROL_FILTER item to the speakers under the
                        // same transaction id.
                        var ok = TransactionSpeakers(
                            transactionInformation,
                            ControlId.CONTROL_FILTER,
                            sendParam);

                        // On the first failure the whole transaction is removed, so blocks already
                        // queued are dropped as well. No partial set is left pending.
                        if(!ok)
                        {
                            _transactionManager.RemoveTransactionInformation(
                                transactionInformation.TransactionID);

                            // By this point the work memory is already stored, so false reports
                            // only that the send was abandoned.
                            return false;
                        }

                    }

                    // The transaction is marked prepared and started only after all seven blocks
                    // were queued.
                    transactionInformation.IsPrepareComplete = true;

                    this.TransactionStart(
                        transactionInformation.TransactionID,
                        transactionInformation.TransactionType);
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the log-filtering parameters into work memory and binds the copy as the
        /// collection's Origin. No edit flags are cleared here, unlike the preset and bundle
        /// sessions.
        /// </summary>
        public ReadOnlyCollection<LogFilterEntity> StartOperationLogFilterEdit()
        {
            var parameter = GetCurrentProjectParameter();

            _workMemoryManager.LogConfigure.Load(parameter.LogFilteringParameter);

            _entityManager.LogFilterEntitiesInterface.Origin =
                _workMemoryManager.LogConfigure;

            return _entityManager.LogFilterEntitiesInterface.Collection;
        }
        /// <summary>
        /// On confirm the timestamp and IsNeedSystemStore are set, then the copy is stored. Online,
        /// the system parameters are sent with the new timestamp; the return value is true on every
        /// path.
        /// </summary>
        public bool EndOperationLogFilterEdit(bool Ok)
        {

            if (!Ok)
            {
                return true;
            }

            var parameter = GetCurrentProjectParameter();
            parameter.SystemParameterManager.TimeStamp =
                UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);

            IsNeedSystemStore = true; 

            _workMemoryManager.LogConfigure.Store();

            if (!GetIsOnline())
            {
                return true;
            }


            TransactionSystemParams(
               1,
               parameter.SystemParameterManager.TimeStamp);

            return true;
        }


       

        /// <summary>
        /// Works like the operation-log session, but on the impediment filtering parameters.
        /// </summary>
        public ReadOnlyCollection<ImpedimentFilterEntity> StartImpedimentLogFilterEdit()
        {

            var parameter = GetCurrentProjectParameter();

            _workMemoryManager.ImpedimentConfigure.Load(
                parameter.ImpedimentFilteringParameter);

            _entityManager.ImpedimentFilterEntitiesInterface.Origin =
                _workMemoryManager.ImpedimentConfigure;

            return _entityManager.ImpedimentFilterEntitiesInterface.Collection;

        }

        /// <summary>
        /// Cancel returns true untouched. Confirm stamps the time, sets IsNeedSystemStore, stores
        /// the copy and, when online, sends the system parameters. Every path returns true.
        /// </summary>
        public bool EndImpedimentLogFilterEdit(bool Ok)
        {

            if (!Ok)
            {
                return true;
            }

            var parameter = GetCurrentProjectParameter();
            parameter.SystemParameterManager.TimeStamp =
                UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);

            IsNeedSystemStore = true;

            _workMemoryManager.ImpedimentConfigure.Store();

            if (!GetIsOnline())
            {
                return true;
            }


            TransactionSystemParams(
               1,
               parameter.SystemParameterManager.TimeStamp);

            return true;
        }

        /// <summary>
        /// Returns null, with nothing loaded or bound, when there is no default circle or when it
        /// has no preset manager, so callers must handle null.
        /// </summary>
        public ReadOnlyCollection<PresetEntity> StartPresetNameEdit()
        {
            var parameter = GetCurrentProjectParameter();

            var circle = parameter.CircleManager.GetDefaultCircle();

            if (circle == null)
            {
                return null;
            }

            if (circle.PresetManager == null)
            {
                return null;
            }

            _workMemoryManager.PresetConfigure.Load(circle.PresetManager);

            _entityManager.PresetNameEntitiesInterface.WorkMemoryOrigin =
                _workMemoryManager.PresetConfigure;

            // Edit flags are reset so that EndPresetNameEdit acts only on names changed during
            // this session.
            _entityManager.PresetNameEntitiesInterface.ClearEditFlag();

            return _entityManager.PresetNameEntitiesInterface.Collection;
        }

        public bool EndPresetNameEdit(bool isOk)
        {
            if (!isOk)
            {
                return true;
            }

            // The store runs before the preset lookup, so a null from GetPresets returns false
            // after the names are already stored but before the timestamp and store flag are set.
            _workMemoryManager.PresetConfigure.Store();

            var presetEntities = GetPresets();
            if (presetEntities == null)
            {
                return false;
            }

            var parameter = GetCurrentProjectParameter();

            parameter.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);

            IsNeedSystemStore = true; 


            // Loops over all PRESET_FUNC_LEN slots and notifies Name only for presets flagged as
            // edited. This relies on both presetEntities and IsPresetNameEdit having at least that
            // many entries.
            for (var wk_cnt = 0; wk_cnt < LibConstant.PRESET_FUNC_LEN; wk_cnt++)
            {
                if (_entityManager.PresetNameEntitiesInterface.IsPresetNameEdit[wk_cnt])
                {
                    presetEntities[wk_cnt].
                        BeginRaisePropertyChanged(
                            () => presetEntities[wk_cnt].Name);
                }
            }


            // Offline, the names and timestamp stay local and true is returned.
            if (!GetIsOnline())
            {
                return true;
            }
            // Every edited preset name and then a timestamp update go into one transaction, so the
            // speakers receive them together.
            lock (_lockTransaction)
            {
                var transactionInformation = _transactionManager.CreateNewTransactionInformation();
                transactionInformation.TransactionType = (uint)TransactionTypeENUM.RealTimeCommunicating;


                for (
                    var presetIndex = 0;
                    presetIndex < LibConstant.PRESET_FUNC_LEN;
                    presetIndex++)
                {
                    if (_entityManager.PresetNameEntitiesInterface.IsPresetNameEdit[presetIndex])
                    {

                        // attr1 carries the 1-based preset number. For example, presetIndex 0 is
                        // sent as 1 and presetIndex 4 as 5.
                        var presetSendParam = new ControlSpeakerParamTAG
                        {
                            attr1 = (ushort)(presetIndex + 1)
                        };
                        var presetOk = TransactionSpeakers(
                            transactionInformation,
                            ControlId.UPLOAD_PRESET_NAME,
                            presetSendParam);

                        if (!presetOk)
                        {
                            // Any failed item drops the whole transaction, including names already
                            // queued.
                            _transactionManager.RemoveTransactionInformation(
                                transactionInformation.TransactionID);

                            return false;
                        }
                    }
                }

                if (_entityManager.PresetNameEntitiesInterface
                    .IsPresetNameEdit.Any())
                {
                    // The timestamp sent is the one written above, so the speakers receive the
                    // same value that was stored locally.
                    var systemSendParam = new ControlSpeakerParamTAG
                    {
                        ulattr = GetCurrentProjectParameter().SystemParameterManager.TimeStamp
                    };

                    var systemPramOk = TransactionSpeakers(
                       transactionInformation,
                       ControlId.UPDATE_SYSTEM_TIMESTAMP,
                       systemSendParam);

                    if (!systemPramOk)
                    {
                        _transactionManager.RemoveTransactionInformation(
                            transactionInformation.TransactionID);

                        return false;
                    }

                }



                transactionInformation.IsPrepareComplete = true;

                TransactionStart(
                    transactionInformation.TransactionID,
                    transactionInformation.TransactionType);


              
            }

            return true;

        }

        /// <summary>
        /// Loads the CobraNet manager into work memory, binds it to the bundle entities and clears
        /// their name and number edit flags for a new receive-bundle session.
        /// </summary>
        public ReadOnlyCollection<CobraNetBundleEntity> StartBundleRxEdit()
        {
            var parameter = GetCurrentProjectParameter();

            _workMemoryManager.BundleConfigure.Load(
                parameter.CobraNetManager);

            _entityManager.CobraNetBundleEntitiesInterface.WorkMemoryOrigin =
                _workMemoryManager.BundleConfigure;

            _entityManager.CobraNetBundleEntitiesInterface.ClearEditFlag();

            return _entityManager.CobraNetBundleEntitiesInterface.Collection;
        }

        public bool EndBundleRxEdit(bool isOk)
        {
            if (!isOk)
            {
                return true;
            }

            var entityManager = _entityManager.CobraNetBundleEntitiesInterface;

            // Maps each stack to the input bundle whose input number was edited, so the number can
            // be copied onto that stack after the store.
            var editInputBoxNumber = new Dictionary<StackEntity, CobraNetBundleEntity>();

            for (var index = 0; index < 4; index++)
            {
                // Looks up input bundles numbered 0 to 3. SingleOrDefault throws if two bundles
                // share the same No, and a missing number is skipped.
                var inputEntity = _entityManager.ProjectEntityInstance.InputBundles.SingleOrDefault(m => (m.No == index));

                if ((inputEntity != null) && entityManager.IsNumberEdit[inputEntity.Index])
                {
                    // Dictionary.Add throws if two edited bundles return the same stack from
                    // GetStack.
                    editInputBoxNumber.Add(inputEntity.GetStack(index), inputEntity);
                }
            }

            _workMemoryManager.BundleConfigure.Store();

            foreach (var item in editInputBoxNumber)
            {

                // The stack's CobraNetInputBoxNumber1 takes the bundle's stored InputNumber. The
                // four stack flags are then re-raised because the bundling shown for each stack
                // may have changed.
                item.Key.CobraNetInputBoxNumber1 = item.Value.InputNumber;

                item.Value.BeginRaisePropertyChanged(
                    () => item.Value.IsStack1Bundled);
                item.Value.BeginRaisePropertyChanged(
                    () => item.Value.IsStack2Bundled);
                item.Value.BeginRaisePropertyChanged(
                    () => item.Value.IsStack3Bundled);
                item.Value.BeginRaisePropertyChanged(
                    () => item.Value.IsStack4Bundled);

            }

            // Collects the numbers of input bundles whose name or number was edited. A set counts
            // a bundle edited both ways once; for example, bundle 2 with both flags set yields
            // {2}.
            var editBundles = new HashSet<byte>();

            foreach (var inputEntity in _entityManager.ProjectEntityInstance.InputBundles)
            {
                if (entityManager.IsNameEdit[inputEntity.Index])
                {
                    editBundles.Add((byte)inputEntity.No);

                    inputEntity.BeginRaisePropertyChanged(
                        () =>
                        inputEntity.BundleName);
                }
                if (entityManager.IsNumberEdit[inputEntity.Index])
                {
                    editBundles.Add((byte)inputEntity.No);

                    inputEntity.BeginRaisePropertyChanged(
                        () => inputEntity.InputNumber);
                }
            }

            // Every output bundle re-raises its four stack flags, whether or not it was edited.
            foreach (var outputEntity in _entityManager.ProjectEntityInstance.OutputBundles)
            {

                outputEntity.BeginRaisePropertyChanged(
                   () => outputEntity.IsStack1Bundled);
                outputEntity.BeginRaisePropertyChanged(
                   () => outputEntity.IsStack2Bundled);
                outputEntity.BeginRaisePropertyChanged(
                   () => outputEntity.IsStack3Bundled);
                outputEntity.BeginRaisePropertyChanged(
                   () => outputEntity.IsStack4Bundled);

            }

            var parameter = GetCurrentProjectParameter();

            parameter.SystemParameterManager.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);

            IsNeedSystemStore = true; 

            // Offline, the edit stays local after the timestamp and store flag are set.
            if (!GetIsOnline())
            {
                return true;
            }


            // Sends only the edited bundles plus the new timestamp. An empty set is passed through
            // to TransactionBundle unchanged.
            TransactionBundle(editBundles, parameter.SystemParameterManager.TimeStamp);

            return true;
        }

        /// <summary>
        /// Loads the stack manager into work memory for transmit-bundle editing, binds it to the
        /// CobraNet output entities, clears their edit flags and returns their collection.
        /// </summary>
        public ReadOnlyCollection<CobraNetOutputEntity> StartBundleTxEdit()
        {
            var parameter = GetCurrentProjectParameter();

            _workMemoryManager.CobraOutputConfigure.Load(
                parameter.StackManager);


            _entityManager.CobraOutputEntitiesInterface.WorkMemoryOrigin =
                _workMemoryManager.CobraOutputConfigure;

            _entityManager.CobraOutputEntitiesInterface.ClearEditFlag();

            return
                  _entityManager.CobraOutputEntitiesInterface.Collection;
        }

      
    }
}
