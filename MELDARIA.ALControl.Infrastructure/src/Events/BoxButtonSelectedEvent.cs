using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.Infrastructure.Events
{
    /// <summary>
    /// ボックスボタンの選択変更通知イベント
    /// </summary>
    public sealed class BoxButtonSelectedEvent : CompositePresentationEvent<BoxButtonType>
    {
    }
}
