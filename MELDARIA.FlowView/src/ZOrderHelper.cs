namespace MELDARIA.FlowView
{
    /// <summary>
    /// Z order of the objects drawn on a flow diagram canvas (Canvas.SetZIndex takes the value).
    /// </summary>
    public static class ZOrderHelper
    {
        public enum Order
        {
            LineObject = 0,
        }
    }
}
