/*
 * Result codes for TCP requests. TcpSessionManager reports ERROR_RES_REQUEST_INVALID for malformed
 * or rejected requests, and ERROR_RES_NETWORKING_DISCONNECT for timeouts, failed sends,
 * disconnects and calls made while unconnected.
 */
namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    /// <summary>
    /// TCP処理の結果コード。SUCCESS だけが 0 で、呼出し元は 0 以外を失敗として扱う。
    /// ERROR_RES_* は要求・接続の失敗、ERROR_INTERNAL_* はセッション管理側の状態による失敗。
    /// </summary>
    internal enum EngineProcResultENUM : ushort
    {
        SUCCESS = 0x0000,
        ERROR_RES_REQUEST_INVALID = 0x0001,
        ERROR_RES_REQUEST_OLD = 0x0002,
        ERROR_RES_CONNECT_FAIELD = 0x8001,
        ERROR_RES_CONNECT_NETWORKING_DISCONNECT = 0x8002,
        ERROR_RES_NETWORKING_DISCONNECT = 0x8003,
        ERROR_INTERNAL_RETRY_REQUIRED = 0xF001,
        ERROR_INTERNAL_UNKNOWN_DEVICE = 0xF002,
    }
}
