namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// コンテントエリアのレイアウト状態です（<see cref="Configuration.Config.ContentViewLayout"/>）。
    /// </summary>
    public enum ContentViewLayout
    {
        /// <summary>フローティング表示</summary>
        Floating,
        /// <summary>ドッキング表示</summary>
        Docking,
        /// <summary>非表示</summary>
        Hidden
    }
}
