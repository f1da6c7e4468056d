using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// スピーカーのファームウェアバージョン情報を管理します
    /// </summary>
    public sealed class SpeakerFwVersionInformation
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpeakerFwVersionInformation()
        {
            this.SetDefault();
        }

        /// <summary>
        /// デフォルト値設定
        /// </summary>
        private void SetDefault()
        {
            // MaxValue means no version has been received yet; a real version keeps the integer
            // part in the upper 4 bytes and the fraction in the lower 4 bytes.
            this.FwVersion = UInt64.MaxValue;
        }

        /// <summary>
        /// FWバージョンプロパティ実装 上位4byte:整数部 下位4byte:少数部
        /// </summary>
        public UInt64 FwVersion { get; set; }
    }
}
