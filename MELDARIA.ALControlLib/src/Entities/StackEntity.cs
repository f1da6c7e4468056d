/*
 * Models one stack of speakers for the control UI. The constructor creates a fixed set of child
 * entities: CobraNet inputs, faders, level meters, automix, mixer matrix and steering. Speakers
 * are attached later through AddSpeaker. Most status properties are computed on demand from the
 * attached speakers, and each speaker's PropertyChanged is forwarded under the same name so
 * bindings on those aggregates refresh. Name and routing properties read and write the
 * StackInformation found by this stack's ID, choosing by IsPresetMode between the live routing
 * configuration and the preset manager's static one; device-affecting setters notify, mark the
 * project edited and send a request through the main control processor's interface.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

using MELDARIA.CommonLib.Linq;

using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;


namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// Stack単位に対応したEntityのクラスを提供します。
    /// </summary>
    [Serializable]
    public sealed class StackEntity : NotificationEntityBase
    {
        #region 未割り当て
        /// <summary>
        /// 未割り当て時のスタック番号を取得します。
        /// </summary>
        public ushort ID { get; private set; }
        #endregion

        #region プロジェクト情報
        /// <summary>
        /// 親情報を取得します。
        /// </summary>
        public StackLinkEntity Parent { get; private set; }
        #endregion

        #region SpeakerEntity
        /// <summary>
        /// メインスピーカにしているSpeaker情報を取得します。
        /// </summary>
        private SpeakerEntity _mainSpeaker;

        /// <summary>
        /// メインスピーカにしているSpeaker情報を取得します。
        /// </summary>
        public SpeakerEntity MainSpeaker { get { return _mainSpeaker; } }

        /// <summary>
        /// SpeakerEntityMgrを取得します。
        /// </summary>
        private readonly SpeakerEntityManager _speakerManager;

        /// <summary>
        /// スタック配下のSpeakerEntityリストを取得します。
        /// </summary>
        public ReadOnlyCollection<SpeakerEntity> SpeakerEntities { get { return _speakerManager.Collection; } }
        #endregion

        #region FaderEntity
        #region IN
        /// <summary>
        /// FaderIn情報を取得します。
        /// </summary>
        private readonly FaderEntityManager _inFaderManager;

        /// <summary>
        /// スタック配下のFaderIn情報のリストを取得します。
        /// </summary>
        public ReadOnlyCollection<FaderEntity> FaderInEntities { get { return _inFaderManager.Collection; } }
        #endregion

        #region OUT
        /// <summary>
        /// FaderOut情報を取得します。
        /// </summary>
        private readonly FaderEntityManager _outFaderManager;

        /// <summary>
        /// スタック配下のFaderOut情報のリストを取得します。
        /// </summary>
        public ReadOnlyCollection<FaderEntity> FaderOutEntities { get { return _outFaderManager.Collection; } }
        #endregion
        #endregion FaderEntity

        #region LevelStatusEntity
        #region 入力セレクタ
        /// <summary>
        /// 入力セレクタ用のLevelStatus情報を取得します。
        /// </summary>
        private readonly LevelStatusEntityManager _mixerLevelManager;

        /// <summary>
        /// スタック配下の入力セレクタ用LevelStatus情報のリストを取得します。
        /// </summary>
        public ReadOnlyCollection<LevelStatusEntity> InputSelectorLevelStatusEntities { get { return _mixerLevelManager.Collection; } }
        #endregion

        #region AUTOMIX
        /// <summary>
        /// AUTOMIX用のLevelStatus情報を取得します。
        /// </summary>
        private readonly AutomixEntityManager _automixManager;

        /// <summary>
        /// スタック配下のAUTOMIX用LevelStatus情報のリストを取得します。
        /// </summary>
        public ReadOnlyCollection<AutomixEntity> AutomixInEntities { get { return _automixManager.Collection; } }
        #endregion

        #region MIX_OUT
        /// <summary>
        /// MIX_OUT用のLevelStatus情報を取得します。
        /// </summary>
        public LevelStatusEntity LevelStatusMixOut1 { get; private set; }

        /// <summary>
        /// MIX_OUT用のLevelStatus情報を取得します。
        /// </summary>
        public LevelStatusEntity LevelStatusMixOut2 { get; private set; }
        #endregion

        #region Mixer
        /// <summary>
        /// Mixerのレベルメーター用LevelStatus情報を取得します。
        /// </summary>
        private readonly LevelStatusEntityManager _mixerInputLevelManager;

        /// <summary>
        /// スタック配下のMixerのレベルメーター用LevelStatus情報のリストを取得します。
        /// </summary>
        public ReadOnlyCollection<LevelStatusEntity> MixerMeterEntities { get { return _mixerInputLevelManager.Collection; } }
        #endregion
        #endregion LevelStatusEntity

        #region MixerMatrixEntity
        /// <summary>
        /// MixerMatrix情報を取得します。
        /// </summary>
        private readonly MixerMatrixEntityManager _mixerMatrixManager;

        /// <summary>
        /// スタック配下のMixerMatrix情報のリストを取得します。
        /// </summary>
        public ReadOnlyCollection<MixerMatrixEntity> MixerMatrixEntities { get { return _mixerMatrixManager.Collection; } }
        #endregion MixerMatrixEntity

        #region CobraNetInputEntity
        /// <summary>
        /// CobraNetInput情報を取得します。
        /// </summary>
        private readonly CobraNetInputEntityManager _cobraNetInputManager;

        /// <summary>
        /// CobraNetInput情報のリストを取得します。
        /// </summary>
        public ReadOnlyCollection<CobraNetInputEntity> CobraNetInputEntities { get { return _cobraNetInputManager.Collection; } }
        #endregion CobraNetInputEntity

        #region StackInformation
        /// <summary>
        /// StackInformationコレクション内のUnitNameプロパティ情報とのgetter/setterを介したアクセスを提供します。
        /// </summary>
        /// <remarks>
        /// 値が変更された時、BeginRaisePropertyChangedを呼び出します。
        /// </remarks>
        public string Name
        {
            get
            {
                // The backing record is looked up by ID on every access rather than cached, so a
                // stack with no matching StackInformation reads as an empty name.
                var param = GetStackInformation();
                if (param == null)
                {
                    return string.Empty;
                }

                return param._name;
            }
            // Writes go straight into the shared StackInformation record; when the record is
            // missing the value is dropped silently, and an unchanged value raises no
            // notification.
            set
            {
                var param = GetStackInformation();
                if (param == null)
                {
                    return;
                }

                if (param._name == value)
                {
                    return;
                }

                param._name = value;
                BeginRaisePropertyChanged(() => Name);
            }
        }
        #endregion StackInformation

        #region SpeakerEntity
        #region LevelStatus
        /// <summary>
        /// ダッカーの点灯可否を取得します。
        /// </summary>
        /// <remarks>
        /// 本プロパティを示唆するとメインスピーカを示すLevelStatusのデータにアクセスします。
        /// </remarks>
        public bool IsDuckerVisible
        {
            // Ducking state comes only from the main speaker; before SetMainSpeaker has been
            // called this reports false rather than throwing.
            get
            {
                if (_mainSpeaker == null)
                {
                    return false;
                }

                return _mainSpeaker.IsDuck;
            } 
        }
        #endregion LevelStatus

        #region MuteStatus

        /// <summary>
        /// DSPミュート中であるか？を取得します。
        /// </summary>
        public bool IsDspMuteOn
        {
            get
            {
                // True as soon as one attached speaker's MuteEntity reports muting; with no
                // speakers attached it is false.
                return this.SpeakerEntities.Any(spk => spk.MuteEntity.IsMutingOn);
            }
        }
        #endregion MuteStatus

        #region MuteEntity

        /// <summary>
        /// Stack単位でのミュート情報を取得/設定します。
        /// </summary>
        public bool IsMute
        {
            get
            {
                // The stack counts as muted if any one speaker has its stack-mute flag set, so a
                // partially muted stack reads as muted.
                return this.SpeakerEntities.Any(spk => spk.IsStackMute);
            }

            set
            {
                // The setter has no equality check: every assignment rewrites all speakers, raises
                // the notification and sends RequestByMuteStack for this stack, even when the
                // value is unchanged.
                foreach (var spk in SpeakerEntities)
                {
                   spk.IsStackMute = value; 
                }

                BeginRaisePropertyChanged(() => IsMute);

                var core = MainControlProcessor.GetInstance();
                core.Interface.RequestByMuteStack(this);
            }
        }
        #endregion

        #region MuteAllEntity

        /// <summary>
        /// MUTE ALL情報を取得/設定します。
        /// </summary>
        public bool IsMuteAll
        {
            get
            {
                // Like IsMute, this reads true when any speaker has the flag; the setter pushes
                // the value to every speaker but, unlike IsMute, sends no request through the
                // processor interface.
                return this.SpeakerEntities.Any(spk => spk.IsAllMute);
            }

            set
            {
                foreach (var spk in SpeakerEntities)
                {
                    spk.IsAllMute = value; 
                }
                BeginRaisePropertyChanged(() => IsMuteAll);
            }
        }

        #endregion MuteAllEntity

        #region DuckerEntity
        /// <summary>
        /// ダッキングプライオリティ値を取得します。
        /// </summary>
        public int DuckPriority
        {
            get
            {
                // Returns 0 when no main speaker is set, so callers cannot tell a missing main
                // speaker from a real priority of 0.
                if (_mainSpeaker == null)
                {
                    return 0;
                }
                return _mainSpeaker.DuckPriority;
            }
        }
        #endregion DuckerEntity

        /// <summary>
        /// Backing field for IsSelected; the setter and SpeakerPropertyChanged together keep stack
        /// selection and speaker selection mutually exclusive within the parent StackLinkEntity.
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// 画面表示上で当該StackEntityが選択されるか選択解除されるかのステータスを取得/設定します。
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                // Selecting this stack first clears IsSelected on every sibling stack in Parent
                // and on every speaker of every stack, this one included, so afterwards only this
                // stack and no speaker is selected. Parent must be non-null for this path.
                // Clearing a speaker reaches SpeakerPropertyChanged, which only forwards the
                // notification because that speaker is no longer selected. Deselecting skips the
                // loop.
                if (value)
                {
                    foreach (var stack in Parent.StackEntities)
                    {
                        if (stack != this)
                        {
                            stack.IsSelected = false;
                        }

                        foreach (var spk in stack.SpeakerEntities)
                        {
                            spk.IsSelected = false;
                        }
                    }
                }

                _isSelected = value;
                BeginRaisePropertyChanged(() => IsSelected);
            }
        }

        private bool _isSelectedByCobraNet;
        /// <summary>
        /// A separate selection flag with no cross-stack clearing; it only stores the value and
        /// notifies when it changes.
        /// </summary>
        public bool IsSelectedByCobraNet
        {
            get { return _isSelectedByCobraNet; }
            set
            {
                if (_isSelectedByCobraNet == value)
                {
                    return;
                }

                _isSelectedByCobraNet = value;
                BeginRaisePropertyChanged(() => IsSelectedByCobraNet);
            }
        }

        public bool IsLanEnabled
        {
            get
            {
                // All returns true on an empty sequence, so a stack with no speakers reads as
                // LAN-enabled.
                return this.SpeakerEntities.All(speaker => speaker.IsLanEnabled);
            }
        }
        #endregion SpeakerEntity

        #region CobraState
        public CobraState CobraStatus
        {
            get
            {
                // Single requires exactly one speaker flagged IsMain; with none or with more than
                // one it throws InvalidOperationException instead of returning a default.
                var mapState= SpeakerEntities.Where(speaker => speaker.IsMain).Select(speaker => speaker.CobraStatus);
                return mapState.Single();
            }
        }
        #endregion CobraState

        #region CompState

        /// <summary>
        /// Comp情報を取得します。
        /// </summary>
        public CompState CompState
        {
            get
            {
                // Takes the highest CompState among the speakers according to the type's ordering.
                return SpeakerEntities.Max(speaker => speaker.CompState);
            }
        }
        #endregion CompState

        #region LockEntity

        /// <summary>
        /// スタック配下のすべてのスピーカーがロックされているか否かを取得します。
        /// メインスピーカーは除く。
        /// </summary>
        public bool IsLock
        {
            get
            {
                // Main speakers are excluded before checking. The result is true when no remaining
                // speaker has IsLock other than true, which also makes it true for a stack whose
                // only speaker is the main one.
                return SpeakerEntities.Where(speaker => speaker.IsMain != true).Any(speaker => speaker.IsLock != true) == false;
            }
        }
        #endregion LockEntity

        #region LevelEntity
        /// <summary>
        /// LevelStatus情報を取得します。
        /// </summary>
        /// <remarks>
        /// 配下のSpeakerの内、レベルが最大のLevelStatus情報を返却します。
        /// </remarks>
        public int Level
        {
            get
            {
                // Reports the highest speaker level; for example, speakers at 3, 7 and 5 give 7.
                // Max over an empty int sequence throws, so at least one speaker must be attached.
                return SpeakerEntities.Max(speaker => speaker.Level);
            }
        }
        #endregion LevelEntity

        #region FailureEntity
        /// <summary>
        /// Failure情報を取得します。
        /// </summary>
        public bool IsFailure
        {
            get
            {
                // True if any speaker reports a failure; false for a stack with no speakers.
                return SpeakerEntities.Any(speaker => speaker.IsFailure);
            }
        }
        #endregion FailureEntity

        #region CobraNetRouteConfigure
        /// <summary>
        /// BoxNumber1情報を取得/設定します。
        /// </summary>
        public int CobraNetInputBoxNumber1
        {
            // Box numbers 1 to 4 map to bundle slots 0 to 3 of whichever RouteCobraBundleConfigure
            // GetRouteCobraBundleConfigure selects for the current mode, so the same property
            // shows different data after IsPresetMode changes.
            get
            {
                var param = GetRouteCobraBundleConfigure();
                if (param == null)
                {
                    return 0;
                }

                return param.GetBundle(0);
            }
            // The value is narrowed to ushort with no range check, so in the default unchecked
            // context 70000 is stored as 4464 and -1 as 65535. There is no equality check: each
            // assignment notifies, marks the preset or project edited through
            // SetEditByCobraNetRouting, and sends RequestByBundleRx with the 1-based box number.
            set
            {
                var param = GetRouteCobraBundleConfigure();
                if (param == null)
                {
                    return;
                }

                param.SetBundle(0, (ushort)value);
                BeginRaisePropertyChanged(() => CobraNetInputBoxNumber1);

                SetEditByCobraNetRouting();

                var core = MainControlProcessor.GetInstance();
                core.Interface.RequestByBundleRx(this, 1);
            }
        }

        /// <summary>
        /// BoxNumber2情報を取得/設定します。
        /// </summary>
        public int CobraNetInputBoxNumber2
        {
            get
            {
                var param = GetRouteCobraBundleConfigure();
                if (param == null)
                {
                    return 0;
                }

                // Slot 1 backs box number 2; the same fallback of 0 applies when no
                // StackInformation exists.
                return param.GetBundle(1);
            }
            set
            {
                var param = GetRouteCobraBundleConfigure();
                if (param == null)
                {
                    return;
                }

                // Same sequence as box number 1, but this writes slot 1 and passes 2 to
                // RequestByBundleRx; the slot index and the request number stay one apart.
                param.SetBundle(1, (ushort)value);
                BeginRaisePropertyChanged(() => CobraNetInputBoxNumber2);

                SetEditByCobraNetRouting();

                var core = MainControlProcessor.GetInstance();
                core.Interface.RequestByBundleRx(this, 2);
            }
        }

        /// <summary>
        /// BoxNumber3情報を取得/設定します。
        /// </summary>
        public int CobraNetInputBoxNumber3
        {
            get
            {
                var param = GetRouteCobraBundleConfigure();
                if (param == null)
                {
                    return 0;
                }

                return param.GetBundle(2);
            }
            set
            {
                var param = GetRouteCobraBundleConfigure();
                if (param == null)
                {
                    return;
                }

                // Slot 2 pairs with request number 3.
                param.SetBundle(2, (ushort)value);
                BeginRaisePropertyChanged(() => CobraNetInputBoxNumber3);

                SetEditByCobraNetRouting();

                var core = MainControlProcessor.GetInstance();
                core.Interface.RequestByBundleRx(this, 3);
            }
        }

        /// <summary>
        /// BoxNumber4情報を取得/設定します。
        /// </summary>
        public int CobraNetInputBoxNumber4
        {
            get
            {
                var param = GetRouteCobraBundleConfigure();
                if (param == null)
                {
                    return 0;
                }

                return param.GetBundle(3);
            }
            set
            {
                var param = GetRouteCobraBundleConfigure();
                if (param == null)
                {
                    return;
                }

                // Slot 3 pairs with request number 4, the last of the four bundle slots.
                param.SetBundle(3, (ushort)value);
                BeginRaisePropertyChanged(() => CobraNetInputBoxNumber4);

                SetEditByCobraNetRouting();

                var core = MainControlProcessor.GetInstance();
                core.Interface.RequestByBundleRx(this, 4);
            }
        }

        /// <summary>
        /// 各モード情報を取得/設定します。
        /// </summary>
        public bool IsPresetMode
        {
            // The flag comes from IsAdvancedMode of the live RoutingConfigure, whatever the mode.
            // The other routing getters use this value to choose between RoutingConfigure and the
            // preset manager's static configuration.
            get
            {
                var param = GetCurrentRoutingConfigure();
                if (param == null)
                {
                    return false;
                }

                return param.IsAdvancedMode;
            }

            set
            {
                var param = GetCurrentRoutingConfigure();
                if (param == null)
                {
                    return;
                }

                // Returning early on an unchanged value avoids the broad notification sweep and
                // the device request below.
                if (param.IsAdvancedMode == value)
                {
                    return;
                }

                // The flag is written before the notifications because the raised properties,
                // CobraNetOutput and the four box numbers, re-read through getters that now
                // resolve to the other configuration source. The parent's IsAdvancedMode is raised
                // too.
                param.IsAdvancedMode = value;
                BeginRaisePropertyChanged(() => IsPresetMode);
                Parent.BeginRaisePropertyChanged(() => Parent.IsAdvancedMode);

                BeginRaisePropertyChanged(() => CobraNetOutput);

                BeginRaisePropertyChanged(() => CobraNetInputBoxNumber1);
                BeginRaisePropertyChanged(() => CobraNetInputBoxNumber2);
                BeginRaisePropertyChanged(() => CobraNetInputBoxNumber3);
                BeginRaisePropertyChanged(() => CobraNetInputBoxNumber4);

                // Only CobraNet inputs whose source belongs to a stack with this ID are refreshed;
                // this is the same test as QueryCobraNetInputEntities.
                foreach (var input in CobraNetInputEntities.Where(entity => entity.InputSource.Parent.ID == ID))
                {
                    input.BeginRaisePropertyChanged(() => input.InputSource);
                }

                var proj = MainControlProcessor.GetInstance().Interface.GetProjectEntity();
                // Output bundles are filtered by this stack's ID, while every input bundle in the
                // loop below is refreshed without filtering.
                foreach (var bundle in proj.OutputBundles.Where(entity => entity.ID == ID))
                {
                    bundle.BeginRaisePropertyChanged(() => bundle.InputNumber);
                    bundle.BeginRaisePropertyChanged(() => bundle.IsStack1Bundled);
                    bundle.BeginRaisePropertyChanged(() => bundle.IsStack2Bundled);
                    bundle.BeginRaisePropertyChanged(() => bundle.IsStack3Bundled);
                    bundle.BeginRaisePropertyChanged(() => bundle.IsStack4Bundled);
                }

                foreach (var bundle in proj.InputBundles)
                {
                    bundle.BeginRaisePropertyChanged(() => bundle.InputNumber);
                    bundle.BeginRaisePropertyChanged(() => bundle.IsStack1Bundled);
                    bundle.BeginRaisePropertyChanged(() => bundle.IsStack2Bundled);
                    bundle.BeginRaisePropertyChanged(() => bundle.IsStack3Bundled);
                    bundle.BeginRaisePropertyChanged(() => bundle.IsStack4Bundled);
                }

                // After notifying, the new mode is sent to the device side. The preset is then
                // marked edited for a switch in either direction, unlike SetEditByCobraNetRouting,
                // which picks preset or project by mode.
                var core = MainControlProcessor.GetInstance();
                core.Interface.RequestByAdvancedMode(this, value);

                core.Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        #endregion CobraNetRouteConfigure

        #region RouteOutputSelectorConfigure
        /// <summary>
        /// 出力セレクタの情報を取得/設定します。
        /// </summary>
        public CobraNetOutputType CobraNetOutput
        {
            get
            {
                // Reads the selector of the mode-specific configuration; a missing
                // StackInformation reads as Mute.
                var param = GetRouteOutputSletectorConfigure();
                if (param == null)
                {
                    return CobraNetOutputType.Mute;
                }

                var id_cobra_set_info = param.Physical;
                // Physical codes 0 to 4 map to Mute, AnalogIn, MixOut, AnalogInDelay and
                // MixOutDelay; any other code, for example 7, falls back to Mute.
                switch (id_cobra_set_info)
                {
                    case 0:
                        return CobraNetOutputType.Mute;

                    case 1:
                        return CobraNetOutputType.AnalogIn;

                    case 2:
                        return CobraNetOutputType.MixOut;

                    case 3:
                        return CobraNetOutputType.AnalogInDelay;

                    case 4:
                        return CobraNetOutputType.MixOutDelay;

                    default:
                        return CobraNetOutputType.Mute;
                }
            }

            set
            {
                // The setter stores the enum's numeric value directly as the Physical byte,
                // bypassing the switch above. It has no equality check, so each assignment
                // notifies, sends RequestByCobraOutputSelector and then marks the preset or
                // project edited.
                var param = GetRouteOutputSletectorConfigure();
                if (param == null)
                {
                    return;
                }

                param.Physical = (byte)value;
                BeginRaisePropertyChanged(() => CobraNetOutput);

                var core = MainControlProcessor.GetInstance();
                core.Interface.RequestByCobraOutputSelector(this);

                SetEditByCobraNetRouting();
            }
        }

        /// <summary>
        /// スタック出力に扱うCobraNet出力バンドルを取得します。
        /// </summary>
        public CobraNetBundleEntity CobraNetOutputBundle
        {
            get
            {
                // The output bundle is found in the project's output bundle list by this stack's
                // ID, so each stack is paired with the bundle that shares its ID.
                var core = MainControlProcessor.GetInstance();
                var proj = core.Interface.GetProjectEntity();

                return proj._outputCobraBundles.Find(ID);
            }
        }
        #endregion RouteOutputSelectorConfigure

        #region DSP-Input Selector
        /// <summary>
        /// DSP-入力セレクタを取得します。
        /// </summary>
        public DspInputSelectorEntity DspInputSelector { get; private set; }
        #endregion DSP-Input Selector

        /// <summary>
        /// Renaming is allowed only while offline and when the parent does not lock unit-name
        /// changes.
        /// </summary>
        public bool CanChangeName
        {
            get
            {
                if (MainControlProcessor.GetInstance().Interface.GetIsOnline())
                {
                    return false;
                }

                if (IsSecurityLockedChangeUnitName)
                {
                    return false;
                }

                return true;
            }
        }

        public bool CanCopy
        {
            get
            {
                // Copy needs only the offline check, while the paste properties below check more.
                return !MainControlProcessor.GetInstance().Interface.GetIsOnline();
            }
        }

        public bool CanPaste
        {
            get
            {
                // Paste is refused while online or while any speaker reports CanPasteStack as not
                // true. The final decision is left to the processor interface, with true as the
                // second argument here and false in CanBeamSteeringPaste.
                var core = MainControlProcessor.GetInstance();
                if (core.Interface.GetIsOnline())
                {
                    return false;
                }

                var is_in_paste = SpeakerEntities.Any(speaker => speaker.CanPasteStack != true);
                if (is_in_paste)
                {
                    return false;
                }

                return core.Interface.CanPasteStack(ID, true);
            }
        }

        /// <summary>
        /// Same gating as CanPaste, differing only in passing false to CanPasteStack.
        /// </summary>
        public bool CanBeamSteeringPaste
        {
            get
            {
                var core = MainControlProcessor.GetInstance();
                if (core.Interface.GetIsOnline())
                {
                    return false;
                }

                var is_in_paste = SpeakerEntities.Any(speaker => speaker.CanPasteStack != true);
                if (is_in_paste)
                {
                    return false;
                }

                return core.Interface.CanPasteStack(ID, false);
            }
        }

        #region SecurityLock情報
        /// <summary>
        /// 配下のスピーカーのいずれかがFaultInであるか？を取得します。
        /// </summary>
        public bool IsFaultIn
        {
            get
            {
                // True when any speaker is FaultIn; false with no speakers.
                return SpeakerEntities.Any(speaker => speaker.IsFaultIn);
            }
        }

        /// <summary>
        /// ユニット名の変更が禁止されているのか？を知らせる値を取得します。
        /// </summary>
        internal bool IsSecurityLockedChangeUnitName
        {
            get
            {
                // A stack without a parent is treated as unlocked.
                if (Parent == null)
                {
                    return false;
                }

                return Parent.IsSecurityLockedChangeUnitName;
            }
        }
        #endregion

        #region SteeringEnvironmentEntity
        /// <summary>
        /// SteeringEnvironmentEntity情報を取得します。
        /// </summary>
        public SteeringEnvironmentEntity SteeringEnvironment { get; private set; }
        #endregion SteeringEnvironmentEntity

        #region SteeringEntity
        /// <summary>
        /// SteeringEntity情報を取得します。
        /// </summary>
        public SteeringEntity Steering { get; private set; }
        #endregion SteeringEntity

        #region Steering情報変更状況
        /// <summary>
        /// SteeringEntity情報変更状況を取得/設定します。
        /// </summary>
        private bool _isEditedForSteering;
        /// <summary>
        /// Change flag for steering edits; a change is also re-announced through Steering.CanClear
        /// and the project's IsEditedForSteering.
        /// </summary>
        public bool IsEditedForSteering
        {
            get
            {
                return _isEditedForSteering;
            }

            set
            {
                if (_isEditedForSteering == value)
                {
                    return;
                }

                // Notifications fire only on an actual change. Steering must already exist, which
                // the constructor guarantees. The project's IsEditedForSteering is re-raised so
                // bindings on the project-level flag read it again.
                _isEditedForSteering = value;
                BeginRaisePropertyChanged(() => IsEditedForSteering);

                Steering.BeginRaisePropertyChanged(() => Steering.CanClear);

                var proj = MainControlProcessor.GetInstance().Interface.GetProjectEntity();
                proj.BeginRaisePropertyChanged(() => proj.IsEditedForSteering);
            }
        }
        #endregion Steering情報変更状況

        #region オンライン表示情報
        /// <summary>
        /// オンライン状況にあるのか情報を取得します。
        /// </summary>
        public bool IsOnline
        {
            get
            {
                // The stack reads as online as soon as any one speaker is online.
                return SpeakerEntities.Any(speaker => speaker.IsOnline);
            }
        }
        #endregion オンライン表示情報

        /// <summary>
        /// Builds the fixed child structure: four CobraNet inputs D1 to D4, six input and two
        /// output faders indexed from 0, eight input-selector levels, six automix entries, two
        /// mix-out levels, six mixer meters and six matrix rows numbered 0 to 5. Every child
        /// receives this stack as owner. No speakers exist yet, so MainSpeaker stays null, and
        /// aggregates using Max or Single throw until AddSpeaker is called.
        /// </summary>
        public StackEntity(ushort id, StackLinkEntity parent)
        {
            // ID and Parent are assigned before any child is created, so both are already set when
            // each child's constructor receives this stack.
            ID = id;

            Parent = parent;


            // SpeakerEntityMgr初期化
            _mainSpeaker = null;
            _speakerManager = new SpeakerEntityManager();

            // CobraNetInputEntityMgr初期化
            _cobraNetInputManager = new CobraNetInputEntityManager();
            var cnet = new CobraNetInputEntity(InputPoint.D1, this);
            _cobraNetInputManager.Add(cnet);

            cnet = new CobraNetInputEntity(InputPoint.D2, this);
            _cobraNetInputManager.Add(cnet);

            cnet = new CobraNetInputEntity(InputPoint.D3, this);
            _cobraNetInputManager.Add(cnet);

            cnet = new CobraNetInputEntity(InputPoint.D4, this);
            _cobraNetInputManager.Add(cnet);
               
            // FaderInEntityMgr初期化
            _inFaderManager = new FaderEntityManager();
            for (var i = 0; i < 6; i++)
            {
                var fader = new FaderEntity(this, ControlEntityBase.ControlType.FaderIn, i);
                _inFaderManager.Add(fader);
            }

            // FaderOutEntityMgr初期化
            _outFaderManager = new FaderEntityManager();
            for (var i = 0; i < 2; i++)
            {
                var fader = new FaderEntity(this, ControlEntityBase.ControlType.FaderOut, i);
                _outFaderManager.Add(fader);
            }

            // LevelStatus初期化(入力セレクタ)
            _mixerLevelManager = new LevelStatusEntityManager();
            // Input-selector levels are added in a fixed order: Analog1 and 2, CobraNet1 to 4,
            // then MixOut1 and 2.
            var level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.InputSelectorAnalog1);
            _mixerLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.InputSelectorAnalog2);
            _mixerLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.InputSelectorCobraNet1);
            _mixerLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.InputSelectorCobraNet2);
            _mixerLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.InputSelectorCobraNet3);
            _mixerLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.InputSelectorCobraNet4);
            _mixerLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.InputSelectorMixOut1);
            _mixerLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.InputSelectorMixOut2);
            _mixerLevelManager.Add(level);

            // AUTOMIX初期化
            _automixManager = new AutomixEntityManager();
            for (var i = 0; i < 6; i++)
            {
                var automix = new AutomixEntity(this, null, ControlEntityBase.ControlType.AutoMix, i);
                _automixManager.Add(automix);
            }

            // MIXOUT初期化
            LevelStatusMixOut1 = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.MixOut1Level);
            LevelStatusMixOut2 = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.MixOut2Level);

            // MIXER & MIXER_METER初期化
            _mixerInputLevelManager = new LevelStatusEntityManager();
            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.MixerAnalog1);
            _mixerInputLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.MixerAnalog2);
            _mixerInputLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.MixerCobraNet1);
            _mixerInputLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.MixerCobraNet2);
            _mixerInputLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.MixerCobraNet3);
            _mixerInputLevelManager.Add(level);

            level = new LevelStatusEntity(this, null, ControlEntityBase.ControlType.MixerCobraNet4);
            _mixerInputLevelManager.Add(level);

            // MixerMatrixEntity初期化
            _mixerMatrixManager = new MixerMatrixEntityManager();
            // Matrix rows pair an index with its input channel, in the order Analog1, Analog2,
            // CobraNet1 to 4, which matches the order of the mixer meter list above.
            var mixer = new MixerMatrixEntity(this, null, 0, InputChannelType.Analog1);
            _mixerMatrixManager.Add(mixer);

            mixer = new MixerMatrixEntity(this, null, 1, InputChannelType.Analog2);
            _mixerMatrixManager.Add(mixer);

            mixer = new MixerMatrixEntity(this, null, 2, InputChannelType.CobraNet1);
            _mixerMatrixManager.Add(mixer);
            
            mixer = new MixerMatrixEntity(this, null, 3, InputChannelType.CobraNet2);
            _mixerMatrixManager.Add(mixer);
            
            mixer = new MixerMatrixEntity(this, null, 4, InputChannelType.CobraNet3);
            _mixerMatrixManager.Add(mixer);
            
            mixer = new MixerMatrixEntity(this, null, 5, InputChannelType.CobraNet4);
            _mixerMatrixManager.Add(mixer);

            // Dsp-InputSelector
            DspInputSelector = new DspInputSelectorEntity(this);

            // SteeringEnvironmentEntity初期化
            SteeringEnvironment = new SteeringEnvironmentEntity(this);

            // SteeringEntity初期化
            Steering = new SteeringEntity(this);
        }

        #region スピーカーイベント
        /// <summary>
        /// Forwards every speaker property change under the same name, so stack aggregates with
        /// matching names, such as IsMute, Level or IsFailure, refresh when a speaker changes. The
        /// exception is a speaker that has just become selected: this stack then deselects itself
        /// and does not forward. The comparison uses this stack's IsSelected member name, so it
        /// relies on the speaker property having the same name.
        /// </summary>
        private void SpeakerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var speaker = sender as SpeakerEntity;

            var is_selected_name = LinqUtility.GetMemberName(() => IsSelected);
            if (e.PropertyName == is_selected_name && speaker != null)
            {
                if (speaker.IsSelected)
                {
                    IsSelected = false;
                    return;
                }
            }

            BeginRaisePropertyChanged(e.PropertyName);
        }
        #endregion イベント

        /// <summary>
        /// Makes the speaker the source for each child that needs one. Fader, input-selector,
        /// automix, mixer meter and matrix managers get it through SetSpeaker, and the two mix-out
        /// levels through AddSpeakerEntity. No change notification is raised here, so values
        /// derived from MainSpeaker, such as IsDuckerVisible or DuckPriority, are not re-announced.
        /// </summary>
        public void SetMainSpeaker(SpeakerEntity speaker)
        {
            _mainSpeaker = speaker;
            _inFaderManager.SetSpeaker(speaker);
            _outFaderManager.SetSpeaker(speaker);
            _mixerLevelManager.SetSpeaker(speaker);
            _automixManager.SetSpeaker(speaker);
            LevelStatusMixOut1.AddSpeakerEntity(speaker);
            LevelStatusMixOut2.AddSpeakerEntity(speaker);
            _mixerInputLevelManager.SetSpeaker(speaker);
            _mixerMatrixManager.SetSpeaker(speaker);

        }

        /// <summary>
        /// Resolves this stack's persisted parameters by ID from the project parameter's
        /// StackManager on each call. The result may be null, and every caller in this class turns
        /// null into a neutral default.
        /// </summary>
        public StackInformation GetStackInformation()
        {
            var core = MainControlProcessor.GetInstance();
            var param = core.ProjectParameterInterface.Parameter;


            return param.StackManager.ListFind(ID);
        }


        /// <summary>
        /// Registers the speaker and subscribes SpeakerPropertyChanged with +=, so adding the same
        /// speaker twice would forward its events twice. Passing is_main also makes it the main
        /// speaker. The result is always true.
        /// </summary>
        public bool AddSpeaker(SpeakerEntity speaker, bool is_main = false)
        {
            _speakerManager.Add(speaker);
            speaker.PropertyChanged += SpeakerPropertyChanged;
            if (is_main)
            {
                SetMainSpeaker(speaker);
            }

            return true;
        }

        /// <summary>
        /// Lookup by speaker ID is delegated to the speaker manager.
        /// </summary>
        public SpeakerEntity FindSpeaker(ushort id)
        {
            return _speakerManager.Find(id);
        }

        public void SetDelayGrouping(int group_no)
        {
            _speakerManager.SetDelayGrouping(group_no);
        }

        /// <summary>
        /// Always returns the live RoutingConfigure, independent of mode. IsPresetMode reads its
        /// flag from here; routing it through the mode-aware getters below, which call IsPresetMode
        /// themselves, would recurse.
        /// </summary>
        private RoutingConfigure GetCurrentRoutingConfigure()
        {
            var info = GetStackInformation();
            if (info == null)
            {
                return null;
            }

            return info.RoutingManager.RoutingConfigure;
        }

        /// <summary>
        /// Chooses the bundle configuration by mode: the live RoutingConfigure's when IsPresetMode
        /// is true, otherwise the preset manager's RoutingStaticConfigure's. GetStackInformation
        /// runs twice per call, once here and once inside IsPresetMode.
        /// </summary>
        public RouteCobraBundleConfigure GetRouteCobraBundleConfigure()
        {
            var info = GetStackInformation();
            if (info == null)
            {
                return null;
            }

            if (IsPresetMode)
            {
                return info.RoutingManager.RoutingConfigure.RouteCobraBundleConfigure;
            }

            return info.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraBundleConfigure;
        }

        /// <summary>
        /// Same mode selection as GetRouteCobraBundleConfigure, applied to the CobraNet selector
        /// configuration.
        /// </summary>
        internal RouteCobraSelectorConfigure GetRouteCobraSelectorConfigure()
        {
            var info = GetStackInformation();
            if (info == null)
            {
                return null;
            }

            if (IsPresetMode)
            {
                return info.RoutingManager.RoutingConfigure.RouteCobraSelectorConfigure;
            }

            return info.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraSelectorConfigure;
        }

        /// <summary>
        /// Unlike its neighbours, this getter always takes the input selector configuration from
        /// the live RoutingConfigure, whatever the mode.
        /// </summary>
        private RouteInputSelectorConfigure GetRouteInputSelectorConfigure()
        {
            var info = GetStackInformation();
            if (info == null)
            {
                return null;
            }

            return info.RoutingManager.RoutingConfigure.RouteInputSelectorConfigure;
        }

        /// <summary>
        /// Mode-aware like the bundle getter; CobraNetOutput reads and writes through it.
        /// </summary>
        private RouteOutputSletectorConfigure GetRouteOutputSletectorConfigure()
        {
            var info = GetStackInformation();
            if (info == null)
            {
                return null;
            }

            if (IsPresetMode)
            {
                return info.RoutingManager.RoutingConfigure.RouteOutputSletectorConfigure;
            }

            return info.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteOutputSletectorConfigure;
        }

        #region SteeringInformation
        /// <summary>
        /// The steering getters form a chain: manager, then its current information, then
        /// environment parameters or beam entries. Each link returns null as soon as the one before
        /// it is missing.
        /// </summary>
        internal SteeringSimulationManager GetSteeringSimulationManager()
        {
            var info = GetStackInformation();
            if (info == null)
            {
                return null;
            }

            return info.SteeringSimulationManager;
        }

        internal SteeringSimulationInformation GetCurrentSteeringSimulationInformation()
        {
            var smgr = GetSteeringSimulationManager();
            if (smgr == null)
            {
                return null;
            }

            return smgr.CurrentInformation;
        }

        internal SteeringWorkParameter GetSteeringWorkParameter()
        {
            var smgr = GetSteeringSimulationManager();
            if (smgr == null)
            {
                return null;
            }

            return smgr.WorkParameter;
        }

        internal SteeringEnvParameter GetCurrentSteeringEnvParameter()
        {
            var sinfo = GetCurrentSteeringSimulationInformation();
            if (sinfo == null)
            {
                return null;
            }

            return sinfo.EnvInformation;
        }

        /// <summary>
        /// Only indexes 0 and 1 are accepted; for example, index 2 or -1 returns null before any
        /// lookup, so no other index reaches BeamSteeringInfo.
        /// </summary>
        internal BeamSteeringInformation GetCurrentBeamSteeringInformation(int index)
        {
            const int MAX_COUNT_BEAM = 2;

            if (index < 0 || index >= MAX_COUNT_BEAM)
            {
                return null;
            }

            var sinfo = GetCurrentSteeringSimulationInformation();
            if (sinfo == null)
            {
                return null;
            }

            return sinfo.BeamSteeringInfo[index];
        }
        #endregion SteeringInformation

        /// <summary>
        /// スタック単位でレベルpropetyに対する変更通知します。
        /// </summary>
        public void RaiseLevelPropertiesChanged()
        {
            // Re-announces level values top-down: the stack's own Level aggregate, the two mix-out
            // levels, then the input-selector, mixer meter, automix and fader managers.
            BeginRaisePropertyChanged(() => Level);

            LevelStatusMixOut1.BeginRaisePropertyChanged(() => LevelStatusMixOut1.Level);
            LevelStatusMixOut2.BeginRaisePropertyChanged(() => LevelStatusMixOut2.Level);

            _mixerLevelManager.RaiseLevelPropertiesChanged();

            _mixerInputLevelManager.RaiseLevelPropertiesChanged();

            _automixManager.RaiseLevelPropertiesChanged();

            _inFaderManager.RaiseLevelPropertiesChanged();
            _outFaderManager.RaiseLevelPropertiesChanged();
        }

        /// <summary>
        /// Routing edits mark the preset as edited when IsPresetMode is true and the project
        /// otherwise, matching the configuration the mode-aware getters wrote to.
        /// </summary>
        private void SetEditByCobraNetRouting()
        {
            var core = MainControlProcessor.GetInstance();
            var proj = core.Interface.GetProjectEntity();

            if (IsPresetMode)
            {
                proj.IsEditedForPreset = true;
            }
            else
            {
                proj.IsEditedForProject = true;
            }
        }

        //
        // CobraNetBundle Bind Inputs
        //
        /// <summary>
        /// CobraNetInputのクエリ条件
        /// </summary>
        /// <param name="entity">バンドル情報</param>
        private bool QueryCobraNetInputEntities(CobraNetInputEntity entity)
        {
            // Predicate matching a CobraNet input whose source's parent has this stack's ID; the
            // same test appears inline in IsPresetMode.
            return entity.InputSource.Parent.ID == this.ID;
        }

        /// <summary>
        /// CobraNetBundleのクエリ条件
        /// </summary>
        /// <param name="entity">CobraNetInputのバンドル情報</param>
        private bool QueryBundleEntities(CobraNetBundleEntity entity)
        {
            // Predicate matching a bundle that carries this stack's ID, equivalent to the
            // output-bundle filter in IsPresetMode.
            return entity.ID == this.ID;
        }
    }
}
