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
        ActiveMeterBackground
    }
}
