using System;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// An element that shows or edits the graph range. GraphMinMax.SearchBindTarget finds every
    /// such element under a start element and hands it the GraphMinMax to bind to.
    /// </summary>
    public interface IGraphMinMax
    {
        void BindMinMax(GraphMinMax gmm);
    }
}
