namespace MELDARIA.ALControl.ModuleControl.Common
{
    /// <summary>
    /// コントロール領域の背景種別です（<see cref="Converters.ControlBackgroundConverter"/>がブラシに変換します）。
    /// </summary>
    public enum ControlBackground
    {
        /// <summary>背景なし</summary>
        None,
        /// <summary>既定（起動画面）</summary>
        Default,
        /// <summary>スタック選択中</summary>
        Stack,
        /// <summary>スピーカー選択中</summary>
        Speaker,
        /// <summary>故障中のスタック選択中</summary>
        StackFailure,
        /// <summary>故障中のスピーカー選択中</summary>
        SpeakerFailure,
        /// <summary>CobraNet ルーティング編集中</summary>
        CobraNetRouting
    }
}
