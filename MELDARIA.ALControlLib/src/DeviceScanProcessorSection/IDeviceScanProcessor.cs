/*
 * Defines the UDP-side discovery contract. A caller registers callbacks through the four setters,
 * then starts ScanUnit, ChangeIP, ChangeIpScanning or ControlCommand. Each of these returns an int
 * at once, while completion is reported later through the callbacks. Every callback carries a
 * seq_id matching the seq_id argument of the asynchronous calls, so a caller can pair results with
 * requests; IP-change and control results also carry the device_id.
 */
using System.Collections.Generic;
using System.Net;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Interface;

namespace MELDARIA.ALControlLib.DeviceScanProcessorSection
{
    /// <summary>
    /// Delivers one DetectedDeviceTAG per call, separate from the scan-complete callback, which
    /// carries only a result code and seq_id.
    /// </summary>
    public delegate void SpeakerControlDetectSpeakerUnitCallback(ushort seq_id, SpeakerStatusConstant.DetectedDeviceTAG info);
    public delegate void SpeakerControlScanCompleteCallback(ushort result, ushort seq_id);
    /// <summary>
    /// IP-change and control completions share the same parameter shape (result, seq_id, device_id)
    /// but are distinct delegate types, so each is registered through its own setter.
    /// </summary>
    public delegate void SpeakerControlIpChangingCompleteCallback(ushort result, ushort seq_id, ushort device_id);
    public delegate void SpeakerControlUdpCommandCompleteCallback(ushort result, ushort seq_id, ushort device_id);

    public interface IDeviceScanProcessor
    {
        #region Callback Function
        void SetScanCompleteCallback(SpeakerControlScanCompleteCallback callback);
        void SetIpChangeCompleteCallback(SpeakerControlIpChangingCompleteCallback callback);
        void SetControlCompleteCallback(SpeakerControlUdpCommandCompleteCallback callback);
        void SetDetectSpeakerUnitCallback(SpeakerControlDetectSpeakerUnitCallback callback);
        #endregion

        #region Asynchronous Function

        /// <summary>
        /// UDP通信にてブロードキャスト情報取得要求を発行し、周辺デバイス（スピーカ）を検出する
        /// </summary>
        /// <param name="localIp"></param>
        /// <param name="seq_id"></param>
        /// <returns></returns>
        int ScanUnit(IPAddress localIp, ushort seq_id);
        /// <summary>
        /// ブロードキャスト情報の取得を言語処理系に中止を要求する
        /// </summary>
        void TerminateScanUnit();
        /// <summary>
        /// UDP通信にてIP変更要求を発行し、スピーカのIPアドレスを固定IPアドレスに変更する
        /// </summary>
        /// <param name="localIp"></param>
        /// <param name="seq_id"></param>
        /// <param name="device_id"></param>
        /// <returns></returns>
        int ChangeIP(IPAddress localIp, ushort seq_id, ushort device_id);

        /// <summary>
        /// UDP通信にてIP変更要求を発行し、スピーカのIPアドレスを固定IPアドレスに変更する(初期から音配機能有りの設備用)
        /// </summary>
        /// <param name="localIp"></param>
        /// <param name="seq_id"></param>
        /// <param name="devices"></param>
        /// <returns></returns>
        int ChangeIpScanning(IPAddress localIp, ushort seq_id, List<ushort> devices);

        /// <summary>
        /// ユニットに対して指定のUDPコントロールを実行する
        /// </summary>
        /// <param name="localIp"></param>
        /// <param name="seq_id"></param>
        /// <param name="device_id"></param>
        /// <param name="control_id"></param>
        /// <returns></returns>
        int ControlCommand(IPAddress localIp, ushort seq_id, ushort device_id, ALControlLibIF.UdpControlId control_id);
        #endregion
    }
}
