/*
 * Declares a multi-session TCP layer in which each speaker is addressed by a ushort spk_id.
 * Sessions are connected, reconnected, cleared and disconnected per id, and commands are sent with
 * a sequence id. Results, received status, errors and connection changes are delivered through the
 * four registered SpeakerControl* callbacks.
 */
using System.Net;

namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    public delegate void SpeakerControlCommandCompleteCallback(ushort result, ushort seq_id, ushort spk_id, int length, byte[] receive_data);
    public delegate void SpeakerControlCommandErrorCallback(ushort spk_id, int err_code);
    public delegate void SpeakerControlReceiveStatusCallback(ushort result, ushort spk_id, int length, byte[] receive_data);
    public delegate void SpeakerControlNetworkStatusCallback(ushort spk_id, int status);

    public delegate void TcpNetworkCommandCompleteCallback(ushort result, ushort seq_id, ushort spk_id, ushort command, int length, byte[] receive_data);
    public delegate void TcpNetworkCommandErrorCallback(ushort spk_id, int err_code);
    public delegate void TcpNetworkConnectionStatusCallback(ushort spk_id, int status);
    public delegate void TcpNetworkReceiveStatusCallback(ushort result, ushort spk_id, int length, byte[] receive_data);

    public interface ITcpNetworkProcessor
    {
        int NetworkStatus { get; set; }
        void Prepare();
        void Terminate();
        void Clear();
        void ClearSessions();
        void ClearSession(ushort spk_id);
        void Online();
        void Offline();

        int Connect(ushort spk_id, IPAddress addr);
        bool IsConnected(ushort spk_id);
        int Reconnect(ushort spk_id);
        /// <summary>
        /// The false default of isRequirReconnect is compiled into each call site, so changing the
        /// default only affects callers after they are rebuilt.
        /// </summary>
        void Disconnect(ushort spk_id, bool isRequirReconnect=false);

        /// <summary>
        /// SpeakerControlCommandCompleteCallback carries a seq_id of the same type, alongside the
        /// result, spk_id and reply bytes.
        /// </summary>
        int RequestCommand(ushort seq_id, ushort command, ushort spk_id, ControlCommandInformation param);

        void SetCommandCompleteCallback(SpeakerControlCommandCompleteCallback callback);
        void SetReceiveStatusCallback(SpeakerControlReceiveStatusCallback callback);
        void SetErrorCallback(SpeakerControlCommandErrorCallback callback);
        void SetNotifyNetworkStatusCallback(SpeakerControlNetworkStatusCallback callback);
    }
}
