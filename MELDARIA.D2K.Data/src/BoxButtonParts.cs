namespace MELDARIA.D2K.Data
{
    /// <summary>
    /// Values are implicit ordinals from 0; inserting a member shifts later values.
    /// </summary>
    public enum BoxButtonParts
    {
        NormalBackground,
        ActiveBackground,
        NormalBorder,
        ActiveBorder,
        ActiveMeterBackground,

        // The names the box and panel controls use for the same parts.
        Normal = NormalBackground,
        Active = ActiveBackground,
        BboardNormal = NormalBorder,
        BboardActive = ActiveBorder,
        Border = ActiveBackground,      // a panel's active frame: red, as AutomixPanel and CompLevelerPanel draw theirs
        Meter = ActiveMeterBackground,
        SoloButtonOn = ActiveBackground
    }
}
