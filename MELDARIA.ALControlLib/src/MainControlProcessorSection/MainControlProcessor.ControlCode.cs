/*
 * Identifies which project operation a completion notice reports: importing the project, exporting
 * it, or exporting the operation log.
 */
namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessor
    {
        /// <summary>
        /// ProjectProcessor が完了通知で返す処理種別。ProjectCompleteCallback は 17(読込み＝パワーオン処理)と
        /// 18(保存)のときに処理結果を通知する。
        /// </summary>
        public enum ControlCode : ushort
        {
            ImportProject = 17,
            ExportProject = 18,
            ExportOperationLog = 19,
        }
    }
}
