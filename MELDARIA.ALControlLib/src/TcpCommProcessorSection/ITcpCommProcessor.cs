/*
 * A single-connection TCP channel: connect by address and port, send byte buffers, receive results
 * through callbacks, and dispose it when done.
 */
using System;
using System.Net;

namespace MELDARIA.ALControlLib.TcpCommProcessorSection
{
    public delegate void TcpCommSendCompleteCallback(int result);
    public delegate void TcpCommReceiveErrorCallback(int err_code);
    public delegate void TcpCommReceiveCallback(int length, byte[] param);

    public interface ITcpCommProcessor: IDisposable
    {
        bool IsConnected();
        int Connect(IPAddress ip_addr, int port);
        int Reconnect();
        void Disconnect();
        /// <summary>
        /// The setters take the TcpNetwork* delegate types, which do not convert from TcpComm*
        /// delegates with the same signature.
        /// </summary>
        void SetSendCompleteCallback(TcpNetworkSendCompleteCallback callback);
        void SetReceiveCallback(TcpNetworkReceiveCallback callback);
        void SetErrorCallback(TcpNetworkErrorCallback callback);
        int Send(int length, byte[] send_param);
    }
}
