/*
 * Presents one mixer fader channel of a stack as a bindable entity whose values live in the
 * stack's routing configuration, not in the object itself. Fader and IsFaderOn resolve the shared
 * MixerFaderConfigure through GetMixerFaderConfigure. They find the channel slot with
 * GetChIndex(Attribute1, Attribute2) and then read or write that slot's entry in Param. Successful
 * setters, SetDefault and Copy then raise change notifications and mark the project as edited for
 * presets. Level reads meter data from the owning stack instead. Attribute1 and Attribute2
 * identify the channel and are fixed by the constructor from the control type and index.
 */
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Entities
{
    [System.Serializable]
    public sealed class FaderEntity : ControlEntityBase
    {
        /// <summary>
        /// Default field values for the fallback configuration that GetMixerFaderCfg returns when
        /// the channel has no slot.
        /// </summary>
        public class Constant
        {
            public const byte GROUP_DEFAULT = 0;
            public const short FADER_DEFAULT = 0;
            public const short GRTRIM_DEFAULT = 0;
            public const byte USE_DEFAULT = 1;
        }
        public ushort ID { get; set; }
        /// <summary>
        /// Reads 0 (FADER_DEFAULT) when there is no configuration or no slot. The setter does
        /// nothing in those cases, raising no notification and setting no edit flag. The stored
        /// value is narrowed to short by the cast.
        /// </summary>
        public int Fader
        {
            get
            {
                Common.MixerFaderCfgTAG cfg;
                lock (_syncFader)
                {
                    cfg = GetMixerFaderCfg();
                    return cfg._fader;
                }
            }
            set
            {
                MixerFaderConfigure mixer_config;
                int index;
                lock (_syncFader)
                {
                    mixer_config = GetMixerFaderConfigure();
                    if (mixer_config == null)
                    {
                        return;
                    }

                    index = mixer_config.GetChIndex(Attribute1, Attribute2);
                    if (index == -1)
                    {
                        return;
                    }

                    // Only the write to the shared parameter entry happens under the lock.
                    mixer_config.Param[index]._fader = (short)value;
                }

                // Reached only after a successful write, so the notification and the preset edit
                // flag are never raised for a channel that has no slot.
                BeginRaisePropertyChanged(()=> Fader);
                MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// Only a stored _use of 1 reads as on. Because USE_DEFAULT is 1, a channel without
        /// configuration or slot reads as on. The setter stores 1 for true and 0 for false, with
        /// the same early returns as Fader.
        /// </summary>
        public bool IsFaderOn
        {
            get
            {
                Common.MixerFaderCfgTAG cfg;
                lock (_syncIsFaderOn)
                {
                    cfg = GetMixerFaderCfg();
                    return cfg._use == 1;
                }
            }
            set
            {
                MixerFaderConfigure mixer_config;
                int index;
                lock (_syncIsFaderOn)
                {
                    mixer_config = GetMixerFaderConfigure();
                    if (mixer_config == null)
                    {
                        return;
                    }

                    index = mixer_config.GetChIndex(Attribute1, Attribute2);
                    if (index == -1)
                    {
                        return;
                    }

                    mixer_config.Param[index]._use = value == true ? (byte)1 : (byte)0;
                }

                BeginRaisePropertyChanged(()=> IsFaderOn);
                MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// Read-only meter value. Returns the application's LevelMeterMin when there is no stack,
        /// when the area is neither matrix input nor matrix output, or when no matching meter
        /// entity exists.
        /// </summary>
        public int Level
        {
            get
            {
                lock (_syncLevel)
                {
                    if (Stack == null)
                    {
                        return MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetApplicationEntity().LevelMeterMin;
                    }

                    LevelStatusEntity level_status = null;
                    switch ((Common.Enums.RouteChannelAreaENUM)Attribute1)
                    {
                        case Common.Enums.RouteChannelAreaENUM.MatrixInput:
                            {
                                byte level_area;
                                byte channel;
                                // Input channels 1 and 2 map to meter area 0 with the same channel
                                // number. Channel 3 and above map to area 1, renumbered from 1.
                                // For example, Attribute2 = 4 gives area 1, channel 2.
                                if (Attribute2 <= 2)
                                {
                                    level_area = 0;
                                    channel = Attribute2;
                                }
                                else
                                {
                                    level_area = 1;
                                    channel = (byte)(Attribute2 - 2);
                                }

                                // SingleOrDefault returns null when nothing matches and throws if
                                // more than one meter entity has the same area and channel.
                                level_status = Stack.MixerMeterEntities.SingleOrDefault((item) =>
                                {
                                    return item.Attribute1 == level_area && item.Attribute2 == channel;
                                });
                            }
                            break;
                        case Common.Enums.RouteChannelAreaENUM.MatrixOutput:
                            // Only output channels 1 and 2 have a dedicated level status; any
                            // other output channel falls through to LevelMeterMin.
                            if (Attribute2 == 1)
                            {
                                level_status = Stack.LevelStatusMixOut1;
                            }
                            else if (Attribute2 == 2)
                            {
                                level_status = Stack.LevelStatusMixOut2;
                            }
                            break;
                    }

                    if (level_status == null)
                    {
                        return MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetApplicationEntity().LevelMeterMin;
                    }

                    return level_status.Level;
                }
            }
        }

        /// <summary>
        /// Each property has its own lock, so accessing one does not wait on another; SetDefault
        /// and Copy take none of these locks.
        /// </summary>
        private readonly object _syncFader = new object();
        private readonly object _syncIsFaderOn = new object();
        private readonly object _syncLevel = new object();

        /// <summary>
        /// FaderIn selects the matrix input area, and every other control type selects matrix
        /// output. The 0-based index becomes a 1-based channel in Attribute2, so index 0 gives
        /// channel 1.
        /// </summary>
        internal FaderEntity(StackEntity stack, ControlType controlType, int index)
            : base(stack, controlType, index)
        {
            if (controlType == ControlType.FaderIn)
            {
                Attribute1 = (byte)Common.Enums.RouteChannelAreaENUM.MatrixInput;
                Attribute2 = (byte)(index + 1);
            }
            else
            {
                Attribute1 = (byte)Common.Enums.RouteChannelAreaENUM.MatrixOutput;
                Attribute2 = (byte)(index + 1);
            }
        }

        /// <summary>
        /// Returns null when the stack information is unavailable; otherwise follows the routing
        /// chain down to the fader configuration.
        /// </summary>
        private MixerFaderConfigure GetMixerFaderConfigure()
        {
            StackInformation stack_info = GetStackInformation();
            if (stack_info == null)
            {
                return null;
            }

            return stack_info.RoutingManager.RoutingConfigure.RouteMixerConfigure.MixerFaderConfigure;
        }

        /// <summary>
        /// Builds a defaults-filled entry first, so both the missing-configuration and the
        /// missing-slot paths return the same fallback values.
        /// </summary>
        private Common.MixerFaderCfgTAG GetMixerFaderCfg()
        {
            Common.MixerFaderCfgTAG def = new Common.MixerFaderCfgTAG();
            def._group = Constant.GROUP_DEFAULT;
            def._fader = Constant.FADER_DEFAULT;
            def._grtrim = Constant.GRTRIM_DEFAULT;
            def._use = Constant.USE_DEFAULT;

            MixerFaderConfigure mixer_config = GetMixerFaderConfigure();
            if (mixer_config == null)
            {
                return def;
            }

            int index = mixer_config.GetChIndex(Attribute1, Attribute2);
            if (index == -1)
            {
                return def;
            }

            return mixer_config.Param[index];
        }

        /// <summary>
        /// Resets this channel's slot through the shared configuration, then notifies every
        /// property and marks the project edited. Returns without notifying when no configuration
        /// is available.
        /// </summary>
        public void SetDefault()
        {
            MixerFaderConfigure mixer_config = GetMixerFaderConfigure();
            if(mixer_config == null)
            {
                return;
            }

            mixer_config.SetDefault(mixer_config.GetChIndex(Attribute1, Attribute2));

            BeginRaiseAllPropertyChanged();
            MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
        }
        /// <summary>
        /// Copies a whole MixerFaderConfigure into the shared one, not just this channel. Returns
        /// false, with no notification, for a null source or a missing target configuration.
        /// </summary>
        public bool Copy(MixerFaderConfigure config)
        {
            if (config == null)
            {
                return false;
            }

            MixerFaderConfigure mixer_config = GetMixerFaderConfigure();
            if (mixer_config == null)
            {
                return false;
            }

            mixer_config.Copy(config);

            BeginRaiseAllPropertyChanged();
            MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            return true;
        }

        /// <summary>
        /// Copies a single channel entry into this channel's slot. Returns false only when no
        /// configuration is available.
        /// </summary>
        public bool Copy(Common.MixerFaderCfgTAG config)
        {
            MixerFaderConfigure mixer_config = GetMixerFaderConfigure();
            if (mixer_config == null)
            {
                return false;
            }

            mixer_config.Copy(config, mixer_config.GetChIndex(Attribute1, Attribute2));

            BeginRaiseAllPropertyChanged();
            MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            return true;
        }
    }
}
