namespace MELDARIA.D2K.Data
{
    /// <summary>
    /// AL 컨트롤의 Active 조건 변경 설정 인터페이스 입니다.
    /// </summary>
    public interface ISetActiveExpression
    {
        /// <summary>
        /// Receives only a flag; the expression itself is not passed.
        /// </summary>
        void SetActiveExpression(bool bActive);
    }
}
