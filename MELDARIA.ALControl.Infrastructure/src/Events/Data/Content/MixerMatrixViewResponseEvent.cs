using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Events.Data.Content
{
    /// <summary>
    /// ミキサーマトリクスビュー更新通知イベント
    /// </summary>
    public sealed class MixerMatrixViewResponseEvent : ContentViewResponseEventBase<MixerMatrixEntity>
    {
    }
}
