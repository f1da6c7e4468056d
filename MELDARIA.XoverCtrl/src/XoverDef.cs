namespace MELDARIA.XoverCtrl
{
    /// <summary>
    /// Index of a crossover point's two stage objects (first and second filter stage).
    /// </summary>
    public enum eXofDef
    {
        eXofNdx1 = 0,
        eXofNdx2 = 1,
    }

    /// <summary>
    /// Index into the XoverHPF/XoverLPF image tables (Thru, plain, 1Q, 2Q, small dot).
    /// </summary>
    public enum eImageIndex
    {
        eilTransDot = 0,
        eilRedDotType1 = 1,
        eilRedDotType2 = 2,
        eilNormalDot = 4,
    }

    /// <summary>
    /// EQPoint.m_nDragMode when no drag is under way.
    /// </summary>
    public enum eDragMode
    {
        edmNone = 0,
    }
}
