using MELDARIA.FlowView;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// インプットセレクタ表示時イベント
    /// </summary>
    public sealed class InputSelectorViewResponseEvent : ContentViewResponseEventBase<InputSelectorObj>
    {
    }
}
