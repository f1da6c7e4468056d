/*
 * Shared enums for the entity layer: input and channel selectors, CobraNet bundle and latency
 * choices, log and impediment filter and search keys, security categories and levels, and user
 * levels. Several start at 1 rather than 0, and a few pin out-of-range sentinels. Code that
 * converts these to indexes or wire bytes must follow each enum's own base.
 */
using System;

namespace MELDARIA.ALControlLib.Entities
{
    public enum ApplicationEntityMemberType
    {
        LogFilterOutput = 0,
        ImpedimentFilterOutput,
    }

    public enum BundleArea
    {
        /// <summary>
        /// BundleArea and ChannelPoint count from 1, unlike InputPoint, which counts from 0.
        /// Converting either to a zero-based array index means subtracting 1; for example, D3 = 3
        /// maps to index 2.
        /// </summary>
        D1 = 1,
        D2,
        D3,
        D4,
    }

    public enum ChannelPoint
    {
        D1 = 1,
        D2,
        D3,
        D4,
        D5,
        D6,
        D7,
        D8,
    }

    public enum CobraNetBitLengthKind
    {
        Bit20 = 0,
        Bit24,
    }

    public enum CobraNetBundleType
    {
        Output = 0,
        Input,
        OutputEdit,
        InputEdit,
    }

    public enum CobraNetEntityMemberType
    {
        CobraNetBundleName = 0,
        CobraNetInputNumber,
        IsStack1Bundled,
        IsStack2Bundled,
        IsStack3Bundled,
        IsStack4Bundled,
    }

    public enum CobraNetLatencyKind
    {
        Ms533 = 0,
        Ms267,
        Ms133,
    }

    public enum CobraNetOutputType
    {
        Mute = 0,
        AnalogIn,
        MixOut,
        AnalogInDelay,
        MixOutDelay,
    }

    /// <summary>
    /// The Flags attribute allows combination: Input1 | Input2 = 3 marks both inputs, and None = 0
    /// marks neither.
    /// </summary>
    [Flags]
    public enum CobraState
    {
        None = 0,
        Input1 = 1,
        Input2 = 2,
    }

    public enum CompState
    {
        Normal = 0,
        Warning,
        Error,
    }

    public enum ImpedimentFilterID
    {
        /// <summary>
        /// Unkown = 0 is the default value, so a zero-initialized filter ID reads as this entry;
        /// the named categories run from 1 to 7.
        /// </summary>
        Unkown = 0,
        TemperatureError,
        OverCurrent,
        SupplyVoltageError,
        CobraNetDspError,
        DspError,
        FaultIn,
        NetworkError,
    }

    public enum ImpedimentLogSearchID
    {
        All = 0,
        ImpedimentID,
        StackName,
        SpeakerName,
        Year,
        YearMonth,
        YearMonthDay,
        Mode,
    }

    public enum InputChannelType
    {
        Analog1 = 0,
        Analog2,
        CobraNet1,
        CobraNet2,
        CobraNet3,
        CobraNet4,
    }

    public enum InputGain
    {
        Gain0 = 0,
        Gain6,
        Gain12,
    }

    public enum InputPoint
    {
        D1 = 0,
        D2,
        D3,
        D4,
    }

    public enum InputSelectedChannelType
    {
        Analog1 = 0,
        Analog2,
        CobraNet1,
        CobraNet2,
        CobraNet3,
        CobraNet4,
        MixOut1,
        MixOut2,
    }

    public enum LogFilterID
    {
        Unkown = 0,
        LoadProject,
        SaveProject,
        ChangeSystemPreset,
        LoadPreset,
        SavePreset,
        SyncronousPreset,
        AddStack,
        RemoveStack,
        ModifyStack,
        MoveStack,
        Connected,
        Unconnected,
        SyncronousPresetToPc,
    }

    public enum OperationLogSearchID
    {
        All = 0,
        Year,
        YearMonth,
        YearMonthDay,
        LogID,
        StackName,
        SpeakerName,
        UserLevel,
    }

    /// <summary>
    /// Generated = 0 and Recovered = 255 fit in a byte, while Unknown = 256 does not, so no
    /// single-byte code maps to Unknown.
    /// </summary>
    public enum PhenomenonKind
    {
        Generated = 0,
        Recovered = 255,
        Unknown = 256,
    }

    public enum PresetSecurityIndex
    {
        Preset1 = 0,
        Preset2,
        Preset3,
        Preset4,
        Preset5,
        Preset6,
        Preset7,
        Preset8,
        Preset9,
        Preset10,
        Preset11,
        Preset12,
        Preset13,
        Preset14,
        Preset15,
        Preset16,
        Preset17,
        Preset18,
        Preset19,
        Preset20,
        Preset21,
        Preset22,
        Preset23,
        Preset24,
        Preset25,
        Preset26,
        Preset27,
        Preset28,
        Preset29,
        Preset30,
        Preset31,
        Preset32,
        /// <summary>
        /// PresetCount follows Preset32 and so equals 32, the number of presets, which makes it
        /// usable as an array length or loop bound.
        /// </summary>
        PresetCount,
    }

    public enum ProjectEntityMemberType
    {
        IsEditedForPreset = 0,
        CobraNetInputBoxNumber1,
        CobraNetInputBoxNumber2,
        CobraNetInputBoxNumber3,
        CobraNetInputBoxNumber4,
        SecurityLevel,
    }

    public enum SecurityCategory
    {
        Mute = 0,
        Gain,
        LpfHpf,
        EQ,
        Comp,
        BandComp,
        Delay,
        BeamSteering,
        /// <summary>
        /// Unknown is -1, which keeps it outside the zero-based categories Mute = 0 through
        /// BeamSteering = 7.
        /// </summary>
        Unknown = -1,
    }

    public enum SecurityLevel
    {
        Off = 0,
        Low,
        Mid,
        High,
    }

    public enum StackEntityMemberType
    {
        IsMixerOutput1Enabled = 0,
        IsMixerOutput2Enabled,
    }

    public enum StackSettingOrigin
    {
        FrontTop = 0,
        FrontBottom,
        BackTop,
        BackBottom,
    }

    public enum UserLevelType
    {
        /// <summary>
        /// Administrator = 255 and Operator = 0. Because Authorized and UnAuthorized share those
        /// values, Enum.ToString and parsing may yield either name for the same value.
        /// </summary>
        Administrator = 255,
        Operator = 0,
        // The names the UI's authority converters use for the same two levels.
        Authorized = Administrator,
        UnAuthorized = Operator,
    }
}
