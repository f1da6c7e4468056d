/*
 * Callback types for TCP send completion, received bytes with their length, and error codes.
 */
namespace MELDARIA.ALControlLib.TcpCommProcessorSection
{
    public delegate void TcpNetworkSendCompleteCallback(int result);
    public delegate void TcpNetworkReceiveCallback(int length, byte[] receive_data);
    public delegate void TcpNetworkErrorCallback(int err_code);
}
