using System.Net;
using System.Net.Sockets;

using MELDARIA.CommonLib.Util;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Common.SenConn;
using MELDARIA.ALControlLib.Common.SenConn.ExeSenConn;
using MELDARIA.ALControlLib.Common.SenConn.ExeSenConn.CmnSenConn;


namespace MELDARIA.ALControlLib.TcpCommProcessorSection
{
    #region TcpCommThread関連デリゲート定義（コールバック用）

    /// <summary>
    /// Signature for the send-thread callback; only the integer result is passed, so the caller
    /// must read success or failure from that code alone.
    /// </summary>
    public delegate void TcpSendThreadCallback(int result);
    /// <summary>
    /// Only the first length bytes of param are meaningful; the array itself may be longer than the
    /// data received.
    /// </summary>
    public delegate void TcpReceiveThreadCallback(int result, int length, byte[] param);

    #endregion

    /// <summary>
    /// TCP通信関連構造体定義
    /// </summary>
    public sealed class TcpCommInformation
    {
        /// <summary>
        /// クライアント側ＩＰアドレスプロパティ
        /// </summary>
        public System.Net.IPAddress LocalIpAddress { get; set; }

        /// <summary>
        /// クライアント側ポート番号プロパティ
        /// </summary>
        public int LocalPort { get; set; }

        /// <summary>
        /// サーバ側ＩＰアドレスプロパティ
        /// </summary>
        public System.Net.IPAddress RemoteIpAddress { get; set; }

        /// <summary>
        /// サーバ側ポート番号プロパティ
        /// </summary>
        public int RemotePort { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TcpCommInformation()
        {
            //ローカルＩＰアドレス
            this.LocalIpAddress = null;

            //ローカルポート番号
            this.LocalPort = 0;

            //リモートＩＰアドレス
            this.RemoteIpAddress = null;

            //リモートポート番号
            this.RemotePort = 0;

        }

    }

}
