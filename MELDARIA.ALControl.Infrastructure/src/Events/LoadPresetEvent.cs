using Microsoft.Practices.Prism.Events;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// プリセットファイルの読み込みを通知するイベントです。
    /// </summary>
    /// <remarks>
    /// キーが引数として渡されます。
    /// </remarks>
    public sealed class LoadPresetEvent : CompositePresentationEvent<int>
    {
    }
}
