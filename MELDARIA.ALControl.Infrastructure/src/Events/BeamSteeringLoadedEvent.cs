using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// 読み込んだファイルのエンティティを通知するイベントです。
    /// </summary>
    /// <remarks>
    /// List&lt;BeamSteeringEntity&gt;の参照が通知されます。
    /// </remarks>
    public sealed class BeamSteeringLoadedEvent : CompositePresentationEvent<object>
    {
    }
}
