namespace MELDARIA.ALControl.ModuleControl.Models
{
    /// <summary>
    /// 解除するホールド状態の種別です（StatusViewModel.ClearHoldCommand のパラメータ）。
    /// </summary>
    public enum ClearHoldType
    {
        /// <summary>温度異常ホールド</summary>
        Temperature,
        /// <summary>電流異常ホールド</summary>
        Current,
        /// <summary>リミッターホールド</summary>
        Limiter
    }
}
