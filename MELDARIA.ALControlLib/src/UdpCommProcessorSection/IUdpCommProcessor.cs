/*
 * UDP endpoint contract: Prepare takes the local endpoint, Send takes the remote endpoint on each
 * call, received data arrives with a remote endpoint, and the setters use the UdpNetwork* delegate
 * types.
 */
using System.Net;

namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
    public delegate void UdpCommSendCompleteCallback(int result);
    public delegate void UdpCommReceiveErrorCallback(int err_code);
    public delegate void UdpCommReceiveCallback(IPEndPoint remoteEp, int length, byte[] param);

    public interface IUdpCommProcessor
    {
        int Prepare(IPEndPoint localEp);
        int Terminate();
        void SetSendCompleteCallback(UdpNetworkSendCompleteCallback callback);
        void SetReceiveCallback(UdpNetworkReceiveCallback callback);
        void SetErrorCallback(UdpNetworkErrorCallback callback);
        int Send(IPEndPoint remoteEp, int length, byte[] send_param);
    }
}
