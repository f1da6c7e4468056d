namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
    using System.Net;
    using MELDARIA.ALControlLib.Common;

    /// <summary>
    /// UDPによる制御コマンドを格納するクラス
    /// </summary>
    public sealed class UdpControlCommand
    {
        /// <summary>
        /// IPEndPointから送信されたことを示す引数
        /// </summary>
        public readonly IPAddress LocalIP;

        /// <summary>
        /// シーケンスID
        /// </summary>
        public readonly ushort SequenceID;

        /// <summary>
        /// 送信では宛先、受信では発信元
        /// </summary>
        public readonly ushort DeviceID;

        /// <summary>
        /// コマンド
        /// </summary>
        public readonly ushort ControlCommand;

        /// <summary>
        /// コントロールID
        /// </summary>
        internal readonly DeviceScanConstant.ControlIdENUM ControlId;

        /// <summary>
        /// パラメータ
        /// </summary>
        internal readonly object Param;

        /// <summary>
        /// Initializes a new instance of the <see cref="UdpControlCommand"/> class.
        /// コンストラクタ
        /// </summary>
        /// <param name="localIp">IPEndPointから送信されたことを示す引数</param>
        /// <param name="cmd">コマンド</param>
        /// <param name="seq_id">シーケンスID</param>
        /// <param name="dev_id">送信では宛先、受信では発信元</param>
        /// <param name="ctrl_id">コントロールID</param>
        /// <param name="param">パラメータ</param>
        internal UdpControlCommand(IPAddress localIp, ushort cmd, ushort seq_id, ushort dev_id, DeviceScanConstant.ControlIdENUM ctrl_id, object param = null)
        {
            // Fields are readonly, so a command is fixed once built.
            this.LocalIP = localIp;
            this.ControlCommand = cmd;
            this.SequenceID = seq_id;
            this.DeviceID = dev_id;
            this.ControlId = ctrl_id;
            this.Param = param;
        }
    }
}
