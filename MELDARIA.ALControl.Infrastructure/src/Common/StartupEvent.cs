namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// 起動画面で選ばれた操作です（<see cref="Events.StartupNotifiedEvent"/>のペイロード）。
    /// </summary>
    public enum StartupEvent
    {
        /// <summary>スタックの追加</summary>
        AddStack,
        /// <summary>プロジェクトを開く</summary>
        OpenProject,
        /// <summary>一括受信</summary>
        BulkReceive
    }
}
