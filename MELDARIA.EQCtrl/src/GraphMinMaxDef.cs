using System;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// What the vertical axis shows. The value is the slot index into GraphMinMax's per-type
    /// ranges and steps and into EQFunc.tbMaxMin.
    /// </summary>
    public enum GraphTypeMode
    {
        Amplitude = 0,
        Phase = 1,
        GroupDelay = 2,
    }

    /// <summary>
    /// Which ranges GraphMinMax.Bind binds: the frequency range, the level range with its step,
    /// both, or (XOVER) the graph type only.
    /// </summary>
    public enum GraphMinMaxMode
    {
        HORIZONTAL,
        VERTICAL,
        BOTH,
        XOVER,
    }

    /// <summary>
    /// Steps of the frequency range (GraphMinMax.FuncXRange).
    /// </summary>
    public enum XRangeCommand
    {
        INC_FREQ_MIN,
        DEC_FREQ_MIN,
        INC_FREQ_MAX,
        DEC_FREQ_MAX,
    }

    /// <summary>
    /// Steps of the level range (GraphMinMax.FuncYRange) and of its grid step (GraphMinMax.FuncYStep).
    /// </summary>
    public enum YRangeCommand
    {
        INC_TOP,
        DEC_TOP,
        INC_BOTTOM,
        DEC_BOTTOM,
        INC_YSTEP,
        DEC_YSTEP,
    }
}
