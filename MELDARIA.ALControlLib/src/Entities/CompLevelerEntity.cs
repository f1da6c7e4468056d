/*
 * Exposes one compressor's settings and live meter readings for a speaker as bindable properties.
 * The control type chosen at construction picks the storage. HFComp and LFComp read and write one
 * element of the band compressor configuration's Param array, found by GetIndex(Attribute1). Any
 * other type uses the single compressor configuration. Every getter returns a fixed fallback when
 * the speaker data or element is missing. Each setter that reaches its write then raises a change
 * notification and flags the project as edited for presets. Peak, RMS and reduction are read-only
 * and come from the speaker unit's status table.
 */
using System;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// CompLevelerエンティティ
    /// </summary>
    [Serializable]
    public sealed class CompLevelerEntity : ControlEntityBase
    {
        /// <summary>
        /// 設定値の定数
        /// </summary>
        public class Constant
        {
            /// <summary>
            /// 周波数デフォルト値
            /// </summary>
            public const int FREQ_DEFAULT = 0;
            /// <summary>
            /// タイプデフォルト値
            /// </summary>
            public const byte TYPE_DEFAULT = 0;
            /// <summary>
            /// スレッシュデフォルト値
            /// </summary>
            public const short THRESH_DEFAULT = 0;
            /// <summary>
            /// レシオデフォルト値
            /// </summary>
            public const byte RATIO_DEFAULT = 0;
            /// <summary>
            /// ニータイプデフォルト値
            /// </summary>
            public const byte KNEETYPE_DEFAULT = 0;
            /// <summary>
            /// アタックデフォルト値
            /// </summary>
            public const byte ATTACK_DEFAULT = 9;
            /// <summary>
            /// リリースデフォルト値
            /// </summary>
            public const byte RELEASE_DEFAULT = 10;
            /// <summary>
            /// ゲインデフォルト値
            /// </summary>
            public const short GAIN_DEFAULT = 0;
            /// <summary>
            /// ボックスOnデフォルト値
            /// </summary>
            public const bool USE_DEFAULT = false;
            /// <summary>
            /// ピークデフォルト値
            /// </summary>
            public const int PEAK_DEFAULT = 0;
            /// <summary>
            /// Rmsデフォルト値
            /// </summary>
            public const int RMS_DEFAULT = 0;
            /// <summary>
            /// Reductionデフォルト値
            /// </summary>
            public const int REDUCTION_DEFAULT = 1;
        }

        /// <summary>
        /// Each property has its own lock object, so the getter and setter of one property on this
        /// entity are serialized. Two different properties, for example TypeNo and CompGain, can
        /// still be read or written at the same time. The locks belong to this instance, so another
        /// entity over the same speaker data does not share them.
        /// </summary>
        private readonly object _syncTypeNo = new object();
        private readonly object _syncFrequency = new object();
        private readonly object _syncCompThresh = new object();
        private readonly object _syncCompRatio = new object();
        private readonly object _syncCompKneeType = new object();
        private readonly object _syncCompAttack = new object();
        private readonly object _syncCompRelease = new object();
        private readonly object _syncCompGain = new object();
        private readonly object _syncIsBoxOn = new object();
        private readonly object _syncPeakLevel = new object();
        private readonly object _syncRmsLevel = new object();
        private readonly object _syncReduction = new object();

        /// <summary>
        /// CompTypeを取得/設定  <br/>
        /// 設定していなければ、0を返す
        /// </summary>
        public int TypeNo
        {
            // For band types the value is the _type of the element that GetIndex returns for
            // Attribute1. A missing band configuration, or an index of -1, gives 0. For other
            // types, a missing single configuration also gives 0.
            get
            {
                SpkCompConfigure compParam;
                SpkBandCompConfigure bandCompParam;
                lock (_syncTypeNo)
                {
                    // This two-type check is repeated in every accessor. Any other control type,
                    // including Comp, falls through to the single compressor configuration.
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return 0;
                        }
                        // An index of -1 means no element matches Attribute1. The code treats that
                        // like missing data instead of indexing Param with -1, which would throw.
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return 0;
                        }
                        return bandCompParam.Param[index]._type;
                    }
                    compParam = GetSpkCompConfigure();
                    if (compParam == null)
                    {
                        return 0;
                    }
                    return compParam.Type;
                }
            }
            // The int value is narrowed to byte. In an unchecked context only the low 8 bits are
            // kept, so 257 would be stored as 1. An early return inside the lock exits the whole
            // setter, so nothing is notified and the preset edit flag stays as it was.
            set
            {
                lock (_syncTypeNo)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        var bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        // The element is changed in place inside the speaker's band configuration,
                        // so anything reading that configuration sees the new type at once.
                        bandCompParam.Param[index]._type = (byte)value;
                    }
                    else
                    {
                        var compParam = GetSpkCompConfigure();
                        if (compParam == null)
                        {
                            return;
                        }
                        compParam.Type = (byte)value;
                    }
                }
                // The notification and the edit flag run after the lock is released, so handlers
                // never run while _syncTypeNo is held.
                BeginRaisePropertyChanged(() => TypeNo);
                // Marks the project as changed relative to its preset. This goes through
                // MainControlProcessor.GetInstance().Interface and depends on it returning a
                // project entity.
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// Frequencyを取得/設定  <br/>
        /// 設定していなければ、0を返す
        /// </summary>
        public int Frequency
        {
            // Frequency exists only on band elements. For HFComp and LFComp it reads _freq; for
            // every other control type it is always 0.
            get
            {
                SpkBandCompConfigure bandCompParam;
                lock (_syncFrequency)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return 0;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return 0;
                        }
                        return bandCompParam.Param[index]._freq;
                    }
                    return 0;
                }
            }
            set
            {
                lock (_syncFrequency)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        SpkBandCompConfigure bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        // _freq is assigned without a cast, unlike the byte and short fields the
                        // other setters write.
                        bandCompParam.Param[index]._freq = value;
                    }
                    else
                    {
                        // For a non-band control type the setter returns at once, so assigning
                        // Frequency stores nothing and raises no notification.
                        return;
                    }
                }
                BeginRaisePropertyChanged(() => Frequency);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// CompThresholdを取得/設定  <br/>
        /// 設定していなければ、0を返す
        /// </summary>
        public int CompThreshold
        {
            // Threshold follows the same lookup as TypeNo, with 0 as the fallback for missing
            // data.
            get
            {
                SpkCompConfigure compParam;
                SpkBandCompConfigure bandCompParam;
                lock (_syncCompThresh)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return 0;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return 0;
                        }
                        return bandCompParam.Param[index]._thresh;
                    }
                    compParam = GetSpkCompConfigure();
                    if (compParam == null)
                    {
                        return 0;
                    }
                    return compParam.Thresh;
                }
            }
            set
            {
                lock (_syncCompThresh)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        var bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        // Narrowing to short keeps the sign, so a threshold such as -20
                        // round-trips. Only values in -32768..32767 fit unchanged.
                        bandCompParam.Param[index]._thresh = (short)value;
                    }
                    else
                    {
                        var compParam = GetSpkCompConfigure();
                        if (compParam == null)
                        {
                            return;
                        }
                        compParam.Thresh = (short)value;
                    }
                }
                BeginRaisePropertyChanged(() => CompThreshold);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// CompRatioを取得/設定  <br/>
        /// 設定していなければ、0を返す
        /// </summary>
        public int CompRatio
        {
            get
            {
                SpkCompConfigure compParam;
                SpkBandCompConfigure bandCompParam;
                lock (_syncCompRatio)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return 0;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return 0;
                        }
                        return bandCompParam.Param[index]._ratio;
                    }
                    compParam = GetSpkCompConfigure();
                    if (compParam == null)
                    {
                        return 0;
                    }
                    return compParam.Ratio;
                }
            }
            set
            {
                lock (_syncCompRatio)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        var bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        // Ratio is narrowed to byte, so only 0..255 is kept as given. For non-band
                        // types it goes to the single configuration's Ratio instead.
                        bandCompParam.Param[index]._ratio = (byte)value;
                    }
                    else
                    {
                        var compParam = GetSpkCompConfigure();
                        if (compParam == null)
                        {
                            return;
                        }
                        compParam.Ratio = (byte)value;
                    }
                }
                BeginRaisePropertyChanged(() => CompRatio);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// CompKneeTypeを取得/設定  <br/>
        /// 設定していなければ、0を返す
        /// </summary>
        public int CompKneeType
        {
            get
            {
                SpkCompConfigure compParam;
                SpkBandCompConfigure bandCompParam;
                lock (_syncCompKneeType)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return 0;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return 0;
                        }
                        return bandCompParam.Param[index]._kneetype;
                    }
                    compParam = GetSpkCompConfigure();
                    if (compParam == null)
                    {
                        return 0;
                    }
                    return compParam.Kneetype;
                }
            }
            set
            {
                lock (_syncCompKneeType)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        var bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        // Knee type is narrowed to byte, in the same way as type and ratio.
                        bandCompParam.Param[index]._kneetype = (byte)value;
                    }
                    else
                    {
                        var compParam = GetSpkCompConfigure();
                        if (compParam == null)
                        {
                            return;
                        }
                        compParam.Kneetype = (byte)value;
                    }
                }
                BeginRaisePropertyChanged(() => CompKneeType);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// CompAttackを取得/設定  <br/>
        /// 設定していなければ、9を返す
        /// </summary>
        public int CompAttack
        {
            // Unlike most settings, missing data yields Constant.ATTACK_DEFAULT (9) instead of 0,
            // so a bound view shows 9 before speaker data exists. A stored 0 is still returned as
            // 0.
            get
            {
                SpkCompConfigure compParam;
                SpkBandCompConfigure bandCompParam;
                lock (_syncCompAttack)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return Constant.ATTACK_DEFAULT;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return Constant.ATTACK_DEFAULT;
                        }
                        return bandCompParam.Param[index]._attack;
                    }
                    compParam = GetSpkCompConfigure();
                    if (compParam == null)
                    {
                        return Constant.ATTACK_DEFAULT;
                    }
                    return compParam.Attack;
                }
            }
            set
            {
                lock (_syncCompAttack)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        var bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        bandCompParam.Param[index]._attack = (byte)value;
                    }
                    else
                    {
                        var compParam = GetSpkCompConfigure();
                        if (compParam == null)
                        {
                            return;
                        }
                        compParam.Attack = (byte)value;
                    }
                }
                BeginRaisePropertyChanged(() => CompAttack);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// CompReleaseを取得/設定  <br/>
        /// 設定していなければ、10を返す
        /// </summary>
        public int CompRelease
        {
            // Missing data yields Constant.RELEASE_DEFAULT (10), the second setting whose fallback
            // is not 0.
            get
            {
                SpkCompConfigure compParam;
                SpkBandCompConfigure bandCompParam;
                lock (_syncCompRelease)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return Constant.RELEASE_DEFAULT;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return Constant.RELEASE_DEFAULT;
                        }
                        return bandCompParam.Param[index]._release;
                    }
                    compParam = GetSpkCompConfigure();
                    if (compParam == null)
                    {
                        return Constant.RELEASE_DEFAULT;
                    }
                    return compParam.Release;
                }
            }
            set
            {
                lock (_syncCompRelease)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        var bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        bandCompParam.Param[index]._release = (byte)value;
                    }
                    else
                    {
                        var compParam = GetSpkCompConfigure();
                        if (compParam == null)
                        {
                            return;
                        }
                        compParam.Release = (byte)value;
                    }
                }
                BeginRaisePropertyChanged(() => CompRelease);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// CompGainを取得/設定  <br/>
        /// 設定していなければ、0を返す
        /// </summary>
        public int CompGain
        {
            get
            {
                SpkCompConfigure compParam;
                SpkBandCompConfigure bandCompParam;
                lock (_syncCompGain)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return 0;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return 0;
                        }
                        return bandCompParam.Param[index]._gain;
                    }
                    compParam = GetSpkCompConfigure();
                    if (compParam == null)
                    {
                        return 0;
                    }
                    return compParam.Gain;
                }
            }
            set
            {
                lock (_syncCompGain)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        var bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        // Gain is narrowed to short, as threshold is, so negative gains such as -6
                        // are kept.
                        bandCompParam.Param[index]._gain = (short)value;
                    }
                    else
                    {
                        var compParam = GetSpkCompConfigure();
                        if (compParam == null)
                        {
                            return;
                        }
                        compParam.Gain = (short)value;
                    }
                }
                BeginRaisePropertyChanged(() => CompGain);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// BoxOnを取得/設定  <br/>
        /// 設定していなければ、false(OFF)を返す
        /// </summary>
        public bool IsBoxOn
        {
            // The stored flag is a byte, and only exactly 1 reads as on. Any other stored value,
            // for example 2, reads as off, as does missing data.
            get
            {
                SpkCompConfigure compParam;
                SpkBandCompConfigure bandCompParam;
                lock (_syncIsBoxOn)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return false;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return false;
                        }
                        return (bandCompParam.Param[index]._use == 1);
                    }
                    compParam = GetSpkCompConfigure();
                    if (compParam == null)
                    {
                        return false;
                    }
                    return (compParam.Use == 1);
                }
            }
            set
            {
                lock (_syncIsBoxOn)
                {
                    if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
                    {
                        var bandCompParam = GetSpkBandCompConfigure();
                        if (bandCompParam == null)
                        {
                            return;
                        }
                        int index = bandCompParam.GetIndex(Attribute1);
                        if (index == -1)
                        {
                            return;
                        }
                        // Writes 1 for true and 0 for false, the encoding the getter checks.
                        bandCompParam.Param[index]._use = (byte)(value ? 1 : 0);
                    }
                    else
                    {
                        var compParam = GetSpkCompConfigure();
                        if (compParam == null)
                        {
                            return;
                        }
                        compParam.Use = (byte)(value ? 1 : 0);
                    }
                }
                BeginRaisePropertyChanged(() => IsBoxOn);
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            }
        }
        /// <summary>
        /// PeakLevelを取得する
        /// </summary>
        public int PeakLevel
        {
            // Read-only meter value. Every read calls GetCompRdStatus again, so it follows the
            // current status table, and it gives 0 when no unit data or matching entry exists.
            get
            {
                lock (_syncPeakLevel)
                {
                    SpeakerCompRdStatus.CompRdStatusTAG statusParam = GetCompRdStatus();
                    return (int)statusParam._peak._arithmetricValue;
                }
            }
        }
        /// <summary>
        /// RmsLevelを取得する
        /// </summary>
        public int RmsLevel
        {
            // The RMS reading has the same lookup and the same fallback of 0 as PeakLevel.
            get
            {
                lock (_syncRmsLevel)
                {
                    SpeakerCompRdStatus.CompRdStatusTAG statusParam = GetCompRdStatus();
                    return (int)statusParam._rms._arithmetricValue;
                }
            }
        }
        /// <summary>
        /// Reductionを取得する
        /// </summary>
        public int Reduction
        {
            // The fallback is REDUCTION_DEFAULT, which is 1, unlike peak and RMS, which fall back
            // to 0.
            get
            {
                lock (_syncReduction)
                {
                    SpeakerCompRdStatus.CompRdStatusTAG statusParam = GetCompRdStatus();
                    return (int)statusParam._reduction._arithmetricValue;
                }
            }
        }
        /// <summary>
        /// CompLevelerエンティティクラス
        /// </summary>
        /// <param name="speaker">SpeakerEntity</param>
        /// <param name="controlType">ControlType</param>
        public CompLevelerEntity(SpeakerEntity speaker, ControlType controlType)
            : base(speaker, controlType, 0)
        {
            // The public constructor sets Index from the control type: 1 for HFComp, and 0 for
            // LFComp and every other type. It does not assign Attribute1, which the band accessors
            // pass to GetIndex.
            switch (controlType)
            {
                case ControlType.HFComp:
                    Index = 1;
                    break;
                case ControlType.LFComp:
                    Index = 0;
                    break;
                default:
                    Index = 0;
                    break;
            }
        }
        /// <summary>
        /// This constructor also takes a StackEntity. For HFComp it sets Attribute1 to 1, and for
        /// LFComp to 0, each matching its Index. For Comp and other types only Index is set, to 0.
        /// </summary>
        internal CompLevelerEntity(StackEntity stack, SpeakerEntity speaker, ControlType controlType)
            : base(stack, speaker, controlType, 0)
        {
            switch (controlType)
            {
                case ControlType.Comp:
                    Index = 0;
                    break;
                case ControlType.HFComp:
                    Index = 1;
                    Attribute1 = 1;
                    break;
                case ControlType.LFComp:
                    Index = 0;
                    Attribute1 = 0;
                    break;
                default:
                    Index = 0;
                    break;
            }
        }
        /// <summary>
        /// Returns null when the base class has no speaker information; callers turn that into a
        /// fallback value or a no-op. SpkConfigure itself is dereferenced without a check.
        /// </summary>
        private SpkCompConfigure GetSpkCompConfigure()
        {
            var spkParam = GetSpkInformation();
            if (spkParam == null)
            {
                return null;
            }
            return spkParam.SpkConfigure.SpkCompConfigure;
        }
        /// <summary>
        /// Same path as GetSpkCompConfigure, but returns the band compressor configuration that
        /// HFComp and LFComp entities use.
        /// </summary>
        private SpkBandCompConfigure GetSpkBandCompConfigure()
        {
            var spkParam = GetSpkInformation();
            if (spkParam == null)
            {
                return null;
            }
            return spkParam.SpkConfigure.SpkBandCompConfigure;
        }
        /// <summary>
        /// Builds a fallback status with peak and RMS at 0 and reduction at 1, in both raw and
        /// arithmetic values. It is returned when there is no speaker unit data or no matching
        /// entry.
        /// </summary>
        private SpeakerCompRdStatus.CompRdStatusTAG GetCompRdStatus()
        {
            SpeakerCompRdStatus.CompRdStatusTAG statusParam = new SpeakerCompRdStatus.CompRdStatusTAG();
            statusParam._peak._arithmetricValue = Constant.PEAK_DEFAULT;
            statusParam._peak._rawValue = Constant.PEAK_DEFAULT;
            statusParam._rms._arithmetricValue = Constant.RMS_DEFAULT;
            statusParam._rms._rawValue = Constant.RMS_DEFAULT;
            statusParam._reduction._arithmetricValue = Constant.REDUCTION_DEFAULT;
            statusParam._reduction._rawValue = Constant.REDUCTION_DEFAULT;
            var spk = GetSpeakerUnitInformation();
            // Without speaker unit information the meters read 0, 0 and 1.
            if (spk == null)
            {
                return statusParam;
            }
            int index;
            // The entry is looked up by a three-number key that depends only on the control type.
            // The key is (1,1,1) for HFComp, (1,1,0) for LFComp and (0,1,0) otherwise. Attribute1
            // is not used here.
            if (ControlTypeKind == ControlType.HFComp)
            {
                index = spk.CompRdStatus.GetIndex(1, 1, 1);
            }
            else if (ControlTypeKind == ControlType.LFComp)
            {
                index = spk.CompRdStatus.GetIndex(1, 1, 0);
            }
            else
            {
                index = spk.CompRdStatus.GetIndex(0, 1, 0);
            }
            if (index == -1)
            {
                return statusParam;
            }
            // When an entry is found, the table's status replaces the fallback.
            return spk.CompRdStatus.Status[index];
        }
        /// <summary>
        /// 設定値を規定値にする
        /// </summary>
        public void SetDefault()
        {
            // Resets the whole configuration object used by this control type. For band types that
            // is the full band configuration, not just the element chosen by Attribute1. If the
            // configuration is missing, nothing changes and no notification is raised.
            if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
            {
                SpkBandCompConfigure config = GetSpkBandCompConfigure();
                if (config == null)
                {
                    return;
                }
                config.SetDefault();
            }
            else
            {
                SpkCompConfigure config = GetSpkCompConfigure();
                if (config == null)
                {
                    return;
                }
                config.SetDefault();
            }
            // All properties are announced as changed, since any setting may have moved. This runs
            // only after a reset actually happened.
            BeginRaiseAllPropertyChanged();
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
        }
        /// <summary>
        /// SpkBandCompConfigureをコピーする
        /// </summary>
        /// <param name="config">SpkBandCompConfigure</param>
        /// <returns>true:成功/false:失敗</returns>
        public bool Copy(SpkBandCompConfigure config)
        {
            // Only HFComp and LFComp entities accept a band configuration; others return false
            // without touching anything. On success the whole band configuration is copied, all
            // properties are announced and the project is marked edited.
            if (ControlTypeKind != ControlType.HFComp && ControlTypeKind != ControlType.LFComp)
            {
                return false;
            }
            if (config == null)
            {
                return false;
            }
            // The target is this entity's own band configuration, and a missing one makes the copy
            // return false.
            SpkBandCompConfigure setParam = GetSpkBandCompConfigure();
            if (setParam == null)
            {
                return false;
            }
            setParam.Copy(config);
            BeginRaiseAllPropertyChanged();
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            return true;
        }
        /// <summary>
        /// SpkCompConfigureをコピーする
        /// </summary>
        /// <param name="config">SpkCompConfigure</param>
        /// <returns>true:成功/false:失敗</returns>
        public bool Copy(SpkCompConfigure config)
        {
            // The mirror of the band overload: HFComp and LFComp entities reject a single
            // compressor configuration and return false.
            if (ControlTypeKind == ControlType.HFComp || ControlTypeKind == ControlType.LFComp)
            {
                return false;
            }
            if (config == null)
            {
                return false;
            }
            // The target is this entity's own single configuration, and a missing one makes the
            // copy return false before any notification.
            SpkCompConfigure setParam = GetSpkCompConfigure();
            if (setParam == null)
            {
                return false;
            }
            setParam.Copy(config);
            BeginRaiseAllPropertyChanged();
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
            return true;
        }
    }
}
