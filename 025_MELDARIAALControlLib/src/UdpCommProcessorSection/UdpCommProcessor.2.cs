using System.Net;
using System.Net.Sockets;
using MELDARIA.CommonLib.Util;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Common.SenConn;
using MELDARIA.ALControlLib.Common.SenConn.ExeSenConn;
using MELDARIA.ALControlLib.Common.SenConn.ExeSenConn.CmnSenConn;
using MELDARIA.ALControlLib.Parameter;

namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
    #region UdpCommThread関連デリゲート定義（コールバック用）

    public delegate void UdpSendThreadCallback(int result);
    /// <summary>
    /// remoteEp carries the sender, since UDP has no fixed peer; only the first length bytes of
    /// param are valid.
    /// </summary>
    public delegate void UdpReceiveThreadCallback(int result, IPEndPoint remoteEp, int length, byte[] param);

    #endregion

}
