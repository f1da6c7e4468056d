namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    /// <summary>
    /// コンテントエリアのタブに表示される ViewModel のインターフェイスです。
    /// </summary>
    internal interface ITabViewModel
    {
        /// <summary>
        /// タブヘッダー（ContentView のタブ項目が表示します）
        /// </summary>
        string TabHeader { get; }
    }
}
