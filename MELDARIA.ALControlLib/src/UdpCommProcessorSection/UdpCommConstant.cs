/*
 * Callback types for UDP send completion, received bytes tagged with the remote endpoint, and
 * error codes.
 */
using System.Net;

namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
    public delegate void UdpNetworkSendCompleteCallback(int result);
    public delegate void UdpNetworkReceiveCallback(IPEndPoint remoteEp, int length, byte[] receive_data);
    public delegate void UdpNetworkErrorCallback(int err_code);
}
