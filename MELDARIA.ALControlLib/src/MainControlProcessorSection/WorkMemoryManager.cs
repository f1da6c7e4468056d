/*
 * Groups the work memory sections of the main control processor, from security and log settings to
 * speaker and stack configuration, into one object. Every section is created in the constructor
 * and can only be replaced from inside the class, so callers can reach each section without a null
 * check. The steering simulation map is the exception: it is public, settable and null until
 * assigned.
 */
using System.Collections.Generic;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// ワークメモリーマネージャーです
    /// </summary>
    public sealed class WorkMemoryManager
    {
        /// <summary>
        /// セキュリティー関連の設定を行います
        /// </summary>
        public WorkMemorySecurityConfigure SecurityConfigure { get; private set; }

        /// <summary>
        /// ログ関連の設定を行います
        /// </summary>
        public WorkMemoryLogConfigure LogConfigure { get; private set; }

        /// <summary>
        /// インピーダンス関連の設定を行います
        /// </summary>
        public WorkMemoryImpedimentConfigure ImpedimentConfigure { get; private set; }

        /// <summary>
        /// プリセット関連の設定を行います
        /// </summary>
        public WorkMemoryPresetConfigure PresetConfigure { get; private set; }

        /// <summary>
        /// バンドル関連の設定を行います(予約)
        /// </summary>
        public WorkMemoryBundle BundleConfigure { get; private set; }

        /// <summary>
        /// CobraOutまわりの設定を行います
        /// </summary>
        public WorkMemoryCobraOutput CobraOutputConfigure { get; private set; }

        /// <summary>
        /// Speaker関連の設定を行います
        /// </summary>
        public SpkInformation SpeakerWorkMemory { get; private set; }

        /// <summary>
        /// スタック情報を保持します
        /// </summary>
        public WorkMemoryStackConfigure StackConfigure { get; private set; }

        /// <summary>
        /// シミュレーション時のステアリングマトリックスです
        /// </summary>
        public System.Collections.Generic.IDictionary<uint, ushort[,]> SteeringSimulation { get; set; }

        
        /// <summary>
        /// ワークメモリーマネージャーを初期化する
        /// </summary>
        public WorkMemoryManager()
        {
            // All eight sections start as fresh default instances, so two managers never share a
            // section object.
            this.SecurityConfigure = new WorkMemorySecurityConfigure();
            this.LogConfigure = new WorkMemoryLogConfigure();
            this.ImpedimentConfigure = new WorkMemoryImpedimentConfigure();
            this.PresetConfigure = new WorkMemoryPresetConfigure();
            this.BundleConfigure = new WorkMemoryBundle();
            this.CobraOutputConfigure = new WorkMemoryCobraOutput();
            this.SpeakerWorkMemory = new SpkInformation();
            this.StackConfigure = new WorkMemoryStackConfigure();

            // Stays null until a caller assigns a map, which holds a two-dimensional ushort array
            // for each uint key.
            this.SteeringSimulation = null;
        }
    }
}
