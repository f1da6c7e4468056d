/*
 * UDP port settings and the per-datagram size limit; local port 0 asks the OS to choose any free
 * port.
 */
namespace MELDARIA.ALControlLib.Common
{
    internal static class UdpCommConstant
    {
        /********************
            public constant
        ********************/

        // UDPポート
        public const int UDP_LOCAL_PORT = 0;
        public const int UDP_REMOTE_PORT = 35286;

        // 1度に転送可能なUDP最大データサイズ
        public const int UDP_TRANS_BUFFER_SIZE = 1024;
    }
}
