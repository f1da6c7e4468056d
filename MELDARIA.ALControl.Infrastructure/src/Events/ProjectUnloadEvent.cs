using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// プロジェクトのアンロードから処理を開始する応答イベント
    /// </summary>
    public sealed class ProjectUnloadEvent : CompositePresentationEvent<object>
    {
    }
}
