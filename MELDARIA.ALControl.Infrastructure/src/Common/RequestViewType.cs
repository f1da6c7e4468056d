namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// データを要求するビューの種類です（<see cref="Events.Payloads.RequestPayload.ViewType"/>）。<br />
    /// 要求を受けた側は、同じ種類で保持しているデータを応答イベントで返します。
    /// </summary>
    public enum RequestViewType
    {
        // DSP view (ALControlModuleControl) answers these
        InputSelector,
        InputMeterView,
        MuteView,
        GainView,
        XoverView,
        EQView,
        CompleverView,
        DynCompView,
        BandComp1View,
        BandComp2View,
        BandComp3View,
        OutputMeterView,
        DelayView,
        LpfHpf,

        // Mixer routing view (ALControlModuleControl) answers these
        RmsView,
        AutomixViewInput,
        AutomixViewOutput,
        AutomixViewMatrix,
        FaderView,
        MixOutFaderView,
        MixOutMeterView,
        MatrixMixerViewInput,

        // System tree (ALControlModuleTree) answers these
        PresetView,
        DspView,
        CobraNetBundleSetupView,
        MixerRoutingView,
        GroupingView,
        BeamSteeringView,

        // Control select view (ALControlModuleControl) answers this
        CobraNetSelector,

        // Beam steering views (ALControlModuleContent) request these
        SystemLayout,
        BeamSteeringSimulationView
    }
}
