/*
 * Serializes all access to a SpeakerUnitManager that keeps one SpeakerUnitInformation record per
 * speaker unit, and applies unit notifications to those records: discovery, unit check, sync
 * timestamps, meters, faults, mute and LED. Each public method takes the single private lock. It
 * then either forwards to the manager, or looks a record up by device id and writes fields into
 * it, returning false, null or UInt16.MaxValue when the id is unknown. Several handlers use the
 * MainControlProcessor singleton to compare against project parameters, raise property-changed
 * events on speaker entities, or log fault changes. Internal calls such as FindDevice or
 * DeviceId2SpeakerId take the same lock again, which the C# lock statement allows on the same
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Linq;
using System.Text;


using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;


using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// Implements ISpeakerUnitProcessor. Device data lives in the manager, and this class adds only
    /// the lock and the two auto-properties below.
    /// </summary>
    public sealed class SpeakerUnitProcessorEngine : ISpeakerUnitProcessor
    {
        /// <summary>
        /// The only monitor in this class. Every call into _manager below is made while holding it,
        /// so records are read and changed through this engine by one thread at a time.
        /// </summary>
        private readonly object _lock;

        /// <summary>
        /// The device store that every query and notification delegates to. It is set once in the
        /// constructor and, being readonly, never replaced.
        /// </summary>
        private readonly SpeakerUnitManager _manager;

        /// <summary>
        /// A plain auto-property with no lock. Nothing else in this class reads or writes it.
        /// </summary>
        public Boolean IsOnline
        {
            get;
            set;
        }

        /// <summary>
        /// Set to null by the constructor. Like IsOnline, it is not guarded by _lock, and no other
        /// member of this class reads it.
        /// </summary>
        public IPAddress LocalIpAddress
        {
            get;
            set;
        }
        /// <summary>
        /// スピーカ機能処理を統括するマネージャを引数に初期化する。
        /// </summary>
        /// <param name="manager">スピーカ機能処理を統括するマネージャ。</param>
        public SpeakerUnitProcessorEngine(SpeakerUnitManager manager)
        {
            // A null manager is rejected before any field is set, so a constructed engine always
            // has a usable _manager.
            if (manager == null)
            {
                throw new ArgumentNullException();
            }

            _lock = new Object();
            LocalIpAddress = null;
            _manager = manager;
        }

        /// <summary>
        /// 管理している全てのスピーカ情報を削除する。
        /// </summary>
        public void ClearSpeakerUnitList()
        {
            // Clearing takes the lock, so it cannot interleave with a notification that is partway
            // through updating a record.
            lock (_lock)
            {
                _manager.ClearDevices();
            }
        }

        /// <summary>
        /// 管理している全てのスピーカ情報を取得する。
        /// </summary>
        /// <returns>全てのスピーカ情報へのインスタンスを返す。</returns>
        public IEnumerable<SpeakerUnitInformation> GetAllSpeakerUnitList()
        {
            IEnumerable<SpeakerUnitInformation> list;

            // The lock guards only the call to GetAllDevice. Whatever the caller does with the
            // returned sequence happens after the lock is released.
            lock (_lock)
            {
                list = _manager.GetAllDevice();
            }

            return list;
        }

        /// <summary>
        /// スピーカ情報をマネージャに追加する。
        /// </summary>
        /// <returns>スピーカ情報を返す。</returns>
        public SpeakerUnitInformation CreateDevice()
        {
            SpeakerUnitInformation info;

            // Uses the parameterless manager overload. Unlike AddDevice, this does not link the
            // new record to any project speaker entry.
            lock (_lock)
            {
                info = _manager.CreateDeviceInfomation();
            }

            return info;
        }

        /// <summary>
        /// スピーカ情報をマネージャに追加する。
        /// </summary>
        /// <param name="spkInfo">追加するスピーカの基礎情報。</param>
        /// <returns>追加したスピーカ情報を返す。</returns>
        public SpeakerUnitInformation AddDevice(ALControlLib.ProjectParameterSection.SpkInformation spkInfo)
        {
            // There are two paths. An unlinked project entry gets a fresh record, and the new
            // device id is written back into its link, so a later call sees the entry as linked. A
            // linked entry is recreated under its stored id only when no existing record already
            // has that id, that IP address or, if non-zero, that MAC address. Any match returns
            // null and leaves the store unchanged.
            lock (_lock)
            {
                if (!spkInfo.LinkSpkInformation.IsLinked)
                {
                    var newDevice = _manager.CreateDeviceInfomation(spkInfo);
                    spkInfo.LinkSpkInformation._spkID = newDevice.SpeakerDeviceId;
                    return newDevice;
                }

                var device = FindDevice(spkInfo.LinkSpkInformation._spkID);
                if (device != null)
                {
                    return null;
                }

                device = FindIpDevice(spkInfo.LinkSpkInformation._spkAddress);
                if (device != null)
                {
                    return null;
                }

                // A MAC of 0 skips the MAC check. Linked entries with a zero MAC can therefore
                // coexist, as long as their ids and IP addresses differ.
                if (spkInfo.LinkSpkInformation._spkMacAddress != 0)
                {
                    device = FindMacDevice(spkInfo.LinkSpkInformation._spkMacAddress);
                    if (device != null)
                    {
                        return null;
                    }
                }

                // Passes the id stored in the link, so the recreated record keeps the id the
                // project entry already points to.
                return _manager.CreateDeviceInfomation(spkInfo, spkInfo.LinkSpkInformation._spkID);
            }
        }

        /// <summary>
        /// スピーカ情報を、スピーカ情報に対応するデバイスIDに応じて返す。
        /// </summary>
        /// <param name="deviceId">対応するデバイスID。</param>
        /// <returns>スピーカ情報を返す。見つからない場合は無効な値(null)を返す。</returns>
        public SpeakerUnitInformation FindDevice(UInt16 deviceId)
        {
            SpeakerUnitInformation info;

            lock (_lock)
            {
                // AddDevice, NotifyDetectedDeviceTcp and UpdateDeviceStatus call this wrapper
                // while they already hold the lock. The nested lock is re-entered by the same
                // thread.
                info = _manager.FindDevice(deviceId);
            }

            return info;
        }

        /// <summary>
        /// スピーカ情報を、スピーカ情報に対応するスピーカIDに応じて返す。
        /// </summary>
        /// <param name="speakerId">対応するスピーカID。</param>
        /// <returns>スピーカ情報を返す。見つからない場合は無効な値(null)を返す。</returns>
        public SpeakerUnitInformation FindSpeaker(UInt16 speakerId)
        {
            SpeakerUnitInformation info;

            lock (_lock)
            {
                // Looks up by speaker id rather than device id. SpeakerId2DeviceId relies on the
                // same manager call.
                info = _manager.FindSpeaker(speakerId);
            }

            return info;
        }

        /// <summary>
        /// スピーカ情報を、スピーカ情報に対応するIPアドレスに応じて返す。
        /// </summary>
        /// <param name="ip_addr">対応するIPアドレス。</param>
        /// <returns>スピーカ情報を返す。見つからない場合は無効な値を返す。</returns>
        public SpeakerUnitInformation FindIpDevice(UInt32 ip_addr)
        {
            SpeakerUnitInformation info;

            lock (_lock)
            {
                // The address is a 32-bit integer, not an IPAddress. AddDevice passes the linked
                // entry's stored address straight through.
                info = _manager.FindIpDevice(ip_addr);
            }

            return info;
        }

        /// <summary>
        /// スピーカ情報を、スピーカ情報に対応するMACアドレスに応じて返す。
        /// </summary>
        /// <param name="mac_addr">対応するMACアドレス。</param>
        /// <returns>スピーカ情報を返す。見つからない場合は無効な値(null)を返す。</returns>
        public SpeakerUnitInformation FindMacDevice(UInt64 mac_addr)
        {
            SpeakerUnitInformation info;

            lock (_lock)
            {
                // IsAlreadyDetected and AddDevice both route MAC lookups through this wrapper.
                info = _manager.FindMacDevice(mac_addr);
            }

            return info;
        }

        /// <summary>
        /// マネージャが管理している全てのスピーカの中でマスタのスピーカ情報を取得する。
        /// </summary>
        /// <returns>マスタのスピーカ情報を返す。</returns>
        public SpeakerUnitInformation FindMasterDevice()
        {
            SpeakerUnitInformation info;

            lock (_lock)
            {
                // How the master is chosen is up to the manager. This wrapper only serializes the
                // call.
                info = _manager.FindMasterDevice();
            }

            return info;
        }

        /// <summary>
        /// 対象のスピーカが出力力を消音状態を含めて提示するための識別番号を取得する。
        /// </summary>
        /// <param name="spk">スピーカ情報。</param>
        /// <returns>消音状態を含めた対象のスピーカが現在出力しているプリセット番号を返す。0-31 or 0xff</returns>
        public byte GetCirclePresetNo(SpeakerUnitInformation spk)
        {
            byte presetNo;

            lock (_lock)
            {
                // The record is passed through unchecked. The manager computes the number under
                // the lock, so no notification through this engine can change the record while it
                // is being read.
                presetNo = _manager.GetCirclePresetNo(spk);
            }

            return presetNo;
        }

        /// <summary>
        /// 検知情報を既に管理しているか確認する。
        /// </summary>
        /// <param name="mac_addr">探索するMACアドレス。</param>
        /// <returns>重複しているなら有効値(true)を返す。</returns>
        public bool IsAlreadyDetected(UInt64 mac_addr)
        {
            bool result;
            SpeakerUnitInformation find;

            lock (_lock)
            {
                // Checks only the MAC address. A unit already known by IP under a different MAC
                // returns false.
                find = FindMacDevice(mac_addr);
                result = (find != null) ? true : false;
            }

            return result;
        }

        /// <summary>
        /// 対応するデバイスIDのスピーカ情報を削除する。
        /// </summary>
        /// <param name="deviceId">対応するデバイスID。</param>
        public void DeleteDevice(UInt16 deviceId)
        {
            lock (_lock)
            {
                // Device ids here are the SpeakerDeviceId values handed out by methods such as
                // NotifyDetectedDevice and AddDevice.
                _manager.DeleteDevice(deviceId);
            }
        }

        /// <summary>
        /// Which records count as errors is decided by the manager. This method only holds the lock
        /// around the call.
        /// </summary>
        public void DeleteErrorDevice()
        {
            lock (_lock)
            {
                _manager.DeleteErrorDevice();
            }
        }
        /// <summary>
        /// 機器検知応答情報の通知。
        /// </summary>
        /// <param name="info">機器情報。</param>
        /// <returns>デバイスIDを返す。</returns>
        public UInt16 NotifyDetectedDevice(ref SpeakerStatusConstant.DetectedDeviceTAG info)
        {
            SpeakerUnitInformation find;
            lock (_lock)
            {
                // Matching tries MAC first, then IP. A MAC match reuses that record. An IP-only
                // match is reused unless that record is already Udp_Detect; in that case another
                // unit with a different MAC answered from the same IP earlier, so a separate
                // record is created and both stay in the store. No match at all also creates a
                // record.
                find = _manager.FindMacDevice(info._mac);
                if (find == null)
                {
                    find = _manager.FindIpDevice(info._ip);
                    if (find == null)
                    {
                        find = _manager.CreateDeviceInfomation();
                    }
                    else if (find.DeviceStatus == (Byte)SpeakerStatusConstant.SpeakerUnitStatusENUM.Udp_Detect)
                    {
                        //基本情報が重複するため新たに作成する。
                        find = _manager.CreateDeviceInfomation();
                    }
                }

                // The live LAN info and the editable copy are both overwritten from the response.
                // Clearing IsEdit then marks the copy as matching what the unit reported.
                find.LanInfo.Set(ref info);
                find.UpdateLanInfo.Set(ref info);
                find.UpdateLanInfo.IsEdit = false;

                // Any earlier status, including Tcp_Detect, is reset to Udp_Detect by a new UDP
                // answer.
                find.DeviceStatus = (Byte)SpeakerStatusConstant.SpeakerUnitStatusENUM.Udp_Detect;

                // The returned id is how later TCP, check and status notifications address this
                // record.
                return find.SpeakerDeviceId;
            }
        }

        /// <summary>
        /// 機器検知応答情報の通知。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="info">機器情報。</param>
        /// <returns>デバイスIDを返す。</returns>
        public UInt16 NotifyDetectedDeviceTcp(UInt16 device_id, ref SpeakerStatusConstant.DetectedDeviceTAG info)
        {
            lock (_lock)
            {
                // Unlike the UDP path, this never creates a record. An unknown id returns
                // UInt16.MaxValue and changes nothing.
                var device = FindDevice(device_id);
                if (device == null)
                {
                    return UInt16.MaxValue;
                }

                device.LanInfo.Set(ref info);
                device.UpdateLanInfo.Set(ref info);
                device.UpdateLanInfo.IsEdit = false;

                // TCP detail detection moves the unit to Tcp_Detect, which is beyond the plain
                // Udp_Detect state that UDP discovery sets.
                device.DeviceStatus = (Byte)SpeakerStatusConstant.SpeakerUnitStatusENUM.Tcp_Detect;

                return device.SpeakerDeviceId;

            }
        }

        /// <summary>
        /// 機器チェック開始の通知。
        /// (未チェック、エラーチェック)の時にのみ反映する。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        public void NotifyCheckStart(UInt16 device_id)
        {
            lock (_lock)
            {
                // Overwrites the check status whatever its current value. The completion flag
                // stays false until NotifyCheckSpeaker sets it.
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return;
                }

                device.JobStatus.IsUnitCheckCompleted = false;
                device.JobStatus.UnitCheckStatus = SpeakerStatusConstant.UnitCheckStatusENUM.Checking;

            }
        }
        /// <summary>
        /// 機器情報応答の通知。
        /// (コンフィグ状態、エラー状態)の時にのみ反映する。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="unit_type">機器タイプ</param>
        /// <param name="unit_fw_version">機器FWバージョン</param>
        /// <param name="unit_id">機器ID</param>
        /// <returns>結果</returns>
        public bool NotifyCheckSpeaker(ushort device_id, UInt16 unit_type, ulong unit_fw_version, UInt16 unit_id, SpeakerStackLinkStructInfo stackLinkInfo)
        {
            lock (_lock)
            {
                // An unknown id returns false before any field is written.
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                // A unit type of 0 means Sub; any other value is treated as Main.
                device.SpeakerType = (unit_type == 0) ? ((ushort)SpeakerStatusConstant.SpeakerDeviceTypeENUM.Sub) : ((ushort)SpeakerStatusConstant.SpeakerDeviceTypeENUM.Main);
                // FwVersion keeps the full reported value. Only the comparison below drops the low
                // byte.
                device.FwVersionInfo.FwVersion = unit_fw_version;
                device.UnitIdInfo.UnitId = unit_id;
                device.UnitIdInfo.IsEdit = false;

                device.StackLinkStructInfo = stackLinkInfo;

                // Both sides are shifted right by 8 before comparing, so the lowest byte of the
                // version is ignored. For example, an application value of 0x01020300 and a device
                // value of 0x010203FF both become 0x010203 and compare equal.
                ulong irFw = MainControlProcessorSection.MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SystemConfig.FarmwareVersion >> 8;
                ulong devFw = device.FwVersionInfo.FwVersion;
                // An all-ones version is left unshifted. It is then never below the application
                // version and is excluded from the newer branch, so such a device falls through to
                // CheckCompleted.
                if (devFw != 0xffffffffffffffff)
                {
                    devFw >>= 8;
                }

                // Older device firmware gives VersionError, newer gives NewerVersionError, and
                // equal gives CheckCompleted. In every case IsUnitCheckCompleted ends up true.
                if (devFw < irFw)
                {
                    //上位＊下位
                    device.JobStatus.UnitCheckStatus = SpeakerStatusConstant.UnitCheckStatusENUM.VersionError;
                }
                else if (devFw > irFw && devFw != 0xffffffffffffffff)    //未接続対策 
                {
                    device.JobStatus.UnitCheckStatus = SpeakerStatusConstant.UnitCheckStatusENUM.NewerVersionError;
                }
                else
                {
                    device.JobStatus.UnitCheckStatus = SpeakerStatusConstant.UnitCheckStatusENUM.CheckCompleted;
                }

                device.JobStatus.IsUnitCheckCompleted = true;

                // When this unit names itself as master of its own stack, the master IP is filled
                // in from the unit's own LAN address; the main-speaker check below works the same
                // way. Both writes go to device.StackLinkStructInfo, which was just set to
                // stackLinkInfo.
                if (stackLinkInfo.MasterStackName == stackLinkInfo.StackName && stackLinkInfo.MasterSpeakerName == stackLinkInfo.SpeakerName)
                {
                    // The bytes of the stored address are reversed before building the IPAddress.
                    // For a 32-bit value on a little-endian host, the most significant byte
                    // becomes the first octet, so 0xC0A80001 gives 192.168.0.1.
                    device.StackLinkStructInfo.MasterSpeakerIP = new IPAddress(BitConverter.GetBytes(device.LanInfo.IpAddress).Reverse().ToArray());
                }

                if (stackLinkInfo.MainSpeakerName == stackLinkInfo.SpeakerName)
                {
                    device.StackLinkStructInfo.MainSpeakerIP = new IPAddress(BitConverter.GetBytes(device.LanInfo.IpAddress).Reverse().ToArray());
                }

                return true;
            }
        }

        /// <summary>
        /// 機器チェックエラーの通知。
        /// (未チェック、チェック中)の時にのみ反映する。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        public void NotifyCheckError(UInt16 device_id)
        {
            lock (_lock)
            {
                // Like NotifyCheckStart, this writes unconditionally. CommError replaces any
                // earlier result, including CheckCompleted.
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return;
                }

                device.JobStatus.IsUnitCheckCompleted = false;
                device.JobStatus.UnitCheckStatus = SpeakerStatusConstant.UnitCheckStatusENUM.CommError;
            }
        }

        /// <summary>
        /// FW更新時の状態を通知する。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="state">更新状態</param>
        public void NotifyFwUpdateState(UInt16 device_id, SpeakerStatusConstant.UnitCheckStatusENUM state)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return;
                }

                // Stores the caller's state as given and leaves IsUnitCheckCompleted untouched,
                // unlike the check handlers above.
                device.JobStatus.UnitCheckStatus = state;
            }
        }
        /// <summary>
        /// 機器コンフィグ状態応答の通知。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="current_ts">機器カレント状態のタイムスタンプ</param>
        /// <param name="static_ts">機器スタティックパラメータのタイムスタンプ</param>
        /// <param name="system_ts">機器システムパラメータのタイムスタンプ</param>
        /// <param name="presets_ts">機器プリセットパラメータのタイムスタンプ</param>
        /// <returns>結果</returns>
        public bool NotifyCheckSync(ushort device_id, byte current_preset, ulong current_ts, ulong static_ts, ulong system_ts, ulong[] presets_ts)
        {
            lock (_lock)
            {
                // All three lookups (project parameters, device record and linked project speaker)
                // happen before any field is written. A false return therefore leaves the record's
                // sync status as it was.
                var project = MainControlProcessorSection.MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
                if (project == null)
                {
                    return false;
                }

                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                // GetSpkInformation maps the device to its linked speaker id and then to the
                // project speaker entry. That entry supplies the per-preset timestamps compared
                // below.
                var spk = GetSpkInformation(device_id);
                if (spk == null)
                {
                    return false;
                }

                device.SyncStatus.IsChecked = true;
                device.SyncStatus.CurrentPresetNo = current_preset;            //機器のCurrentPreset番号

                device.SyncStatus.CurrentStatus.IsChecked = true;
                device.SyncStatus.CurrentStatus.UpdateTimeStamp = current_ts;           //現在の全状態、パラメータのタイムスタンプ
                device.SyncStatus.CurrentStatus.IsMismatch = false;       //切り替え中にミスマッチにならないため、強制などの状態更新により、次回データ処理で更新されるまで、状態は固定する。

                device.SyncStatus.StaticStatus.IsChecked = true;
                device.SyncStatus.StaticStatus.UpdateTimeStamp = static_ts;             //機器側のStaticパラメータのタイムスタンプが有効な場合は、機器側の状態を更新
                // An all-ones timestamp means the unit reported no valid value, and it is counted
                // as a mismatch. Otherwise the unit matches only on exact equality: a device value
                // of 5 against a project value of 5 is no mismatch, while 5 against 6 is a
                // mismatch.
                if (static_ts != 0xffffffffffffffff)
                {
                    device.SyncStatus.StaticStatus.IsMismatch = (static_ts != project.StaticParameterManager._timeStamp);
                }
                else
                {
                    device.SyncStatus.StaticStatus.IsMismatch = true;
                }

                device.SyncStatus.SystemStatus.IsChecked = true;
                device.SyncStatus.SystemStatus.UpdateTimeStamp = system_ts;             //機器側のSystemableパラメータのタイムスタンプが有効な場合は、機器側の状態を更新
                if (system_ts != 0xffffffffffffffff)
                {
                    // Same rule as the static parameters, compared against the system parameter
                    // manager's timestamp.
                    device.SyncStatus.SystemStatus.IsMismatch = (system_ts != project.SystemParameterManager.TimeStamp);
                }
                else
                {
                    device.SyncStatus.SystemStatus.IsMismatch = true;
                }

                // When presets_ts is null, the preset statuses keep their previous values.
                // Otherwise exactly 32 entries are read, so the array must hold at least 32, and
                // PresetStatus and _spkTimeStamp must be indexable up to 31.
                if (presets_ts != null)
                {
                    for (int i = 0; i < 32; i++)
                    {
                        device.SyncStatus.PresetStatus[i].IsChecked = true;
                        device.SyncStatus.PresetStatus[i].UpdateTimeStamp = presets_ts[i];             //機器側のプリセットパラメータのタイムスタンプが有効な場合は、機器側の状態を更新
                        if (presets_ts[i] != 0xffffffffffffffff)
                        {
                            device.SyncStatus.PresetStatus[i].IsMismatch = (presets_ts[i] != spk.PresetManager._spkTimeStamp[i]);
                        }
                        else
                        {
                            device.SyncStatus.PresetStatus[i].IsMismatch = true;
                        }
                    }
                }


                return true;
            }
        }
        /// <summary>
        /// 機器ステータスの更新。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="status">機器ステータス</param>
        /// <returns>結果</returns>
        public bool UpdateDeviceStatus(UInt16 device_id, SpeakerStatusConstant.SpeakerUnitStatusENUM status)
        {
            lock (_lock)
            {
                // The enum is stored as a byte, the same form written by NotifyDetectedDevice and
                // NotifyDetectedDeviceTcp.
                var device = this.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                device.DeviceStatus = (Byte)status;

                return true;
            }
        }

        /// <summary>
        /// 機器とスピーカのリンク。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="speaker_id">スピーカID</param>
        /// <returns>結果</returns>
        public bool LinkDevice2Speaker(UInt16 device_id, UInt16 speaker_id)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                // LinkSpeakerId is the value DeviceId2SpeakerId returns. Fault logging, sync
                // checks and entity events all depend on this link to reach the project speaker
                // for this device.
                device.LinkSpeakerId = speaker_id;
                device.UnitIdInfo.UnitId = speaker_id; // 通知に依存しないようにする

                return true;
            }
        }
        /// <summary>
        /// TCP通信ステータスの更新。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="status">機器ステータス</param>
        /// <returns>結果</returns>
        public bool NotifyConnectionStatus(ushort device_id, int status)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                byte st;
                // Any non-zero status collapses to 1: 0 stays 0, while 2 or -1 become 1. Only a
                // change between zero and non-zero matters here.
                if (status == 0)
                {
                    st = 0;
                }
                else
                {
                    st = 1;
                }

                // Events are raised only when the stored value actually changes. Repeated
                // identical reports do nothing beyond the lookup.
                if (device.TcpConnectionStatus != st)
                {
                    device.TcpConnectionStatus = st;
                    //イベント送出
                    var s_entity = GetSpeakerEntity(device_id);
                    if (s_entity != null)
                    {
                        // IsLanEnabled is raised on the speaker entity and, when it has a parent,
                        // on the parent too, so observers of either object are notified.
                        s_entity.BeginRaisePropertyChanged(() => s_entity.IsLanEnabled);
                        if (s_entity.Parent != null)
                        {
                            s_entity.Parent.BeginRaisePropertyChanged(() => s_entity.Parent.IsLanEnabled);
                        }
                    }
                }

                return true;
            }

        }

        /// <summary>
        /// Stores one level meter reading. GetIndex maps area and channel to a slot, and only slots
        /// 0 to 19 are accepted. The raw value is kept next to its converted form from
        /// SpeakerUnitStatusProcessor.ArithmeticLevel. An unknown device or an out-of-range slot
        /// returns false without writing anything.
        /// </summary>
        public bool NotifyUnitStatusLevel(ushort device_id, ref SpeakerStatusConstant.LevelStatusTAG status)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }


                int index = device.LevelStatus.GetIndex(status._area, status._ch);
                if (index < 0 || index >= 20)
                {
                    return false;
                }

                device.LevelStatus.Status[index]._level._rawValue = status._rawLevel;
                device.LevelStatus.Status[index]._level._arithmetricValue = SpeakerUnitStatusProcessor.ArithmeticLevel(status._rawLevel);

                return true;
            }
        }

        /// <summary>
        /// スピーカ情報更新。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="status">機器情報</param>
        /// <returns>結果</returns>
        public bool NotifyUnitStatusCompRd(ushort device_id, ref SpeakerStatusConstant.CompRdStatusTAG status)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                // The slot is computed from area, channel and offset. The same 0 to 19 range as
                // the level meters applies.
                int index = device.CompRdStatus.GetIndex(status._area, status._ch, status._offset);
                if (index < 0 || index >= 20)
                {
                    return false;
                }

                device.CompRdStatus.Status[index]._peak._rawValue = status._rawPeak;
                device.CompRdStatus.Status[index]._peak._arithmetricValue = SpeakerUnitStatusProcessor.ArithmeticPeak(status._rawPeak);

                device.CompRdStatus.Status[index]._rms._rawValue = status._rawRms;
                device.CompRdStatus.Status[index]._rms._arithmetricValue = SpeakerUnitStatusProcessor.ArithmeticRms(status._rawRms);

                device.CompRdStatus.Status[index]._reduction._rawValue = status._rawReduction;
                device.CompRdStatus.Status[index]._reduction._arithmetricValue = SpeakerUnitStatusProcessor.ArithmeticReduction(status._rawReduction);

                // After the raw and converted values are stored, the converted reduction is also
                // pushed into the limiter view for the output or band compressor areas. Any other
                // area updates only the slot.
                switch ((SpeakerStatusConstant.CompAreaENUM)status._area)
                {
                    case SpeakerStatusConstant.CompAreaENUM.OutputComp:
                        device.CompRdStatus.SetLimiter(status._ch, status._offset, device.CompRdStatus.Status[index]._reduction._arithmetricValue);
                        break;

                    case SpeakerStatusConstant.CompAreaENUM.BandComp:
                        device.CompRdStatus.SetBandCompLimiter(status._ch, status._offset, device.CompRdStatus.Status[index]._reduction._arithmetricValue);
                        break;
                    default:
                        break;
                }

                return true;
            }
        }
        /// <summary>
        /// Gate meters are indexed by channel alone and limited to slots 0 to 5. RMS and reduction
        /// are stored both raw and converted, and the gate-closed flag is copied as received.
        /// </summary>
        public bool NotifyUnitStatusGate(ushort device_id, ref SpeakerStatusConstant.GateStatusTAG status)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                int index = device.GateStatus.GetIndex(status._ch);
                if (index < 0 || index >= 6)
                {
                    return false;
                }

                device.GateStatus.Status[index]._rms._rawValue = status._rawRms;
                device.GateStatus.Status[index]._rms._arithmetricValue = SpeakerUnitStatusProcessor.ArithmeticRms(status._rawRms);

                device.GateStatus.Status[index]._reduction._rawValue = status._rawReduction;
                device.GateStatus.Status[index]._reduction._arithmetricValue = SpeakerUnitStatusProcessor.ArithmeticReduction(status._rawReduction);

                device.GateStatus.Status[index]._gateClose = status._gateClose;

                return true;
            }
        }

        /// <summary>
        /// Keeps only the reduction meter for a ducker channel, with the same 0 to 5 slot limit as
        /// the gate.
        /// </summary>
        public bool NotifyUnitStatusDucker(ushort device_id, ref SpeakerStatusConstant.DuckerStatusTAG status)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                int index = device.DuckerStatus.GetIndex(status._ch);
                if (index < 0 || index >= 6)
                {
                    return false;
                }

                device.DuckerStatus.Status[index]._reduction._rawValue = status._rawReduction;
                device.DuckerStatus.Status[index]._reduction._arithmetricValue = SpeakerUnitStatusProcessor.ArithmeticReduction(status._rawReduction);

                return true;
            }
        }

        /// <summary>
        /// Stores the priority on the device record, then asks the linked speaker entity, if there
        /// is one, to raise DuckPriority changed. A device with no linked entity still stores the
        /// value and returns true.
        /// </summary>
        public bool NotifyUnitStatusDuckerPriority(ushort device_id, ref SpeakerStatusConstant.DuckerPriorityStatusTAG status)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                device.DuckerStatus.DuckerPriority = status._priority;

                var se = GetSpeakerEntity(device_id);
                if (se != null)
                {
                    se.BeginRaisePropertyChanged(() => se.DuckPriority);
                }

                return true;
            }
        }

        /// <summary>
        /// スピーカ情報更新。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="status">機器情報</param>
        /// <returns>結果</returns>
        public bool NotifyUnitStatusCobraNet(UInt16 device_id, ref SpeakerStatusConstant.CobraNetStatusTAG status)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                // The three CobraNet fields are copied as received, with no conversion or range
                // check.
                device.CobraStatus.CobraNetCurrentInterface = status._currentIF;
                device.CobraStatus.CobraNetPrimaryLink = status._primaryLink;
                device.CobraStatus.CobraNetSecondaryLink = status._secondaryLink;

                return true;
            }
        }

        /// <summary>
        /// スピーカ情報更新。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="status">機器情報</param>
        /// <returns>結果</returns>
        public bool NotifyUnitStatus(UInt16 device_id, UInt16 status)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                // Keeps only bit 0 of the reported word: 0x0003 stores 1 and 0x0002 stores 0.
                device.CurrentStatus = (UInt16)(status & 0x0001);

                return true;
            }
        }
        /// <summary>
        /// スピーカ情報の故障情報の更新
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="impediment">機器故障情報</param>
        /// <returns>結果</returns>
        public bool NotifyUnitImpediment(UInt16 device_id, uint impediment)
        {
            // Compares each watched fault bit in the new word with CurrentImpediment and logs only
            // the bits that flipped. Bits 0-3 log as kind 1, bits 8-11 as kind 2, and bits 16, 17,
            // 18 and 19 as kinds 3 to 6. The mode is 0x0000 when the bit is now set and 0x00FF
            // when it is now clear. Two flipped bits in one group produce two log entries.
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                //ログ通知
                device.ImpedimentHold |= impediment;
                // ImpedimentHold accumulates every bit ever reported, while CurrentImpediment
                // holds the latest state. The XOR of one masked bit from each is non-zero only
                // when that bit flipped. For example, a stored value of 0x00000001 and a new value
                // of 0x00000100 log kind 1 with mode 0x00FF for bit 0, and kind 2 with mode 0x0000
                // for bit 8.
                if (((device.CurrentImpediment & (UInt32)0x00000001) ^ (impediment & (UInt32)0x00000001)) != 0)
                {
                    NotifyImpediment(device_id, 1, (((impediment & (UInt32)0x00000001) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00000002) ^ (impediment & (UInt32)0x00000002)) != 0)
                {
                    NotifyImpediment(device_id, 1, (((impediment & (UInt32)0x00000002) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00000004) ^ (impediment & (UInt32)0x00000004)) != 0)
                {
                    NotifyImpediment(device_id, 1, (((impediment & (UInt32)0x00000004) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00000008) ^ (impediment & (UInt32)0x00000008)) != 0)
                {
                    NotifyImpediment(device_id, 1, (((impediment & (UInt32)0x00000008) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00000100) ^ (impediment & (UInt32)0x00000100)) != 0)
                {
                    NotifyImpediment(device_id, 2, (((impediment & (UInt32)0x00000100) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00000200) ^ (impediment & (UInt32)0x00000200)) != 0)
                {
                    NotifyImpediment(device_id, 2, (((impediment & (UInt32)0x00000200) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00000400) ^ (impediment & (UInt32)0x00000400)) != 0)
                {
                    NotifyImpediment(device_id, 2, (((impediment & (UInt32)0x00000400) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00000800) ^ (impediment & (UInt32)0x00000800)) != 0)
                {
                    NotifyImpediment(device_id, 2, (((impediment & (UInt32)0x00000800) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00010000) ^ (impediment & (UInt32)0x00010000)) != 0)
                {
                    NotifyImpediment(device_id, 3, (((impediment & (UInt32)0x00010000) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00020000) ^ (impediment & (UInt32)0x00020000)) != 0)
                {
                    NotifyImpediment(device_id, 4, (((impediment & (UInt32)0x00020000) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00040000) ^ (impediment & (UInt32)0x00040000)) != 0)
                {
                    NotifyImpediment(device_id, 5, (((impediment & (UInt32)0x00040000) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }
                if (((device.CurrentImpediment & (UInt32)0x00080000) ^ (impediment & (UInt32)0x00080000)) != 0)
                {
                    NotifyImpediment(device_id, 6, (((impediment & (UInt32)0x00080000) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }

                // Only the twelve watched bits (mask 0x000F0F0F) are replaced by the new report.
                // Other bits, including bit 31 managed by NotifyUnitNetworkImpediment, are kept,
                // and unwatched bits in the report are dropped. In the example above the result is
                // 0x00000100.
                device.CurrentImpediment &= (UInt32)0xFFF0F0F0;
                device.CurrentImpediment |= impediment & (UInt32)0x000F0F0F; // 未使用部分を0クリア、使用分を含める

                return true;
            }
        }

        /// <summary>
        /// Network faults live in bit 31 of CurrentImpediment, apart from the bits
        /// NotifyUnitImpediment manages. When that bit flips, kind 7 is logged, with mode 0x0000
        /// when isError becomes true and 0x00FF when it becomes false. Only bit 31 is then
        /// replaced, since the 0x7FFFFFFF mask preserves bits 0 to 30. ImpedimentHold is not
        /// touched here.
        /// </summary>
        public bool NotifyUnitNetworkImpediment(ushort device_id, bool isError)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                UInt32 impediment = ((isError == true) ? (UInt32)0x80000000 : (UInt32)0x00000000);

                if (((device.CurrentImpediment & (UInt32)0x80000000) ^ impediment) != 0)
                {
                    NotifyImpediment(device_id, 7, (((impediment & (UInt32)0x80000000) != 0) ? (ushort)(0x0000) : (ushort)(0x00ff)));
                }

                device.CurrentImpediment &= (UInt32)0x7FFFFFFF;
                device.CurrentImpediment |= impediment;

                return true;
            }
        }
        ///<summary>
        ///スピーカ情報のミュートの情報の更新処理
        ///</summary>
        ///<returns>結果</returns>
        public bool NotifyUnitMuteStatus(UInt16 device_id, byte muteAll, byte muteStack, byte muteSpeaker, byte[] muteUnit)
        {
            lock (_lock)
            {
                // The per-driver array must have exactly 8 entries. A null array or any other
                // length returns false before the device is looked up.
                if (muteUnit == null || muteUnit.Length != 8)
                {
                    return false;
                }

                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                // A new non-zero mute-all value switches project-wide mute on. MuteAllStatus is
                // only compared here, not updated, and a zero value does not turn mute off through
                // this path.
                if (muteAll != device.MuteStatus.MuteAllStatus && muteAll != 0)
                {
                    MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsMuteAll = true;
                }

                // Likewise, a new non-zero stack mute sets IsMute on the parent of the linked
                // speaker entity. If no entity is found, nothing changes.
                if (muteStack != device.MuteStatus.MuteStackStatus && muteStack != 0)
                {
                    var se = MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetSpeaker(device.LinkSpeakerId);
                    if (se != null)
                    {
                        se.Parent.IsMute = true;
                    }
                }
                // Speaker and driver mute bits are OR-ed into the stored values, so this handler
                // can set bits but cannot clear them.
                device.MuteStatus.MuteSpeakerStatus |= muteSpeaker;
                for (int i = 0; i < 8; i++)
                {
                    device.MuteStatus.MuteDriversStatus[i] |= muteUnit[i];
                }

                return true;
            }
        }


        public bool NotifyUnitCommonFilter(UInt16 device_id, StaticCobraConfigureTAG staticCobra, Dictionary<Byte, SteeringSimulationConfigureTAG> simulation)
        {
            lock (_lock)
            {
                // Any exception turns into false, including one caused by a null device record or
                // a null simulation dictionary. staticCobra is assigned first, so it is kept even
                // when wrapping the dictionary throws. The ReadOnlyDictionary wraps the caller's
                // dictionary rather than copying it, so later changes to that dictionary show
                // through.
                try
                {
                    var device = _manager.FindDevice(device_id);
                    device.StaticCobraConfigure = staticCobra;
                    device.SteeringSimulationConfigure = new System.Collections.ObjectModel.ReadOnlyDictionary<byte, SteeringSimulationConfigureTAG>(simulation);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The 16-bit value is cast to a byte, keeping only its low 8 bits: 1 stores 1 and 0x0100
        /// stores 0.
        /// </summary>
        public bool NotifyUnitLedStatus(UInt16 device_id, UInt16 onoff)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                device.LedStatus = (Byte)onoff;

                return true;
            }
        }
        /// <summary>
        /// Command form of the LED update. LedOn stores 1 and every other command id stores 0.
        /// </summary>
        public bool NotifyUnitLedStatus(UInt16 device_id, ALControlLibIF.UdpControlId cmd)
        {
            lock (_lock)
            {
                var device = _manager.FindDevice(device_id);
                if (device == null)
                {
                    return false;
                }

                device.LedStatus = (cmd == ALControlLib.Interface.ALControlLibIF.UdpControlId.LedOn) ? (Byte)1 : (Byte)0;

                return true;
            }
        }

        /// <summary>
        /// 機器IDから該当するスピーカID取得。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <returns>スピーカID</returns>
        public UInt16 DeviceId2SpeakerId(UInt16 device_id)
        {
            lock (_lock)
            {
                // UInt16.MaxValue is the not-found value, and GetSpkInformation and
                // GetSpeakerEntity test for it.
                var unit = _manager.FindDevice(device_id);
                if (unit == null)
                {
                    return UInt16.MaxValue;
                }

                return unit.LinkSpeakerId;
            }
        }

        /// <summary>
        /// スピーカIDから該当する機器ID取得。
        /// </summary>
        /// <param name="speaker_id">スピーカID</param>
        /// <returns>機器ID</returns>
        public UInt16 SpeakerId2DeviceId(UInt16 speaker_id)
        {
            lock (_lock)
            {
                // The reverse of DeviceId2SpeakerId, with the same UInt16.MaxValue value for an
                // unknown speaker.
                var unit = _manager.FindSpeaker(speaker_id);
                if (unit == null)
                {
                    return UInt16.MaxValue;
                }

                return unit.SpeakerDeviceId;
            }
        }

        //保存データから機器情報入力。
        public bool MakeIpChangingTransactions(MainControlProcessorSection.IpChangingTransactionManager transactions)
        {
            lock (_lock)
            {
                // The manager fills the transaction set while the lock is held, so no notification
                // through this engine changes a record partway through.
                return _manager.MakeIpChangingTransactions(transactions);
            }
        }

        /// <summary>
        /// 機器IPリストを正常か異常か分類して出力する。
        /// </summary>
        /// <param name="good_list">成功リスト。</param>
        /// <param name="bad_list">失敗リスト。</param>
        /// <returns>結果</returns>
        public bool MakeUnitIpList(MachineEntityManager good_list, MachineEntityManager bad_list)
        {
            lock (_lock)
            {
                // The manager fills both output managers under the lock, and the bool result is
                // passed straight back.
                return _manager.MakeUnitIpList(good_list, bad_list);
            }
        }

        /// <summary>
        /// 機器IPリストを正常か異常か分類して出力する。
        /// </summary>
        /// <param name="good_list">成功リスト。</param>
        /// <param name="bad_list">失敗リスト。</param>
        /// <returns>結果</returns>
        public bool MakeUnitFirmwareList(MachineEntityManager good_list, MachineEntityManager bad_list)
        {
            lock (_lock)
            {
                // Same locked delegation as MakeUnitIpList. The classification rule belongs to the
                // manager.
                return _manager.MakeUnitFirmwareList(good_list, bad_list);
            }
        }
        /// <summary>
        /// 機器IDが重複する機器を正常か異常か分類して出力する。
        /// </summary>
        /// <param name="good_list">成功リスト。</param>
        /// <param name="bad_list">失敗リスト。</param>
        /// <returns>結果</returns>
        public bool MakeUnitIdList(MachineEntityManager good_list, MachineEntityManager bad_list)
        {
            lock (_lock)
            {
                // Same locked delegation pattern as MakeUnitIpList, with both lists filled by the
                // manager.
                return _manager.MakeUnitIdList(good_list, bad_list);
            }
        }

        /// <summary>
        /// 接続確認リストを分類して出力する。
        /// </summary>
        /// <param name="list">出力リスト。</param>
        /// <returns>結果</returns>
        public bool MakeCheckingConnectionList(ConnectionEntityManager list)
        {
            lock (_lock)
            {
                // The single output manager is filled by the manager while the lock is held.
                return _manager.MakeCheckingConnectionList(list);
            }
        }

        /// <summary>
        /// 接続確認リストを分類して出力する。
        /// </summary>
        /// <param name="list">出力リスト。</param>
        /// <returns>結果</returns>
        public bool MakeCommunicationUnitStateList(CommunicationUnitEntityManager list)
        {
            lock (_lock)
            {
                // Same pattern as MakeCheckingConnectionList, with a different output manager
                // type.
                return _manager.MakeCommunicationUnitStateList(list);
            }
        }

        /// <summary>
        /// バルク時の自身のマスターIPアドレスを設定する。
        /// </summary>
        /// <param name="masterIp">IPアドレス。</param>
        public void SetBulkMasterIp(IPAddress masterIp)
        {
            lock (_lock)
            {
                // The address is passed to the manager unchanged.
                _manager.SetBulkMasterIp(masterIp);
            }
        }

        /// <summary>
        /// バルク引締め対象の機器をチェックする。
        /// </summary>
        /// <param name="list">チェック対象のリスト。</param>
        /// <param name="deviceId">対象の機器ID。</param>
        /// <returns>対象である場合に有効値(true)を返す。</returns>
        public bool AddBulkUnitList(ReceiveBulkEntityManager list, UInt16 deviceId)
        {
            lock (_lock)
            {
                // Returns the manager's decision for this one device id. The caller's list is
                // handed over for the manager to check or fill.
                return _manager.AddBulkUnitList(list, deviceId);
            }
        }

        /// <summary>
        ///  IPアドレスの重複
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <returns>重複しているなら有効値(true)を返す。</returns>
        public bool IsDuplicateIpDevice(UInt16 device_id)
        {
            lock (_lock)
            {
                // The duplicate test for the given device is done by the manager under the lock.
                return _manager.IsDuplicateIpDevice(device_id);
            }
        }

        /// <summary>
        /// 管理している全てのスピーカ情報を取得する。
        /// </summary>
        /// <returns>全てのスピーカ情報へのインスタンスを返す。</returns>
        public IEnumerable<SpeakerUnitInformation> GetOnlinizeUnitList()
        {
            IEnumerable<SpeakerUnitInformation> list;

            lock (_lock)
            {
                // As with GetAllSpeakerUnitList, the lock covers only obtaining the sequence. The
                // items come from the manager's GetOnlinizeUnitList, not GetAllDevice.
                list = _manager.GetOnlinizeUnitList();
            }

            return list;
        }

        /// <summary>
        /// ユニットID更新可能な機器情報を取得する。
        /// </summary>
        /// <returns>ユニットID更新可能な全てのスピーカ情報へのインスタンスを返す。</returns>
        public IEnumerable<SpeakerUnitInformation> GetUnitIdUpdatingList()
        {
            IEnumerable<SpeakerUnitInformation> list;

            lock (_lock)
            {
                // The lock covers only obtaining the sequence, not its later enumeration by the
                // caller.
                list = _manager.GetUnitIdUpdatingList();
            }

            return list;
        }

        /// <summary>
        /// 機器情報のスピーカ情報を取得する。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <returns>スピーカ情報</returns>
        private ALControlLib.ProjectParameterSection.SpkInformation GetSpkInformation(UInt16 device_id)
        {
            // Every caller in this class already holds _lock. DeviceId2SpeakerId re-enters it, and
            // the project lookup below runs while the caller still holds it. Returns null when the
            // device is unknown or its speaker id has no project entry.
            var se_id = this.DeviceId2SpeakerId(device_id);
            if (se_id == UInt16.MaxValue)
            {
                return null;
            }

            var spk = MainControlProcessorSection.MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind(se_id);
            if (spk == null)
            {
                return null;
            }

            return spk;
        }

        /// <summary>
        /// 機器情報のスピーカエンティティを取得する。
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <returns>スピーカエンティティ</returns>
        private SpeakerEntity GetSpeakerEntity(UInt16 device_id)
        {
            // Same two-step lookup as GetSpkInformation, but it ends at the speaker entity
            // returned by the processor's Interface rather than the project entry.
            var se_id = DeviceId2SpeakerId(device_id);
            if (se_id == UInt16.MaxValue)
            {
                return null;
            }

            var ent = MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetSpeaker(se_id);
            if (ent == null)
            {
                return null;
            }

            return ent;
        }

        /// <summary>
        /// Returns the linked speaker entity's whole single-status collection, or null when the
        /// device has no linked entity.
        /// </summary>
        private ReadOnlyCollection<StatusSingleEntity> GetStatusSingleEntities(UInt16 device_id)
        {
            var ent = GetSpeakerEntity(device_id);
            if (ent == null)
            {
                return null;
            }

            return ent.StatusSingleEntities;
        }

        private StatusSingleEntity GetStatusSingleEntity(UInt16 device_id, byte ch)
        {
            var ent = GetSpeakerEntity(device_id);
            if (ent == null)
            {
                return null;
            }

            // Channels are 1-based. Only 1 to 8 are accepted, and never more than the collection
            // holds, so ch 3 reads index 2.
            if (ch <= 0 || ch > 8 || ent.StatusSingleEntities.Count < ch)
            {
                return null;
            }

            return ent.StatusSingleEntities[ch - 1];
        }


        /// <summary>
        /// Pair counterpart of GetStatusSingleEntities, returning null when there is no linked
        /// entity.
        /// </summary>
        private ReadOnlyCollection<StatusPairEntity> GetStatusPairEntities(UInt16 device_id)
        {
            var ent = GetSpeakerEntity(device_id);
            if (ent == null)
            {
                return null;
            }

            return ent.StatusPairEntities;
        }

        private StatusPairEntity GetStatusPairEntity(UInt16 device_id, byte ch)
        {
            var ent = GetSpeakerEntity(device_id);
            if (ent == null)
            {
                return null;
            }

            if (ch <= 0 || ch > 8)
            {
                return null;
            }

            // The channel number is halved with integer division: ch 2 and ch 3 both give pair 1,
            // while ch 1 gives pair 0. A pair index at or beyond the collection count yields null.
            int pair = ch / 2;

            if (ent.StatusPairEntities.Count <= pair)
            {
                return null;
            }

            return ent.StatusPairEntities[pair];
        }

        /// <summary>
        /// スピーカ情報の故障情報の変化点を、ログ情報として送出する
        /// </summary>
        /// <param name="device_id">機器ID</param>
        /// <param name="impediment">故障種別</param>
        /// <param name="mode">発生/復帰</param>
        private void NotifyImpediment(UInt16 device_id, UInt16 impediment, UInt16 mode)
        {
            // Runs inside the caller's lock. If the device has no linked project speaker, no log
            // entry is written, but the caller still updates CurrentImpediment. The entry records
            // the speaker's stack and index from the project, not the device id.
            var spk = GetSpkInformation(device_id);
            if (spk == null)
            {
                return;
            }

            MainControlProcessorSection.MainControlProcessor.GetInstance().ImpedimentProcessorInterface.AddLog(impediment, mode, spk._stack, spk._idx);
        }

        /// <summary>
        /// 機器検出チェックがキャンセル出来ることを確認する。
        /// 完了されて、セットアップ未設定とエラーの場合、無いもしくは未設定(単独設定中も)。
        /// </summary>
        /// <returns>結果。キャンセル可能なら有効値(true)を返す。</returns>
        public bool IsUnitCheckCleared()
        {
            lock (_lock)
            {
                // The whole-store check is made by the manager under the lock.
                return _manager.IsUnitCheckCleared();
            }
        }

        /// <summary>
        /// Per-device form of the check above, also decided by the manager under the lock.
        /// </summary>
        public bool IsUnitCheckCleared(UInt16 device_id)
        {
            lock (_lock)
            {
                return _manager.IsUnitCheckCleared(device_id);
            }
        }

        /// <summary>
        /// 機能がアドレス変換チェックのために接続チェックがスキップできることを確認する。
        /// </summary>
        /// <returns>結果。スキップ可能なら有効値(true)を返す。</returns>
        public bool CanSkipCheckConnection()
        {
            lock (_lock)
            {
                // Whether the connection check can be skipped is decided by the manager under the
                // lock.
                return _manager.CanSkipCheckConnection();
            }
        }

        /// <summary>
        /// 機器検出チェックが完了することを確認する。
        /// 未確認と未設定とエラーという機器が無いことを意味する。
        /// </summary>
        /// <returns>結果。キャンセル可能なら有効値(true)を返す。</returns>
        public bool IsFwCheckCleared()
        {
            lock (_lock)
            {
                // The firmware check result comes from the manager, read under the lock.
                return _manager.IsFwCheckCleared();
            }
        }

        /// <summary>
        /// 機器コンフィグ状態チェックが完了していることを確認する。
        /// 再コンフィグが必要な機器が無いことを意味する。
        /// </summary>
        /// <returns>結果。キャンセル可能なら有効値(true)を返す。</returns>
        public bool IsGuiCheckCleared()
        {
            lock (_lock)
            {
                // The manager decides whether any unit still needs reconfiguration, under the
                // lock.
                return _manager.IsGuiCheckCleared();
            }
        }

        /// <summary>
        /// UnitIDチェックが完了していえれることを確認する。
        /// </summary>
        /// <returns>結果。キャンセル可能なら有効値(true)を返す</returns>
        public bool IsUnitIDCheckCleared()
        {
            lock (_lock)
            {
                // The unit id check result comes from the manager, read under the lock.
                return _manager.IsUnitIDCheckCleared();
            }
        }

        /// <summary>
        /// 機器の書き込み可能状態を更新する。
        /// </summary>
        /// <param name="list">判定元のリスト。</param>
        /// <returns>書き込み状態。</returns>
        public ALControlLibIF.SpeakerInformationState CheckConfiguration(ReceiveBulkEntityManager list)
        {
            lock (_lock)
            {
                // The manager derives the returned state from the given list while the lock is
                // held.
                return _manager.CheckConfiguration(list);
            }
        }
    }
}
