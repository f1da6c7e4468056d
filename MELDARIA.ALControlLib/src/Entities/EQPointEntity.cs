/*
 * Exposes one crossover or EQ point of a speaker as integer properties. These read and write
 * straight into the speaker's SpkFilterConfigure or SpkEqConfigure parameter arrays, chosen by
 * ControlTypeKind, with Attribute1 as the array slot. Nothing is cached here: each access fetches
 * the configuration again through GetSpkInformation, so a getter returns 0 and a setter does
 * nothing when that information is missing. A setter that writes raises a property-changed
 * notification for its property and marks the project entity from MainControlProcessor as edited
 * for the preset. Each property takes its own lock, and AlphaIndex is only a second name for
 * QIndex2.
 */
using System;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// Parameter values are not held as fields here; the only own value is ID, and every other
    /// property lives in the speaker configuration reached through GetSpkInformation.
    /// </summary>
    [Serializable()]
    public sealed class EQPointEntity : ControlEntityBase
    {
        public class Constant
        {
            /// <summary>
            /// タイプのデフォルト値
            /// </summary>
            public const byte TYPE_DEFAULT = 0;

            /// <summary>
            /// 周波数のデフォルト値
            /// </summary>
            public const int FREQ_DEFAULT = 0;

            /// <summary>
            /// Gainのデフォルト値
            /// </summary>
            public const short GAIN_DEFAULT = 0;

            /// <summary>
            /// LPF/HPFのGainデフォルト値
            /// </summary>
            public const short LPFHPF_GAIN_DEFAULT = 0;

            /// <summary>
            /// Q値のデフォルト値
            /// </summary>
            public const byte QINDEX_DEFAULT = 0;

            /// <summary>
            /// α値のデフォルト値
            /// </summary>
            public const byte ALPHA_INDEX_DEFAULT = 0;

            /// <summary>
            /// 使用不使用のデフォルト値
            /// </summary>
            public const byte USE_DEFAULT = 0;
        }

        /// <summary>
        /// One lock per property: a get or set is serialized only against the same property on this
        /// entity, so two different properties can run at once, and the private locks do not cover
        /// code that writes the same Param arrays without going through this entity.
        /// </summary>
        private readonly object _syncType = new object();
        private readonly object _syncFreq = new object();
        private readonly object _syncGain = new object();
        private readonly object _syncQIndex = new object();
        private readonly object _syncQIndex2 = new object();
        /// <summary>
        /// AlphaIndex holds this lock and then takes _syncQIndex2 through QIndex2, so that is the
        /// nesting order between the two.
        /// </summary>
        private readonly object _syncAlphaIndex = new object();
        private readonly object _syncUse = new object();

        /// <summary>
        /// IDを取得/設定します
        /// </summary>
        public ushort ID { get; set; }

        /// <summary>
        /// Typeを取得/設定します
        /// </summary>
        public int Type
        {
            // An LpfHpf point always reads 0; only Xover and EQ map to stored data.
            get
            {
                lock (_syncType)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return 0;
                            }
                        // The crossover array is reached through GetIndex, which passes 0 to 3
                        // through unchanged and gives -1 otherwise; for example Attribute1 2 reads
                        // Param[2], while Attribute1 5 falls back to 0.
                        case ControlType.Xover:
                            {
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                // A null configuration means GetSpkInformation returned null, and
                                // the read falls back to 0.
                                if (xover_configure == null)
                                {
                                    return 0;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return 0;
                                }
                                // The byte field widens to int, so values read here are 0 to 255.
                                return xover_configure.Param[index]._type;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return 0;
                                }
                                // Attribute1 is used as the EQ array slot as it is, so it must lie
                                // within eq_configure.Param.
                                return eq_configure.Param[Attribute1]._type;
                            }
                        default:
                            { return 0; }
                    }
                }
            }
            // LpfHpf and any other kind reach the default branch and return before the
            // notification, so no change event is raised and the edited flag is left alone.
            set
            {
                lock (_syncType)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.Xover:
                            {
                                // Setters repeat the getter's lookup and return without notifying
                                // when the configuration or slot is missing.
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return;
                                }
                                // Only the low 8 bits are kept; for example 257 is stored as 1 and
                                // read back as 1.
                                xover_configure.Param[index]._type = (byte)value;
                                break;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return;
                                }
                                eq_configure.Param[Attribute1]._type = (byte)value;
                                break;
                            }
                        default:
                            { return; }
                    }
                }
                // Reached only through a break, that is after a value was written; the
                // notification is raised after the lock is released.
                BeginRaisePropertyChanged(() => Type);
                // Dereferences the project entity from MainControlProcessor, so one must be
                // available whenever a write succeeds.
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Freqを取得/設定します
        /// </summary>
        public int Freq
        {
            // Same lookup as Type, but reads the frequency field, which is kept as int with no
            // narrowing.
            get
            {
                lock (_syncFreq)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return 0;
                            }
                        case ControlType.Xover:
                            {
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return 0;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return 0;
                                }
                                return xover_configure.Param[index]._freq;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return 0;
                                }
                                return eq_configure.Param[Attribute1]._freq;
                            }
                        default:
                            { return 0; }
                    }
                }
            }
            set
            {
                lock (_syncFreq)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.Xover:
                            {
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return;
                                }
                                // Stored without a cast, so any int value written here is read
                                // back unchanged.
                                xover_configure.Param[index]._freq = value;
                                break;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return;
                                }
                                // The EQ frequency is written to slot Attribute1 with no range
                                // check on the value.
                                eq_configure.Param[Attribute1]._freq = value;
                                break;
                            }
                        default:
                            { return; }
                    }
                }
                BeginRaisePropertyChanged(() => Freq);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Gainを取得/設定します
        /// </summary>
        public int Gain
        {
            // Only EQ points carry a gain; crossover and LPF/HPF kinds read 0.
            get
            {
                lock (_syncGain)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return 0;
                            }
                        case ControlType.Xover:
                            {
                                return 0;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return 0;
                                }
                                // The short gain widens to int, so negative gains come back
                                // negative.
                                return eq_configure.Param[Attribute1]._gain;
                            }
                        default:
                            { return 0; }
                    }
                }
            }
            // Writes on crossover or LPF/HPF kinds return early, so no change event or edited flag
            // results.
            set
            {
                lock (_syncGain)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return;
                            }
                        case ControlType.Xover:
                            {
                                return;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return;
                                }
                                // Narrowed to short: values outside -32768 to 32767 wrap, for
                                // example 40000 is stored as -25536.
                                eq_configure.Param[Attribute1]._gain = (short)value;
                                break;
                            }
                        default:
                            { return; }
                    }
                }
                BeginRaisePropertyChanged(() => Gain);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// QIndexを取得/設定します
        /// </summary>
        public int QIndex
        {
            // Crossover points map QIndex to _qindex1 and EQ points to _qindex; both are bytes.
            get
            {
                lock (_syncQIndex)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return 0;
                            }
                        case ControlType.Xover:
                            {
                                // Each call fetches the configuration again rather than caching
                                // it, so the next access always sees the current SpkInformation.
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return 0;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return 0;
                                }
                                return xover_configure.Param[index]._qindex1;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return 0;
                                }
                                return eq_configure.Param[Attribute1]._qindex;
                            }
                        default:
                            { return 0; }
                    }
                }
            }
            set
            {
                lock (_syncQIndex)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return;
                            }
                        case ControlType.Xover:
                            {
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return;
                                }
                                // Cast to byte, so a negative value such as -1 is stored as 255.
                                xover_configure.Param[index]._qindex1 = (byte)value;
                                break;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return;
                                }
                                // Same byte narrowing as the crossover branch.
                                eq_configure.Param[Attribute1]._qindex = (byte)value;
                                break;
                            }
                        default:
                            { return; }
                    }
                }
                BeginRaisePropertyChanged(() => QIndex);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// QIndex2を取得/設定します
        /// </summary>
        public int QIndex2
        {
            // Only crossover points have a second Q value in _qindex2; EQ and LPF/HPF kinds read
            // 0.
            get
            {
                lock (_syncQIndex2)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return 0;
                            }
                        case ControlType.Xover:
                            {
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return 0;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return 0;
                                }
                                return xover_configure.Param[index]._qindex2;
                            }
                        case ControlType.EQ:
                            {
                                return 0;
                            }
                        default:
                            { return 0; }
                    }
                }
            }
            // Writes on EQ or LPF/HPF kinds are ignored and raise nothing.
            set
            {
                lock (_syncQIndex2)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return;
                            }
                        case ControlType.Xover:
                            {
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return;
                                }
                                // Narrowed to byte like QIndex; AlphaIndex writes end up here as
                                // well.
                                xover_configure.Param[index]._qindex2 = (byte)value;
                                break;
                            }
                        case ControlType.EQ:
                            {
                                return;
                            }
                        default:
                            { return; }
                    }
                }
                BeginRaisePropertyChanged(() => QIndex2);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// AlphaIndexを取得/設定します
        /// </summary>
        public int AlphaIndex
        {
            // Reads QIndex2 while holding _syncAlphaIndex, so the result is the crossover
            // _qindex2, or 0, under the same rules.
            get
            {
                lock (_syncAlphaIndex)
                {
                    return QIndex2;
                }
            }
            // The QIndex2 setter runs inside _syncAlphaIndex and raises its own QIndex2
            // notification; its early returns end only that setter, so the AlphaIndex notification
            // and edited flag below follow even when nothing was written, for example on an EQ
            // point.
            set
            {
                lock (_syncAlphaIndex)
                {
                    // Setting AlphaIndex and setting QIndex2 store to the same field.
                    QIndex2 = value;
                }
                BeginRaisePropertyChanged(() => AlphaIndex);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// Useを取得/設定します
        /// </summary>
        public int Use
        {
            // Returns the stored byte as it is, so a value other than 0 or 1 written outside this
            // entity is read back unchanged.
            get
            {
                lock (_syncUse)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return 0;
                            }
                        case ControlType.Xover:
                            {
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return 0;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return 0;
                                }
                                return xover_configure.Param[index]._use;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return 0;
                                }
                                return eq_configure.Param[Attribute1]._use;
                            }
                        default:
                            { return 0; }
                    }
                }
            }
            // LPF/HPF writes return early and raise nothing, like the other setters.
            set
            {
                lock (_syncUse)
                {
                    switch (ControlTypeKind)
                    {
                        case ControlType.LpfHpf:
                            {
                                return;
                            }
                        case ControlType.Xover:
                            {
                                SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                                if (xover_configure == null)
                                {
                                    return;
                                }
                                int index = xover_configure.GetIndex(Attribute1);
                                if (index == -1)
                                {
                                    return;
                                }
                                // Any nonzero value is stored as 1, for example 5 or -1 become 1,
                                // and only 0 stays 0.
                                xover_configure.Param[index]._use = (value != 0) ? (byte)1 : (byte)0;
                                break;
                            }
                        case ControlType.EQ:
                            {
                                SpkEqConfigure eq_configure = GetSpkEqConfigure();
                                if (eq_configure == null)
                                {
                                    return;
                                }
                                // Same 0/1 normalization for EQ points.
                                eq_configure.Param[Attribute1]._use = (value != 0) ? (byte)1 : (byte)0;
                                break;
                            }
                        default:
                            { return; }
                    }
                }
                BeginRaisePropertyChanged(() => Use);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }

        /// <summary>
        /// The index argument is not used: the base receives 0 and Attribute1 is not set by this
        /// constructor.
        /// </summary>
        internal EQPointEntity(SpeakerEntity speaker, ControlType controlType, int index) : base(speaker, controlType, 0)
        {

        }

        /// <summary>
        /// Derives Attribute1, the slot used by every property, from the control kind.
        /// </summary>
        internal EQPointEntity(StackEntity stack, SpeakerEntity speaker, ControlType controlType, int index) : base(stack, speaker, controlType, index)
        {
            switch (controlType)
            {
                case ControlType.LpfHpf:
                    {
                        // For LPF/HPF, index 0 gives slot 0 and any other index gives slot 2.
                        if (index == 0)
                        {
                            Attribute1 = 0;
                        }
                        else
                        {
                            Attribute1 = 2;
                        }
                        break;
                    }
                case ControlType.Xover:
                    {
                        // Crossover uses the index argument directly; a value above 255 keeps only
                        // its low 8 bits.
                        Attribute1 = (byte)index;
                        break;
                    }
                case ControlType.EQ:
                    {
                        // EQ and other kinds take the base's Index property rather than the
                        // argument.
                        Attribute1 = (byte)Index;
                        break;
                    }
                default:
                    {
                        Attribute1 = (byte)Index;
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns null when the speaker information is missing; every caller in this class treats
        /// null as nothing to read or write.
        /// </summary>
        private SpkEqConfigure GetSpkEqConfigure()
        {
            SpkInformation info = GetSpkInformation();
            if (info == null)
            {
                return null;
            }
            // SpkConfigure is dereferenced without a check, so the information is expected to
            // carry a configuration.
            return info.SpkConfigure.SpkEqConfigure;
        }

        private SpkFilterConfigure GetSpkFilterConfigure()
        {
            SpkInformation info = GetSpkInformation();
            if (info == null)
            {
                return null;
            }
            return info.SpkConfigure.SpkFilterConfigure;
        }

        /// <summary>
        /// Resets the whole configuration, all four crossover slots or the entire EQ set, not only
        /// this point's slot, so values of other slots change too.
        /// </summary>
        public void SetDefault()
        {
            // Kinds other than Xover and EQ change nothing but still raise every property
            // notification and set the edited flag below.
            switch (ControlTypeKind)
            {
                case ControlType.Xover:
                    {
                        SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
                        if (xover_configure == null)
                        {
                            return;
                        }
                        // The filter SetDefault rewrites type, frequency, both Q values and the
                        // use flag in every slot.
                        xover_configure.SetDefault();
                        break;
                    }
                case ControlType.EQ:
                    {
                        SpkEqConfigure eq_configure = GetSpkEqConfigure();
                        if (eq_configure == null)
                        {
                            return;
                        }
                        eq_configure.SetDefault();
                        break;
                    }
            }
            // Raises a notification for every property because each one may have changed.
            BeginRaiseAllPropertyChanged();
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
        }

        /// <summary>
        /// Replaces all four crossover slots of the speaker from config; returns false without
        /// notification when this is not a crossover point or the speaker information is missing.
        /// </summary>
        public bool Copy(SpkFilterConfigure config)
        {
            if (ControlTypeKind != ControlType.Xover)
            {
                return false;
            }
            SpkFilterConfigure xover_configure = GetSpkFilterConfigure();
            if (xover_configure == null)
            {
                return false;
            }
            // The source entries are assigned into the existing array, so Param keeps the same
            // array object.
            xover_configure.Copy(config);
            BeginRaiseAllPropertyChanged();
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            return true;
        }

        /// <summary>
        /// EQ counterpart: replaces the speaker's EQ configuration from config, returning false for
        /// a non-EQ point or missing information.
        /// </summary>
        public bool Copy(SpkEqConfigure config)
        {
            if (ControlTypeKind != ControlType.EQ)
            {
                return false;
            }
            SpkEqConfigure eq_configure = GetSpkEqConfigure();
            if (eq_configure == null)
            {
                return false;
            }
            eq_configure.Copy(config);
            BeginRaiseAllPropertyChanged();
            // The edited flag is set only on a successful copy; false returns leave it untouched.
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            return true;
        }

    }
}
