/*
 * Presents one mixer channel's automix filter, gate and ducker settings, and its gate status, as
 * properties of a control entity. Each settings property gets the route mixer configuration from
 * the base, turns Attribute1 into a channel index with GetChIndex, and reads or writes that slot
 * of the matching Param array. If the configuration or index is missing, getters return the values
 * in Constant and setters change nothing. A successful write raises a property-changed
 * notification and marks the project as edited for preset; SetDefault and Copy do the same for all
 * three settings groups at once.
 */
using System;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;


namespace MELDARIA.ALControlLib.Entities
{
    [Serializable]
    public sealed class AutomixEntity : ControlEntityBase
    {
        /// <summary>
        /// Values the getters return when no route mixer configuration or channel slot is found.
        /// </summary>
        public class Constant
        {
            public const bool AUTOMIX_FILTER_DEFAULT = false;
            public const short GATE_THRESH_DEFAULT = -40;
            public const short GATE_HYSTERSIS_DEFAULT = 0;
            public const short GATE_DEPTH_DEFAULT = -20;
            public const byte GATE_HOLD_DEFAULT = 0;
            public const byte GATE_ATACK_DEFAULT = 0;
            public const byte GATE_RELEASE_DEFAULT = 0;
            public const bool GATE_USE_DEFAULT = false;
            public const float GATE_RMS_DEFAULT = 0;
            public const float GATE_REDUCTION_DEFAULT = 0;
            public const bool GATE_CLOSE_DEFAULT = false;
            public const short DUCKER_THRESH_DEFAULT = -40;
            public const short DUCKER_PRIORITY_DEFAULT = 0;
            public const short DUCKER_DEPTH_DEFAULT = -20;
            public const byte DUCKER_ATACK_DEFAULT = 0;
            public const byte DUCKER_RELEASE_DEFAULT = 0;
            public const bool DUCKER_USE_DEFAULT= false;
        }
        public UInt16 ID { get; set; }

        /* Gate 関連 */
        private readonly object _syncGateThresh = new object();
        /// <summary>
        /// Gate threshold of this channel, stored as a short. Every settings property uses the same
        /// lookup, configuration first and then channel index, and each property has its own lock
        /// object, so two different properties can be read or written at the same time.
        /// </summary>
        public int GateThresh
        {
            get
            {
                // The lock covers both the lookup and the read, so a concurrent set of this same
                // property is seen either fully before or fully after the read.
                lock (_syncGateThresh)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.GATE_THRESH_DEFAULT;
                    }

                    // GetChIndex maps Attribute1 to the slot used in every Param array of the
                    // configuration; INDEX_INVALID means this channel has no slot.
                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.GATE_THRESH_DEFAULT;
                    }

                    return config.MixerGateConfigure.Param[index]._thresh;
                }
            }
            set
            {
                // The early returns inside this lock skip both the notification and the edited
                // flag below, so a write that finds no slot leaves no trace.
                lock (_syncGateThresh)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    // The cast is unchecked by default, so an int outside the short range wraps:
                    // 40000 is stored as -25536.
                    config.MixerGateConfigure.Param[index]._thresh = (short)value;
                }

                // Runs after the lock is released and is raised even when the new value equals the
                // old one.
                BeginRaisePropertyChanged(() => GateThresh);

                // Marks the whole project as changed for preset purposes, reached through the main
                // control singleton.
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncGateHysteresis = new object();
        /// <summary>
        /// Gate hysteresis, stored as a short in the _hystersis field, with the same lookup, lock,
        /// wrap and notification path as GateThresh.
        /// </summary>
        public int GateHysteresis
        {
            get
            {
                lock (_syncGateHysteresis)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.GATE_HYSTERSIS_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.GATE_HYSTERSIS_DEFAULT;
                    }

                    return config.MixerGateConfigure.Param[index]._hystersis;
                }
            }
            set
            {
                lock (_syncGateHysteresis)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerGateConfigure.Param[index]._hystersis = (short)value;
                }

                BeginRaisePropertyChanged(() => GateHysteresis);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncGateDepth = new object();
        /// <summary>
        /// Gate depth, stored as a short; the ducker keeps a separate _depth field in its own
        /// settings group, reached through DuckerDepth.
        /// </summary>
        public int GateDepth
        {
            get
            {
                lock (_syncGateDepth)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.GATE_DEPTH_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.GATE_DEPTH_DEFAULT;
                    }

                    return config.MixerGateConfigure.Param[index]._depth;
                }
            }
            set
            {
                lock (_syncGateDepth)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerGateConfigure.Param[index]._depth = (short)value;
                }

                BeginRaisePropertyChanged(() => GateDepth);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncGateHold = new object();
        /// <summary>
        /// Gate hold, stored as a byte, so only 0 to 255 survive the setter.
        /// </summary>
        public int GateHold
        {
            get
            {
                lock (_syncGateHold)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.GATE_HOLD_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.GATE_HOLD_DEFAULT;
                    }

                    return config.MixerGateConfigure.Param[index]._hold;
                }
            }
            set
            {
                lock (_syncGateHold)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    // The byte cast keeps the low 8 bits: 256 is stored as 0 and -1 as 255.
                    config.MixerGateConfigure.Param[index]._hold = (byte)value;
                }

                BeginRaisePropertyChanged(() => GateHold);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncGateAttack = new object();
        /// <summary>
        /// Gate attack, byte-sized like GateHold and wrapping out-of-range values in the same way.
        /// </summary>
        public int GateAttack
        {
            get
            {
                lock (_syncGateAttack)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.GATE_ATACK_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.GATE_ATACK_DEFAULT;
                    }

                    return config.MixerGateConfigure.Param[index]._atack;
                }
            }
            set
            {
                lock (_syncGateAttack)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }
                    
                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerGateConfigure.Param[index]._atack = (byte)value;
                }

                BeginRaisePropertyChanged(() => GateAttack);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncGateRelease = new object();
        /// <summary>
        /// Gate release, byte-sized, with the same lookup, lock and notification path as the other
        /// gate settings.
        /// </summary>
        public int GateRelease
        {
            get
            {
                lock (_syncGateRelease)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.GATE_RELEASE_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.GATE_RELEASE_DEFAULT;
                    }

                    return config.MixerGateConfigure.Param[index]._release;
                }
            }
            set
            {
                lock (_syncGateRelease)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerGateConfigure.Param[index]._release = (byte)value;
                }

                BeginRaisePropertyChanged(() => GateRelease);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncIsGateOn = new object();
        /// <summary>
        /// Turns the byte _use flag into a bool. The getter reports true only for exactly 1, so a
        /// stored value such as 2 reads as off, and the setter writes only 1 or 0.
        /// </summary>
        public bool IsGateOn
        {
            get
            {
                lock (_syncIsGateOn)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.GATE_USE_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.GATE_USE_DEFAULT;
                    }

                    return (config.MixerGateConfigure.Param[index]._use == 1);
                }
            }
            set
            {
                lock (_syncIsGateOn)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerGateConfigure.Param[index]._use = (byte)(value ? 1 : 0);
                }

                BeginRaisePropertyChanged(() => IsGateOn);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncIsGateVoiceOn = new object();
        /// <summary>
        /// Unlike the other gate properties, this one is stored in the automix settings group, in
        /// its _filter byte, and falls back to AUTOMIX_FILTER_DEFAULT; it maps between bool and
        /// byte in the same way as IsGateOn.
        /// </summary>
        public bool IsGateVoiceOn
        {
            get
            {
                lock (_syncIsGateVoiceOn)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.AUTOMIX_FILTER_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.AUTOMIX_FILTER_DEFAULT;
                    }

                    return (config.MixerAutoMixConfigure.Param[index]._filter == 1);
                }
            }
            set
            {
                lock (_syncIsGateVoiceOn)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerAutoMixConfigure.Param[index]._filter = (byte)(value ? 1 : 0);
                }

                BeginRaisePropertyChanged(() => IsGateVoiceOn);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncGateClose = new object();
        /// <summary>
        /// Read-only status taken from the speaker unit information instead of the route mixer
        /// configuration. It is true only when the status byte _gateClose is 1, so it reads false
        /// when no status slot exists, because GetGateStatus then returns a zeroed tag.
        /// </summary>
        public bool GateClose
        {
            get
            {
                bool res;
                SpeakerGateStatus.GateStatusTAG tag;

                lock (_syncGateClose)
                {
                    // The tag is fetched and read while the lock is held, and only the bool result
                    // leaves the lock.
                    tag = this.GetGateStatus();

                    res = (1 == tag._gateClose);
                }

                return res;
            }
        }
        private readonly object _syncGateInputLevel = new object();
        private readonly object _syncGateOutputLevel = new object();
        private readonly object _syncGateRmsLevel = new object();
        /// <summary>
        /// RMS value from this channel's gate status, with _arithmetricValue cast to int; 0 when no
        /// status slot exists.
        /// </summary>
        public int GateRmsLevel
        {
            get
            {
                int lvl;
                SpeakerGateStatus.GateStatusTAG tag;

                lock (_syncGateRmsLevel)
                {
                    tag = this.GetGateStatus();

                    lvl = (int)tag._rms._arithmetricValue;
                }
                
                return lvl;
            }
        }
        /// <summary>
        /// Gate reduction value cast to int, or 0 without a status slot. It locks on the same
        /// object as GateRmsLevel, so reads of these two properties exclude each other.
        /// </summary>
        public int GateReductionLevel
        {
            get
            {
                int lvl;
                SpeakerGateStatus.GateStatusTAG tag;

                lock (_syncGateRmsLevel)
                {
                    tag = this.GetGateStatus();

                    lvl = (int)tag._reduction._arithmetricValue;
                }
                
                return lvl;
            }
        }

        /* Ducker 関連 */
        private readonly object _syncDuckerPriority = new object();
        /// <summary>
        /// Ducker settings follow the same pattern as the gate ones but are stored in
        /// MixerDuckerConfigure. Priority is stored as a short, so out-of-range ints wrap as in
        /// GateThresh.
        /// </summary>
        public int DuckerPriority
        {
            get 
            {
                lock (_syncDuckerPriority)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.DUCKER_THRESH_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.DUCKER_THRESH_DEFAULT;
                    }

                    return config.MixerDuckerConfigure.Param[index]._priority;
                }
            }
            set
            {
                lock (_syncDuckerPriority)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerDuckerConfigure.Param[index]._priority = (short)value;
                }
                
                BeginRaisePropertyChanged(() => DuckerPriority);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
           
            }
        }
        private readonly object _syncDuckerDepth = new object();
        /// <summary>
        /// Ducker depth, stored as a short in the ducker group's own _depth field, separate from
        /// GateDepth; falls back to -20 when no slot is found.
        /// </summary>
        public int DuckerDepth
        {
            get
            {
                lock (_syncDuckerDepth)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.DUCKER_DEPTH_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.DUCKER_DEPTH_DEFAULT;
                    }

                    return config.MixerDuckerConfigure.Param[index]._depth;
                }
            }
            set
            {
                lock (_syncDuckerDepth)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerDuckerConfigure.Param[index]._depth = (short)value;
                }

                BeginRaisePropertyChanged(() => DuckerDepth);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncDuckerAttack = new object();
        /// <summary>
        /// Ducker attack, byte-sized, so values wrap to their low 8 bits as in GateAttack.
        /// </summary>
        public int DuckerAttack
        {
            get
            {
                lock (_syncDuckerAttack)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.DUCKER_ATACK_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.DUCKER_ATACK_DEFAULT;
                    }

                    return config.MixerDuckerConfigure.Param[index]._atack;
                }
            }
            set
            {
                lock (_syncDuckerAttack)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerDuckerConfigure.Param[index]._atack = (byte)value;
                }

                BeginRaisePropertyChanged(() => DuckerAttack);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncDuckerRelease = new object();
        /// <summary>
        /// Ducker release, byte-sized, with the same lookup, lock and notification path as the
        /// other ducker settings.
        /// </summary>
        public int DuckerRelease
        {
            get
            {
                lock (_syncDuckerRelease)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.DUCKER_RELEASE_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.DUCKER_RELEASE_DEFAULT;
                    }

                    return config.MixerDuckerConfigure.Param[index]._release;

                }
            }
            set
            {
                lock (_syncDuckerRelease)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerDuckerConfigure.Param[index]._release = (byte)value;
                }

                BeginRaisePropertyChanged(() => DuckerRelease);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        private readonly object _syncIsDuckerOn = new object();
        /// <summary>
        /// Ducker _use byte mapped to bool as in IsGateOn: it reads true only for 1 and writes only
        /// 1 or 0.
        /// </summary>
        public bool IsDuckerOn
        {
            get
            {
                lock (_syncIsDuckerOn)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return Constant.DUCKER_USE_DEFAULT;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return Constant.DUCKER_USE_DEFAULT;
                    }
 
                    return (config.MixerDuckerConfigure.Param[index]._use == 1);
                }
            }
            set
            {
                lock (_syncIsDuckerOn)
                {
                    var config = GetRouteMixerConfigure();
                    if (config == null)
                    {
                        return;
                    }

                    int index = config.GetChIndex(Attribute1);
                    if (index == ProjectParameterSection.RouteMixerConfigure.Constant.INDEX_INVALID)
                    {
                        return;
                    }

                    config.MixerDuckerConfigure.Param[index]._use = (byte)(value ? 1: 0);

                }

                BeginRaisePropertyChanged(() => IsDuckerOn);

                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
            
        }

        /// <summary>
        /// Passes straight to the base without setting Attribute1, so the channel lookups use
        /// whatever value the base leaves there.
        /// </summary>
        internal AutomixEntity(StackEntity stack, ControlType controlType, int index)
            : base(stack, controlType, index)
        {

        }
        /// <summary>
        /// Takes the speaker entity as well and derives Attribute1 as index + 1, so index 0 looks
        /// up attribute 1; the byte cast turns index 255 into 0.
        /// </summary>
        internal AutomixEntity(StackEntity stack, SpeakerEntity speaker, ControlType controlType, int index)
            :base(stack, speaker, controlType, index)
        {
            this.Attribute1 = (byte)(index + 1);
        }
        /// <summary>
        /// Returns the automix settings group, or null when no route mixer configuration is found.
        /// </summary>
        private ProjectParameterSection.MixerAutoMixConfigure GetMixerAutoMixConfigure()
        {
            ProjectParameterSection.RouteMixerConfigure config = GetRouteMixerConfigure();
            if (config == null)
            {
                return null;
            }

            return config.MixerAutoMixConfigure;
        }
        /// <summary>
        /// Gate settings group, or null under the same rule as the automix helper.
        /// </summary>
        private ProjectParameterSection.MixerGateConfigure GetMixerGateConfigure()
        {
            ProjectParameterSection.RouteMixerConfigure config = GetRouteMixerConfigure();
            if (config == null)
            {
                return null;
            }

            return config.MixerGateConfigure;
        }
        /// <summary>
        /// Ducker settings group, or null under the same rule as the automix helper.
        /// </summary>
        private ProjectParameterSection.MixerDuckerConfigure GetMixerDuckerConfigure()
        {
            ProjectParameterSection.RouteMixerConfigure config = GetRouteMixerConfigure();
            if (config == null)
            {
                return null;
            }

            return config.MixerDuckerConfigure;
        }
        /// <summary>
        /// Builds a zeroed status tag as the fallback, then looks up the speaker unit information
        /// and this channel's status slot. A null unit or an index of -1 returns the zeroed tag;
        /// otherwise the stored Status entry is returned.
        /// </summary>
        private SpeakerGateStatus.GateStatusTAG GetGateStatus()
        {
            // デフォルト値.
            SpeakerGateStatus.GateStatusTAG tag = new SpeakerGateStatus.GateStatusTAG();
            tag._rms._arithmetricValue = 0;
            tag._rms._rawValue = 0;
            tag._reduction._arithmetricValue = 0;
            tag._reduction._rawValue = 0;
            tag._gateClose = 0;
            
            SpeakerUnitProcessorSection.SpeakerUnitInformation unit_info = this.GetSpeakerUnitInformation();
            if (unit_info == null)
            {
                return tag;
            }

            // GetIndex is keyed on Attribute1, the same key GetChIndex uses for the settings
            // groups.
            var index = unit_info.GateStatus.GetIndex(Attribute1);
            if (index == -1)
            {
                return tag;
            }

            return unit_info.GateStatus.Status[index];
        }
        
        /// <summary>
        /// Resets this channel's slot in all three settings groups, then raises a single
        /// notification for all properties and marks the project as edited. Without a route mixer
        /// configuration it returns before touching anything, including the edited flag.
        /// </summary>
        public void SetDefault()
        {
            var config = GetRouteMixerConfigure();
            if(config == null)
            {
                return;
            }
            int index = config.GetChIndex(Attribute1);

            // All three groups are reset before the notification is raised, so listeners that read
            // the properties in response see the default values.
            config.MixerAutoMixConfigure.SetDefault(index);
            config.MixerGateConfigure.SetDefault(index);
            config.MixerDuckerConfigure.SetDefault(index);

            BeginRaiseAllPropertyChanged();

            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
        }
        /// <summary>
        /// Copies this channel's slot from a group of automix, gate and ducker settings. Returns
        /// false, with no change and no notification, when the group is null or no route mixer
        /// configuration exists; returns true once all three groups are copied and listeners are
        /// notified.
        /// </summary>
        public bool Copy(AutoMixConfigureGroup configGroup)
        {
            if(configGroup == null)
            {
                return false;
            }

            var config = GetRouteMixerConfigure();
            if(config == null)
            {
                return false;
            }
            int index = config.GetChIndex(Attribute1);

            // Each Copy call takes the source settings group and this channel's index. All three
            // run before BeginRaiseAllPropertyChanged, so the notification reflects the copied
            // values.
            config.MixerAutoMixConfigure.Copy(configGroup.MixerAutoMixConfigure, index);
            config.MixerGateConfigure.Copy(configGroup.MixerGateConfigure, index);
            config.MixerDuckerConfigure.Copy(configGroup.MixerDuckerConfigure, index);

            BeginRaiseAllPropertyChanged();

            // Set after notifying, in the same order as the property setters.
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;

            return true;
        }
    }
}
