/*
 * Defines the steering simulation mode byte. One enum covers two settings, so Single and Manual
 * both store 0, and Multi and Auto both store 1.
 */
namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// ステアリングシミュレーションの設定値
    /// </summary>
    internal static class SteeringSimulation
    {
        /// <summary>
        /// プロジェクトファイルに 1 バイトで書く。マルチ／シングル、自動／手動のそれぞれが 1／0。
        /// </summary>
        internal enum SteeringMode : byte
        {
            Single = 0,
            Multi = 1,
            Manual = 0,
            Auto = 1,
        }
    }
}
