/*
 * Declares the speaker control processor contract. Callers register handlers through the
 * SetNotify* methods, then drive discovery, connection, IP changes, sync, firmware upload and
 * speaker control through methods that take a uint request id and return an int.
 * SpeakerControlCompleteCallback carries a request_id of that same type, next to the result, the
 * device_id and the raw reply bytes with their length.
 */
using System.Collections.Generic;
using System.Net;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Interface;

namespace MELDARIA.ALControlLib.SpeakerControlProcessorSection
{
    public delegate void SpeakerReconnectCallback( ushort device_id, int length, byte[] receive_data);
    /// <summary>
    /// The info is passed by ref, so a handler's writes land in the caller's DetectedDeviceTAG
    /// itself rather than in a copy.
    /// </summary>
    public delegate void SpeakerDetectSpeakerUnitCallback(ref SpeakerStatusConstant.DetectedDeviceTAG info);
    public delegate void SpeakerTcpDetectSpeakerUnitCallback(ushort device_id, IPAddress ip);
    public delegate void SpeakerNetworkStatusCallback(ushort device_id, int status);
    public delegate void SpeakerDetectCheckCompleteCallback(int result, ushort device_id, int length, byte[] receive_data);
    public delegate void SpeakerControlCompleteCallback(int result, uint request_id, ushort device_id, int length, byte[] receive_data);
    public delegate void SpeakerFilterParameterCallback(ushort device_id, byte preset_no, int length, byte[] receive_data);
	public delegate void NotifySpeakerStatusCallback(ushort device_id, SpeakerControlStatusParameterManager status);
	public delegate void NotifySpeakerFwUpdateStatusCallback(ushort device_id, SpeakerStatusConstant.UnitCheckStatusENUM status);

    public interface ISpeakerControlProcessor
    {
        void SetNotifyControlCompleteCallback(SpeakerControlCompleteCallback callback);
        void SetNotifyReconnectCallback(SpeakerReconnectCallback callback);
        void SetNotifyStatusCallback(NotifySpeakerStatusCallback callback);
		void SetNotifyFwUpdateStatusCallback(NotifySpeakerFwUpdateStatusCallback callback);
        void SetNotifyNetworkStatusCallback(SpeakerNetworkStatusCallback callback);
        void SetNotifyDetectUnitCallback(SpeakerDetectSpeakerUnitCallback callback);
        void SetNotifyTcpDetectUnitCallback(SpeakerTcpDetectSpeakerUnitCallback callback);
        void SetNotifyDetectCheckCompleteCallback(SpeakerDetectCheckCompleteCallback callback);
        void SetNotifyFilterParameterCallback(SpeakerFilterParameterCallback callback);
        /// <summary>
        /// This takes the same SpeakerFilterParameterCallback type as
        /// SetNotifyFilterParameterCallback, so one handler method can be registered for both.
        /// </summary>
        void SetNotifySendParameterCallback(SpeakerFilterParameterCallback callback);

        //------------------------
        // つながってるとこ使用中
        //------------------------

        void Prepare();
        void Terminate();
		void PrepareOnline();
        /// <summary>
        /// Online addresses a unit by both device_id and its IPAddress, while Offline takes only a
        /// request id.
        /// </summary>
        int Online(uint requestId, ushort device_id, IPAddress unitIp);
        int Offline(uint requestId);
        int ClearTcpSessions();
        int ClearTcpSession(ushort device_id);
        /// <summary>
        /// The UDP searches take the local address and each has a matching Terminate* method; the
        /// TCP searches take the target address and have no terminate counterpart.
        /// </summary>
        int SearchUnitUdp(uint requestId, IPAddress localIp);
        void TerminateSearchUnitUdp();
        int SearchUnitTcp(uint requestId, IPAddress targetIp);
        int SearchSpeakerUdp(uint requestId, IPAddress localIp);
        void TerminateSearchSpeakerUdp();
        int SearchSpeakerTcp(uint requestId, IPAddress targetIp);
        int ChangeIP(uint requestId, IPAddress localIp, ushort device_id);
		/// <summary>
		/// Unlike ChangeIP, this takes a List of device ids instead of a single one.
		/// </summary>
		int ChangeIpScanning(uint requestId, IPAddress localIp, List<ushort> devices);

        /// <summary>
        /// The command is picked by an ALControlLibIF.UdpControlId value and, like the UDP
        /// searches, takes the local address.
        /// </summary>
        int UdpControlCommand(uint requestId, IPAddress localIp, ushort device_id, ALControlLibIF.UdpControlId command_id);

		/// <summary>
		/// fileType picks the FtpCommConstant.TransFileTypeENUM kind used for the upload.
		/// </summary>
		int UploadFW(uint requestId, ushort device_id, FtpCommConstant.TransFileTypeENUM fileType);
        int UpdataUnitID(uint requestId, ushort device_id, ushort unit_id);
        int CheckSync(uint requestId, ushort device_id);
        int ExecSync(uint requestId, ushort device_id, byte sync_way);
        int ControlSpeaker(uint requestId, ushort device_id, ushort ctrl_type, ControlSpeakerParamTAG attr);
    }
}
