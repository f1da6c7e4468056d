namespace MELDARIA.ALControl.Infrastructure.Behaviors
{
    /// <summary>
    /// <see cref="TextBoxBehavior"/>が受け付ける入力の種類です。
    /// </summary>
    public enum InputType
    {
        /// <summary>制限なし</summary>
        None,
        /// <summary>数値のみ</summary>
        Number
    }
}
