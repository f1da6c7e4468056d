using System.Collections.Generic;
using System.Net;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.TcpCommProcessorSection;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// Registry of the detected units, with lookups by device ID, speaker ID, IP and MAC and the
    /// check state of each unit.
    /// </summary>
    public interface ISpeakerUnitProcessor
    {
	/// <summary>
	/// Settable, so the processor's online flag can be changed from outside as well as read.
	/// </summary>
	bool IsOnline { get; set; }

	/// <summary>
	/// Local interface address used for unit communication.
	/// </summary>
	IPAddress LocalIpAddress { get; set; }

        /// <summary>
        /// デバイスリストをクリアする
        /// </summary>
        void ClearSpeakerUnitList();

        /// <summary>
        /// スピーカーの一覧を返す。
        /// </summary>
        /// <returns></returns>
        IEnumerable<SpeakerUnitInformation> GetAllSpeakerUnitList();

        /// <summary>
        /// TCPコマンドインスタンスを作る。
        /// </summary>
        /// <returns></returns>
        SpeakerUnitInformation CreateDevice();

        /// <summary>
        /// TCPコマンドインスタンスを作成し、デバイスリストに追加する
        /// </summary>
        /// <returns>作成したインスタンス</returns>
		SpeakerUnitInformation AddDevice(SpkInformation spkInfo);

        /// <summary>
        /// 基本ユニットIDでスピーカーを検索する。
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        SpeakerUnitInformation FindDevice(ushort deviceId);

        /// <summary>
        /// SpeakerIDから取得する
        /// </summary>
        /// <param name="speakerId"></param>
        /// <returns></returns>
        SpeakerUnitInformation FindSpeaker(ushort speakerId);

        /// <summary>
        /// IPアドレスでスピーカーを検索する。
        /// </summary>
        /// <param name="ip_addr"></param>
        /// <returns></returns>
        SpeakerUnitInformation FindIpDevice(uint ip_addr);

        /// <summary>
        /// MACアドレスでスピーカーを検索する。
        /// </summary>
        /// <param name="mac_addr"></param>
        /// <returns></returns>
        SpeakerUnitInformation FindMacDevice(ulong mac_addr);

        /// <summary>
        /// IndividualMode中マスタユニットを探す
        /// </summary>
        /// <returns></returns>
        SpeakerUnitInformation FindMasterDevice();


        /// <summary>
        /// 指定されたスピーカに対して何を制御しなければならないかを返す
        /// </summary>
        /// <returns></returns>
        byte GetCirclePresetNo(SpeakerUnitInformation spk);

        /// <summary>
        /// 既に探し済みかどうかを返す
        /// </summary>
        /// <param name="mac_addr"></param>
        /// <returns></returns>
        bool IsAlreadyDetected(ulong mac_addr);

        /// <summary>
        /// プロジェクトから削除されたデバイスを削除する
        /// </summary>
        /// <param name="deviceId"></param>
        void DeleteDevice(ushort deviceId);

        /// <summary>
        /// エラー状態のデバイスを削除する。
        /// </summary>
        void DeleteErrorDevice();

        /// <summary>
        /// ユニット一覧を通知する。
        /// ユニットが存在しない事を、このメソッドに任せること。
        /// </summary>
        /// <param name="info">ユニットの情報</param>
        /// <returns>生成したデバイス番号</returns>
        ushort NotifyDetectedDevice(ref SpeakerStatusConstant.DetectedDeviceTAG info);

        /// <summary>
        /// ユニット一覧を通知する。
        /// </summary>
        /// <param name="device_id">通知されたデバイス番号</param>
        /// <param name="info">ユニットの情報</param>
        /// <returns>生成したデバイス番号</returns>
        ushort NotifyDetectedDeviceTcp(ushort device_id, ref SpeakerStatusConstant.DetectedDeviceTAG info);

        /// <summary>
        /// チェック開始を通知する。
        /// </summary>
        /// <param name="device_id"></param>
        void NotifyCheckStart(ushort device_id);

        /// <summary>
        /// 指定されたデバイス番号のスピーカーチェック情報を更新する
        /// </summary>
        /// <returns></returns>
        bool NotifyCheckSpeaker(ushort device_id, ushort unit_type, ulong fw_version, ushort unit_id, SpeakerStackLinkStructInfo stackLinkInfo);

        /// <summary>
        /// Online/GUI/Sync/Unit_ID/FWのチェックがどこかで失敗していたら呼ばれる。
        /// </summary>
        /// <param name="device_id"></param>
        void NotifyCheckError(ushort device_id);

		/// <summary>
		/// ファームウエアアップデート状態
		/// </summary>
		/// <param name="device_id"></param>
		/// <param name="state"></param>
		void NotifyFwUpdateState(ushort device_id, SpeakerStatusConstant.UnitCheckStatusENUM state);

        /// <summary>
        /// 同期チェックの通知をする
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="current_preset"></param>
        /// <param name="current_ts"></param>
        /// <param name="static_ts"></param>
        /// <param name="system_ts"></param>
        /// <param name="presets_ts"></param>
        /// <returns></returns>
        bool NotifyCheckSync(ushort device_id, byte current_preset, ulong current_ts, ulong static_ts, ulong system_ts, ulong[] presets_ts);

        /// <summary>
        /// デバイスのステータスを更新し、ユニット情報を差し替える
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool UpdateDeviceStatus(ushort device_id, SpeakerStatusConstant.SpeakerUnitStatusENUM status);

        /// <summary>
        /// Binds a detected device to a project speaker; DeviceId2SpeakerId and SpeakerId2DeviceId
        /// then map between the two.
        /// </summary>
        bool LinkDevice2Speaker(ushort device_id, ushort speaker_id);

        /// <summary>
        /// ネットワークの状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool NotifyConnectionStatus(ushort device_id, int status);

        /// <summary>
        /// Level状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool NotifyUnitStatusLevel(ushort device_id, ref SpeakerStatusConstant.LevelStatusTAG status);

        /// <summary>
        /// Comp/Rd状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool NotifyUnitStatusCompRd(ushort device_id, ref SpeakerStatusConstant.CompRdStatusTAG status);

        /// <summary>
        /// Gate状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool NotifyUnitStatusGate(ushort device_id, ref SpeakerStatusConstant.GateStatusTAG status);

        /// <summary>
        /// Ducker状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool NotifyUnitStatusDucker(ushort device_id, ref SpeakerStatusConstant.DuckerStatusTAG status);

        /// <summary>
        /// DuckerPriority状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool NotifyUnitStatusDuckerPriority(ushort device_id, ref SpeakerStatusConstant.DuckerPriorityStatusTAG status);

        /// <summary>
        /// CobraNet状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool NotifyUnitStatusCobraNet(ushort device_id, ref SpeakerStatusConstant.CobraNetStatusTAG status);

        /// <summary>
        /// 全体状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool NotifyUnitStatus(ushort device_id, ushort status);

        /// <summary>
        /// 電位状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="impediment"></param>
        /// <returns></returns>
        bool NotifyUnitImpediment(ushort device_id, uint impediment);

        /// <summary>
        /// ネットワーク障害状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="isError"></param>
        /// <returns></returns>
        bool NotifyUnitNetworkImpediment(ushort device_id, bool isError);

        /// <summary>
        /// ミュート状態を通知する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="muteAll"></param>
        /// <param name="muteStack"></param>
        /// <param name="muteSpeaker"></param>
        /// <param name="muteUnit"></param>
        /// <returns></returns>
        bool NotifyUnitMuteStatus(ushort device_id, byte muteAll, byte muteStack, byte muteSpeaker, byte[] muteUnit);

        /// <summary>
        /// フィルタ共通状態を通知する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="staticCobra"></param>
        /// <param name="simulation"></param>
        /// <returns></returns>
		bool NotifyUnitCommonFilter(ushort device_id, StaticCobraConfigureTAG staticCobra, Dictionary<byte, SteeringSimulationConfigureTAG> simulation);

        /// <summary>
        /// LedOnOffEach状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="onoff"></param>
        /// <returns></returns>
        bool NotifyUnitLedStatus(ushort device_id, ushort onoff);

        /// <summary>
        /// LED状態を更新する
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        bool NotifyUnitLedStatus(ushort device_id, ALControlLibIF.UdpControlId cmd);

        /// <summary>
        /// Converts between device and speaker IDs in either direction.
        /// </summary>
        ushort DeviceId2SpeakerId(ushort device_id);

        ushort SpeakerId2DeviceId(ushort speaker_id);

        /// <summary>
        /// The Make methods fill the managers passed in; good_list and bad_list split units into
        /// passed and failed.
        /// </summary>
        bool MakeIpChangingTransactions(IpChangingTransactionManager transactions);

        bool MakeUnitIpList(MachineEntityManager good_list, MachineEntityManager bad_list);

        bool MakeUnitFirmwareList(MachineEntityManager good_list, MachineEntityManager bad_list);

        bool MakeUnitIdList(MachineEntityManager good_list, MachineEntityManager bad_list);

        bool MakeCheckingConnectionList(ConnectionEntityManager list);

        bool MakeCommunicationUnitStateList(CommunicationUnitEntityManager list);

        void SetBulkMasterIp(IPAddress masterIp);

        /// <summary>
        /// Adds the device to the bulk list given; deviceId must already be registered.
        /// </summary>
        bool AddBulkUnitList(ReceiveBulkEntityManager list, ushort deviceId);

        /// <summary>
        /// True when another device holds the same IP, a case IP setup has to resolve.
        /// </summary>
        bool IsDuplicateIpDevice(ushort device_id);

        IEnumerable<SpeakerUnitInformation> GetOnlinizeUnitList();

        IEnumerable<SpeakerUnitInformation> GetUnitIdUpdatingList();

        bool IsUnitCheckCleared();

        /// <summary>
        /// Overload that checks one device instead of all of them.
        /// </summary>
        bool IsUnitCheckCleared(ushort device_id);

        bool CanSkipCheckConnection();

        bool IsFwCheckCleared();

        bool IsGuiCheckCleared();

		bool IsUnitIDCheckCleared();

        ALControlLibIF.SpeakerInformationState CheckConfiguration(ReceiveBulkEntityManager list);

    }
}
