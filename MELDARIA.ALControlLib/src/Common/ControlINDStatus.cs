/*
 * These are the connection notices that TcpSessionManager casts to int and passes to its
 * connection status callback.
 */
namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// (内部使用)TCP接続状態の通知値。SpeakerUnitProcessor は 0 を未接続、それ以外を接続として扱う。
    /// </summary>
    internal enum ControlINDStatus {
        DISCONNECT_COMPLETE = SpeakerStatusTypeConstant.DISCONNECTED,
        CONNECTION_COMPLETE = SpeakerStatusTypeConstant.CONNECTED,
    }
}
