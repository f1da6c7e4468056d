/*
 * Keeps the registry of speaker unit records behind one lock object. Each record gets a device ID
 * from 1 to 0xFFFE when it is registered, and can then be looked up by device ID, linked speaker
 * number, IP address or MAC address. Records enter through CreateDeviceInfomation or AddDevice and
 * leave through DeleteDevice, DeleteErrorDevice or ClearDevices. The Make methods sort the
 * registry and split device IDs into entity lists for the check screens, and the Is...Cleared
 * family combines firmware, unit ID and IP duplicate tests per device or over the whole registry.
 * AddBulkUnitList and CheckConfiguration validate the stack-link data of units picked for bulk
 * processing, optionally limited to the circle whose master IP was stored by SetBulkMasterIp.
 * Because a C# lock is reentrant on the owning thread, methods holding _lock can freely call other
 * locking members such as FindDevice.
 */
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControlLib.Interface;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    ///     スピーカーユニットに関する情報の一覧を管理するクラス。
    ///     マルチスレッド対応済み。
    /// </summary>
    public sealed class SpeakerUnitManager
    {
        /// <summary>
        /// Guards _devices, _deviceIdCounter and _bulkMasterIp. Nested calls between members that
        /// each take it are allowed because Monitor locks can be re-entered by the thread that
        /// already holds them.
        /// </summary>
        private object _lock = new object();       // ロックオブジェクト
        /// <summary>
        /// Holds the last device ID handed out by GetDeviceId, not a count of devices. It only
        /// moves forward and wraps back to 1, so a freed ID is reused only after the counter has
        /// cycled round to it.
        /// </summary>
        private ushort _deviceIdCounter = 0;         // デバイスに付けられたデバイスID
        /// <summary>
        /// Records stay in registration order. Methods that need another order sort a query over
        /// the list with OrderBy and leave the list itself untouched.
        /// </summary>
        private readonly List<SpeakerUnitInformation> _devices;  // ID割り当て済みスピーカーユニット情報の一覧
        /// <summary>
        /// When null, AddBulkUnitList accepts units from any circle. When set, only units whose
        /// MasterSpeakerIP equals this address pass.
        /// </summary>
        private System.Net.IPAddress _bulkMasterIp = null;     // 一括処理対象機器からなるサークルの制御局

        /// <summary>
        ///     コンストラクター。
        /// </summary>
        public SpeakerUnitManager()
        {
            _devices = new List<SpeakerUnitInformation>();
        }

        /// <summary>
        ///     新規の機器情報を作成し、デバイスIDを割り当てて登録する。
        /// </summary>
        /// <returns>スピーカーユニット情報（各項目がデフォルト値）</returns>
        public SpeakerUnitInformation CreateDeviceInfomation()
        {
            SpeakerUnitInformation res = new SpeakerUnitInformation();
            // AddDevice overwrites SpeakerDeviceId with a fresh ID, so the returned record is
            // already registered and can be found by that ID.
            this.AddDevice(res);
            return res;
        }

        /// <summary>
        ///     プロジェクトファイルから得られたスピーカー情報によりデバイス情報を生成して登録する。
        /// </summary>
        /// <param name="spkInfo">スピーカー情報。</param>
        /// <returns></returns>
        public SpeakerUnitInformation CreateDeviceInfomation(ProjectParameterSection.SpkInformation spkInfo)
        {
            ushort device_id;
            SpeakerUnitInformation res;

            // GetDeviceId runs under the lock, and the record is added by the inner overload
            // before the lock is released, so no other thread can be handed the same ID in
            // between. The inner overload locks again, which the reentrant lock permits.
            lock (_lock)
            {
                device_id = GetDeviceId();
                res = CreateDeviceInfomation(spkInfo, device_id);
            }

            return res;
        }

        /// <summary>
        ///     プロジェクトファイルから得られた機器情報からデバイス情報を生成して登録する。
        /// </summary>
        /// <param name="spkInfo">スピーカー情報。</param>
        /// <param name="deviceId">IDクラスからもらったデバイスのID。</param>
        /// <returns>スピーカーユニットの情報。</returns>
        public SpeakerUnitInformation CreateDeviceInfomation(ProjectParameterSection.SpkInformation spkInfo, ushort deviceId)
        {
            // Unlike AddDevice, this overload uses the caller's deviceId as given and does not
            // look for it among IDs already in use.
            var res = new SpeakerUnitInformation();

            // プロジェクトファイルから得られたスピーカー情報
            res.LinkSpeakerId = spkInfo._idx;
            res.SpeakerDeviceId = deviceId;

            // 一時LAN情報の取得 
            res.LanInfo.IpAddress = spkInfo.LinkSpkInformation._spkAddress;
            // The current settings (LanInfo) and the pending settings (UpdateLanInfo) both start
            // from the project's linked address and MAC with IsEdit cleared. Nothing counts as
            // changed until UpdateLanInfo is edited elsewhere.
            res.LanInfo.MacAddress = spkInfo.LinkSpkInformation._spkMacAddress;
            res.LanInfo.IsEdit = false;
            res.UpdateLanInfo.IpAddress = spkInfo.LinkSpkInformation._spkAddress;
            res.UpdateLanInfo.MacAddress = spkInfo.LinkSpkInformation._spkMacAddress;
            res.UpdateLanInfo.IsEdit = false;
            // ユニットID情報の取得
            res.UnitIdInfo.UnitId = spkInfo._idx;
            // The unit ID starts equal to the project speaker index, the same value stored in
            // LinkSpeakerId, so a freshly created record is found by FindSpeaker with its unit ID.
            res.UnitIdInfo.IsEdit = false;
            // 接続状態の確定
            res.DeviceStatus = spkInfo.LinkSpkInformation._spkMacAddress == 0 ? (byte)1 : (byte)2;

            // DeviceStatus is 1 when the linked MAC is 0 and 2 otherwise. Both values are accepted
            // by MakeUnitIpList and GetOnlinizeUnitList. The record is fully populated before it
            // is added under the lock, so readers never see it half filled.
            lock (_lock)
            {
                _devices.Add(res);
            }

            return res;
        }
        /// <summary>
        /// Registers an existing record after giving it a new device ID, replacing whatever
        /// SpeakerDeviceId it had. Returns false only for null, which leaves the list unchanged.
        /// </summary>
        public bool AddDevice(SpeakerUnitInformation device_info)
        {
            if (device_info == null) return false;

            lock (_lock)
            {
                // Choosing the ID and inserting the record under one lock keeps two threads from
                // being given the same free ID.
                device_info.SpeakerDeviceId = GetDeviceId();
                _devices.Add(device_info);
            }
            return true;
        }

        /// <summary>
        ///     機器情報一覧から引数で渡されたデバイスIDと一致する機器情報を得る。
        /// </summary>
        /// <param name="deviceId">機器情報取得元のデバイスID。</param>
        /// <returns>引数で渡されたデバイスIDの機器情報。</returns>
        public SpeakerUnitInformation FindDevice(ushort deviceId)
        {
            lock (_lock)
            {
                try
                {
                    // List.Find returns the first match in registration order, or null. The catch
                    // turns any exception raised while matching into the same null result as no
                    // match.
                    return _devices.Find(spk => spk.SpeakerDeviceId == deviceId);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///     スピーカーリスト上のスピーカー番号から機器情報を得る。
        /// </summary>
        /// <param name="speakerId">機器情報取得元のスピーカー情報。</param>
        /// <returns>引数で渡されたデバイスIDの機器情報。</returns>
        public SpeakerUnitInformation FindSpeaker(ushort speakerId)
        {
            lock (_lock)
            {
                try
                {
                    // Matches LinkSpeakerId, the project speaker index copied in by the
                    // SpkInformation overload. When several records share it, the first in
                    // registration order wins.
                    return _devices.Find(spk => spk.LinkSpeakerId == speakerId);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///     機器情報一覧から引数で渡されたIPアドレスを現在lan上で持つ機器情報を得る。
        /// </summary>
        /// <param name="ip_addr">機器情報取得元のIPアドレス。</param>
        /// <returns>引数で渡されたIPアドレスを現在のIPアドレスとする機器情報。</returns>
        public SpeakerUnitInformation FindIpDevice(uint ip_addr)
        {
            lock (_lock)
            {
                try
                {
                    // Compares the current address in LanInfo, not the pending one in
                    // UpdateLanInfo. A device whose new address is still being edited is therefore
                    // found by its old address.
                    return _devices.Find(spk => spk.LanInfo.IpAddress == ip_addr);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///     機器情報一覧から引数で渡されたMACアドレスの機器の機器情報を得る。
        /// </summary>
        /// <param name="mac_addr">機器情報取得元のMACアドレス。</param>
        /// <returns>引数で渡されたMACアドレスを持つ機器の機器情報。</returns>
        public SpeakerUnitInformation FindMacDevice(ulong mac_addr)
        {
            lock (_lock)
            {
                try
                {
                    // Also searches LanInfo. Records created from the project with MAC 0 all carry
                    // 0 here, so a search for 0 returns only the earliest of them.
                    return _devices.Find(spk => spk.LanInfo.MacAddress == mac_addr);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///     機器情報一覧から制御局のユニットの機器情報を得る。
        /// </summary>
        /// <returns>制御局のユニットの機器情報。</returns>
        public SpeakerUnitInformation FindMasterDevice()
        {
            SpeakerUnitInformation result = null;

            lock (_lock)
            {
                // The circle is identified from the first registered record's MasterSpeakerIP, so
                // the list must not be empty. An empty list makes the indexer throw
                // ArgumentOutOfRangeException.
                var masterIp = _devices[0].StackLinkStructInfo.MasterSpeakerIP;
                var masterIpValue = MELDARIA.ALControlLib.Common.UtilityProcessor.ConvertIpAddress2UnsignedInteger32(masterIp);
                // The unit whose current IP equals the master IP is preferred. SingleOrDefault
                // throws if two registered units report that IP.
                result = _devices.SingleOrDefault(unit => unit.LanInfo.IpAddress.Equals(masterIpValue));
                if (result == null)
                {
                    // Fallback when no unit currently holds the master IP: take the first unit
                    // that names this master. _devices[0] itself names it, so this lookup always
                    // finds a record.
                    result = _devices.First(unit => unit.StackLinkStructInfo.MasterSpeakerIP.Equals(masterIp));
                }
            }

            return result;
        }

        /// <summary>
        ///     対象ユニットの所属するサークルの制御局ユニットの遅延時間を得たプリセット番号を取得する。
        /// </summary>
        /// <param name="spk">サークルユニット情報。</param>
        /// <returns>遅延時間を得たプリセット番号。</returns>
        public byte GetCirclePresetNo(SpeakerUnitInformation spk)
        {
            SpeakerUnitInformation master_device_info = null;
            lock (_lock)
            {
                // 機器情報が持つ制御局IPアドレスからサークル制御局のデバイス情報を得る
                var masterIp = spk.StackLinkStructInfo.MasterSpeakerIP;
                // This is the same lookup as FindMasterDevice, but it starts from spk's own master
                // IP. spk does not have to be in the registry.
                var masterIpValue = MELDARIA.ALControlLib.Common.UtilityProcessor.ConvertIpAddress2UnsignedInteger32(masterIp);
                master_device_info = _devices.SingleOrDefault(unit => unit.LanInfo.IpAddress.Equals(masterIpValue));
                if (master_device_info == null)
                {
                    // When no unit owns the master IP, the first unit naming that master is used
                    // instead. If spk is registered it qualifies itself, so First throws only for
                    // an unregistered spk whose master no registered unit names.
                    master_device_info = _devices.First(unit => unit.StackLinkStructInfo.MasterSpeakerIP.Equals(masterIp));
                }
                // The master's current preset number is read while the lock is still held.
                return master_device_info.SyncStatus.CurrentPresetNo;
            }
        }

        /// <summary>
        ///     引数のデバイスIDと一致する機器が機器情報リストから削除する
        /// </summary>
        /// <param name="deviceId">削除する機器情報のスピーカーID。</param>
        public void DeleteDevice(ushort deviceId)
        {
            SpeakerUnitInformation deviceInfo;

            lock (_lock)
            {
                // スピーカー情報一覧からスピーカーIDが一致するスピーカー情報を検索して削除する
                deviceInfo = FindDevice(deviceId);
                // FindDevice re-enters the held lock. For an unknown ID it returns null, and
                // Remove(null) matches nothing, because no path here adds a null record, so the
                // list is left unchanged.
                _devices.Remove(deviceInfo);
            }
        }
        /// <summary>
        /// 前回ユニットチェックが完了していない機器情報を削除する
        /// </summary>
        public void DeleteErrorDevice()
        {
            lock (_lock)
            {
                //チェック中の情報を削除
                var temp_list = _devices.Where(spk => !IsUnitCheckCleared(spk.SpeakerDeviceId)).ToList();
                // The query is copied with ToList first, because removing from _devices while the
                // query is still enumerating it would throw InvalidOperationException. Each record
                // is judged by IsUnitCheckCleared(ushort), so units that fail the IP, firmware or
                // unit ID test are removed, and so are units whose check is not yet completed.
                foreach (var item in temp_list)
                {
                    _devices.Remove(item);
                }
            }
        }

        /// <summary>
        ///     機器情報一覧から全機器情報を消す
        /// </summary>
        public void ClearDevices()
        {
            lock (_lock)
            {
                _devices.Clear();
            }
        }

        /// <summary>
        ///     機器情報リストを複製して呼出し元に渡す。
        /// </summary>
        /// <returns>機器情報一覧。</returns>
        public IEnumerable<SpeakerUnitInformation> GetAllDevice()
        {
            var result = default(List<SpeakerUnitInformation>);
            lock (_lock)
            {
                // A new list is built under the lock, so the caller can enumerate it while other
                // threads change _devices. The records are the same objects, so changes made to
                // them through the copy are shared.
                result = new List<SpeakerUnitInformation>();
                result.AddRange(_devices);
            }
            return result;
        }

        /// <summary>
        ///     機器情報リストが持つIPアドレス変更対象機器から機器の数分IPアドレス変更トランザクションを作成する
        /// </summary>
        /// <param name="transactions">IPアドレス変更トランザクション。</param>
        /// <returns> True:成功、False:失敗。</returns>
        public bool MakeIpChangingTransactions(MainControlProcessorSection.IpChangingTransactionManager transactions)
        {
            // A null manager is reported as failure before any lock is taken.
            if (transactions == null)
            {
                return false;
            }

            lock (_lock)
            {
                // IPアドレスが編集済みの機器情報からデバイスIDを取り出してトランザクションを生成する。
                var editedDevices = _devices.Where(item => item.UpdateLanInfo.IsEdit);
                foreach (var device_info in editedDevices)
                {
                    // One transaction is created for each record whose pending LAN settings are
                    // flagged as edited, in registration order. The second argument is 0 for every
                    // one.
                    transactions.CreateNewTransactionInformation(device_info.SpeakerDeviceId, 0);
                }
            }
            return true;
        }

        /// <summary>
        ///     機器情報リストが持つIPアドレス・機器状態から正常なIPアドレスを保持する機器と不正なIPアドレスを保持する機器を列にする。
        ///     IPアドレスが不正になる条件は、
        ///       ・未接続であること
        ///       ・編集済みIPアドレスが他の機器と重複していること
        /// </summary>
        /// <param name="good_list">正常機器格納先一覧。</param>
        /// <param name="bad_list">不正機器格納先一覧。</param>
        /// <returns>True:成功、False:失敗。</returns>
        public bool MakeUnitIpList(Entities.MachineEntityManager good_list, Entities.MachineEntityManager bad_list)
        {
            try
            {
                // Both lists are cleared before the lock is taken. If an exception occurs, the
                // method returns false and the caller may find the lists partly filled.
                good_list.Clear();
                bad_list.Clear();

                lock (_lock)
                {
                    // Sorting by current IP makes both lists come out in address order. The
                    // duplicate test below, however, uses the pending UpdateLanInfo address.
                    var devices = _devices.OrderBy(item => item.LanInfo.IpAddress);
                    foreach (var device in devices)
                    {
                        // 未接続機器
                        if (device.DeviceStatus != 1 &&
                            device.DeviceStatus != 2)
                        {
                            // Any DeviceStatus other than 1 or 2 goes straight to bad_list without
                            // the duplicate test.
                            bad_list.Add(new Entities.MachineEntity(device.SpeakerDeviceId));
                            continue;
                        }

                        // IPアドレスが重複している場合
                        if (IsExistIpAddress(device.UpdateLanInfo.IpAddress, device.SpeakerDeviceId))
                        {
                            // A device is bad when any other device's pending address equals its
                            // own, so both members of a duplicate pair land here. Example: devices
                            // 3 and 7 both pending address value 100 are both bad.
                            bad_list.Add(new Entities.MachineEntity(device.SpeakerDeviceId));
                        }
                        else
                        {
                            good_list.Add(new Entities.MachineEntity(device.SpeakerDeviceId));
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     機器情報リストが持つFw・機器状態から正常なFwを保持する機器と不正なFwを保持する機器を列にする。
        /// </summary>
        /// <param name="good_list">正常機器格納先一覧。</param>
        /// <param name="bad_list">不正機器格納先一覧。</param>
        /// <returns>True:成功、False:失敗。</returns>
        public bool MakeUnitFirmwareList(Entities.MachineEntityManager good_list, Entities.MachineEntityManager bad_list)
        {
            try
            {
                // Farmwareバージョンの取得
                var CurrentVersion = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SystemConfig.FarmwareVersion >> 8;

                good_list.Clear();
                bad_list.Clear();
                lock (_lock)
                {
                    var devices = _devices.OrderBy(item => item.LanInfo.IpAddress);
                    foreach (var device in devices)
                    {
                        ulong deviceVersion = device.FwVersionInfo.FwVersion >> 8;
                        // 機器の状態判定
                        if (!device.JobStatus.IsUnitCheckCompleted)
                        {
                            // A unit whose check is not completed is bad whatever its firmware
                            // value.
                            bad_list.Add(new Entities.MachineEntity(device.SpeakerDeviceId));
                            continue;
                        }

                        // ファームウェアが異なる場合
                        if (CurrentVersion != deviceVersion)
                        {
                            bad_list.Add(new Entities.MachineEntity(device.SpeakerDeviceId));
                        }
                        else
                        {
                            good_list.Add(new Entities.MachineEntity(device.SpeakerDeviceId));
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     機器情報リストが持つユニットID・機器状態から正常ユニットIDを保持する機器と不正ユニットIDを保持する機器を列にする。
        /// </summary>
        /// <param name="good_list">正常機器格納先一覧。</param>
        /// <param name="bad_list">不正機器格納先一覧。</param>
        /// <returns>True:成功、False:失敗。</returns>
        public bool MakeUnitIdList(Entities.MachineEntityManager good_list, Entities.MachineEntityManager bad_list)
        {
            try
            {
                good_list.Clear();
                bad_list.Clear();

                lock (_lock)
                {
                    // Ordered by unit ID. Each device is classified by
                    // IsUnitIDCheckCleared(ushort), which also rejects duplicates and mismatches
                    // with the project speaker list.
                    var devices = _devices.OrderBy(item => item.UnitIdInfo.UnitId);
                    foreach (var device in devices)
                    {
                        // ユニットIDが問題ない場合
                        if (IsUnitIDCheckCleared(device.SpeakerDeviceId))
                        {
                            good_list.Add(new Entities.MachineEntity(device.SpeakerDeviceId));
                        }
                        else
                        {
                            bad_list.Add(new Entities.MachineEntity(device.SpeakerDeviceId));
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     機器情報リストをユニットデータ通信エラーチェック画面の接続状態リストで使用する値に整形し列に格納する。
        /// </summary>
        /// <param name="list">チェック状態格納先一覧。</param>
        /// <returns>True:成功、False:失敗。</returns>
        public bool MakeCheckingConnectionList(Entities.ConnectionEntityManager list)
        {
            try
            {
                // The list is cleared first. Every device gets one connection entity in unit ID
                // order, whatever its state.
                list.Clear();

                lock (_lock)
                {
                    var deviceList = _devices.OrderBy(item => item.UnitIdInfo.UnitId);
                    foreach (var device in deviceList)
                    {
                        list.Add(new Entities.ConnectionEntity(device.SpeakerDeviceId));
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     機器情報リストの機器接続状態順で通信ユニットの状態格納リスト機器状態割り当てリストに入力して通信ユニットの状態格納リスト機器状態割り当てリスト渡す。
        /// </summary>
        /// <param name="list">通信ユニットの状態格納リスト機器状態割り当てリスト。</param>
        /// <returns>True:成功、False:失敗。</returns>
        public bool MakeCommunicationUnitStateList(Entities.CommunicationUnitEntityManager list)
        {
            try
            {
                list.Clear();

                lock (_lock)
                {
                    var deviceList = _devices.OrderBy(item => item.UnitIdInfo.UnitId);
                    foreach (var device in deviceList)
                    {
                        // The list is cleared first, then every device gets one entity in unit ID
                        // order, each with 0 as the second argument. False is returned only when
                        // an exception occurs.
                        list.Add(new Entities.CommunicationUnitEntity(device.SpeakerDeviceId, 0));
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores the circle restriction used by AddBulkUnitList, or clears it when given null.
        /// AddBulkUnitList holds the lock for its whole run, so it sees either the old value or the
        /// new one, never a change midway.
        /// </summary>
        public void SetBulkMasterIp(System.Net.IPAddress masterIp)
        {
            lock (_lock)
            {
                _bulkMasterIp = masterIp;
            }
        }

        /// <summary>
        /// Validates one device for bulk processing and appends it to list if every rule passes.
        /// Returns true both when it is added and when an entity with that ID is already in list.
        /// Returns false, leaving list unchanged, for an unknown ID or any failed rule.
        /// </summary>
        public bool AddBulkUnitList(Entities.ReceiveBulkEntityManager list, ushort deviceId)
        {
            lock (_lock)
            {
                // 既に一致デバイスが登録済みは何もしない
                if (list.Collection.Any(item => item.ID == deviceId))
                    return true;

                // 新規の場合指定のデバイスIDのデバイス情報を取得
                var deviceInfo = _devices.SingleOrDefault(unit => unit.SpeakerDeviceId == deviceId);
                // An unknown device ID is rejected with false rather than an exception.
                if (deviceInfo == null)
                    return false;

                // Farmwareバージョンの取得
                var CurrentVersion = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SystemConfig.FarmwareVersion >> 8;
                // Firmware is compared above the low 8 bits, as in MakeUnitFirmwareList.
                ulong deviceVersion = deviceInfo.FwVersionInfo.FwVersion >> 8;
                var stackInfo = deviceInfo.StackLinkStructInfo;

                //不適切な機器の状態は除外
                if (!deviceInfo.JobStatus.IsUnitCheckCompleted ||
                     deviceVersion != CurrentVersion)
                {
                    return false;
                }

                // 不適切なユニットIDは除外
                if (deviceInfo.UnitIdInfo.UnitId == 0xFFFF || deviceInfo.UnitIdInfo.UnitId == 0)
                {
                    return false;
                }

                // 不適切なスピーカー情報は除外
                if (string.IsNullOrEmpty(stackInfo.MasterStackName) ||
                    string.IsNullOrEmpty(stackInfo.StackName) ||
                    string.IsNullOrEmpty(stackInfo.MasterSpeakerName) ||
                    string.IsNullOrEmpty(stackInfo.MainSpeakerName) ||
                    string.IsNullOrEmpty(stackInfo.SpeakerName))
                {
                    return false;
                }
                // Every count and index must be at least 1. Combined with the upper bound below,
                // StacklinkCount and StacklinkIndex must both be exactly 1.
                if (stackInfo.StacklinkCount == 0 || stackInfo.StacklinkIndex == 0 ||
                    stackInfo.StackCount == 0 || stackInfo.StackIndex == 0 ||
                    stackInfo.SpeakerCount == 0 || stackInfo.SpeakerIndex == 0)
                {
                    return false;
                }

                // メインスピーカーとスピーカーの区別
                var isMainSpeaker = (deviceInfo.SpeakerType == 1);
                var isMatchMainSpeaker = (stackInfo.MainSpeakerName == stackInfo.SpeakerName);
                var isMatchMainSpeakerIndex = (stackInfo.SpeakerIndex == 1);
                // SpeakerType 1 must go together with MainSpeakerName equalling SpeakerName and
                // with SpeakerIndex 1, and any other type must have neither. Example: type 1 at
                // index 2 fails, and any other type at index 1 fails as well.
                if ((isMainSpeaker != isMatchMainSpeaker) || (isMainSpeaker != isMatchMainSpeakerIndex))
                {
                    return false;
                }

                // スタック要素の情報チェック
                if (stackInfo.StacklinkCount > 1 || stackInfo.StacklinkIndex > 1)
                {
                    return false;
                }
                // The upper limits come from Common.Constant. A value equal to the limit is still
                // accepted.
                if (stackInfo.StackCount > Common.Constant.SYS_STACK_MAX || stackInfo.StackIndex > Common.Constant.SYS_STACK_MAX)
                {
                    return false;
                }
                if (stackInfo.SpeakerCount > Common.Constant.SYS_STACK_SPK_MAX || stackInfo.SpeakerIndex > Common.Constant.SYS_STACK_SPK_MAX)
                {
                    return false;
                }

                // 制御局がサークル指定されている場合、不正な同期サークルは除外
                if ((_bulkMasterIp != null) && (!(_bulkMasterIp.Equals(stackInfo.MasterSpeakerIP))))
                {
                    // Applies only when SetBulkMasterIp has stored an address: a unit whose master
                    // differs from it is refused.
                    return false;
                }

                // サークル制御局比較してサークル内に不正な変動がないか判定する
                var circleUnits = _devices.Where(unit => stackInfo.MasterSpeakerIP.Equals(unit.StackLinkStructInfo.MasterSpeakerIP) && !(deviceInfo.SpeakerDeviceId == unit.SpeakerDeviceId));
                // The circle is every other registered unit with the same master IP, whether or
                // not it is already in list; the unit itself is excluded by device ID. The query
                // is lazy and is evaluated again by each Count and Any below, all under the same
                // lock.
                if ((circleUnits != null) && (circleUnits.Count() > 0))
                {
                    // サークル入力情報チェック
                    if (circleUnits.Any(unit => unit.StackLinkStructInfo.MasterSpeakerName != stackInfo.MasterSpeakerName))
                    {
                        return false;
                    }
                    // No circle member may hold this unit's unit ID. All members must agree on
                    // StacklinkIndex and StackCount, and, as tested just before, on
                    // MasterSpeakerName.
                    if (circleUnits.Any(unit => unit.UnitIdInfo.UnitId == deviceInfo.UnitIdInfo.UnitId))
                    {
                        return false;
                    }
                    if (circleUnits.Any(unit => unit.StackLinkStructInfo.StacklinkIndex != stackInfo.StacklinkIndex ||
                                              unit.StackLinkStructInfo.StackCount != stackInfo.StackCount))
                    {
                        return false;
                    }

                    // インデックス比較してサークル内に不正な変動がないか判定する
                    var stackUnits = circleUnits.Where(unit => unit.StackLinkStructInfo.StackIndex == stackInfo.StackIndex);
                    // Units in the same stack (same StackIndex) must share MainSpeakerName and
                    // SpeakerCount, and none may already hold this unit's SpeakerIndex. Example: a
                    // unit at stack 2, speaker 3 is refused if another circle unit is already
                    // stack 2, speaker 3.
                    if ((stackUnits != null) && (stackUnits.Count() > 0))
                    {
                        // スタック入力情報チェック
                        if (stackUnits.Any(unit => unit.StackLinkStructInfo.MainSpeakerName != stackInfo.MainSpeakerName))
                        {
                            return false;
                        }
                        if (stackUnits.Any(unit => unit.StackLinkStructInfo.SpeakerCount != stackInfo.SpeakerCount))
                        {
                            return false;
                        }
                        if (stackUnits.Any(unit => unit.StackLinkStructInfo.SpeakerIndex == stackInfo.SpeakerIndex))
                        {
                            return false;
                        }
                    }
                }

                // チェックが完了、新規の機器情報を一括処理対象機器リストに追加
                list.Add(new Entities.ConnectionEntity(deviceInfo.SpeakerDeviceId));
            }

            return true;
        }

        /// <summary>
        ///     デバイスID・IPアドレスを加味してIPアドレスが重複しているか確認する。
        /// </summary>
        /// <param name="device_id">チェック対象機器のデバイスID。</param>
        /// <returns>True:重複している、False:重複していない。</returns>
        public bool IsDuplicateIpDevice(ushort device_id)
        {
            // FindDevice takes and releases the lock by itself. An unknown ID reports no
            // duplicate.
            var device_info = FindDevice(device_id);
            if (device_info == null)
            {
                return false;
            }

            bool exist;
            lock (_lock)
            {
                // The device's pending address is compared with every other device's pending
                // address.
                exist = IsExistIpAddress(device_info.UpdateLanInfo.IpAddress, device_id);
            }

            return exist;
        }

        /// <summary>
        ///     機器情報リストの機器状態が接続済みもしくは未接続な機器情報を列にして呼出し元に渡す。
        /// </summary>
        /// <returns>機器情報リストの機器状態が接続済みもしくは未接続な機器情報。</returns>
        public IEnumerable<SpeakerUnitInformation> GetOnlinizeUnitList()
        {
            var ret = new List<SpeakerUnitInformation>();
            lock (_lock)
            {
                // Keeps the units with DeviceStatus 1 or 2, the same values MakeUnitIpList
                // accepts. The copy is made under the lock.
                ret.AddRange(_devices.Where(device => device.DeviceStatus == 1 || device.DeviceStatus == 2));
            }
            return ret;
        }

        /// <summary>
        ///     機器情報リストのユニットチェック状態·変更フラグからユニットID変更対象機器を列にして呼出し元に渡す。
        /// </summary>
        /// <returns>機器情報リストのユニットID·変更フラグからユニットID変更対象機器。</returns>
        public IEnumerable<SpeakerUnitInformation> GetUnitIdUpdatingList()
        {
            var ret = new List<SpeakerUnitInformation>();
            lock (_lock)
            {
                // Selects units whose check is completed and whose unit ID has been edited.
                ret.AddRange(_devices.Where(device => device.JobStatus.IsUnitCheckCompleted && device.UnitIdInfo.IsEdit));
            }
            return ret;
        }

        /// <summary>
        ///     IPアドレス·デバイスIDを加味してIPアドレスが重複しているか確認する
        /// </summary>
        /// <param name="ip_addr">チェック対象のIPアドレス。</param>
        /// <param name="ignore_device">チェックから除外するデバイスID。</param>
        /// <returns>True:重複している、False:重複していない。</returns>
        private bool IsExistIpAddress(uint ip_addr, ushort ignore_device)
        {
            // The caller must hold _lock. Pending UpdateLanInfo addresses are compared and
            // ignore_device is skipped, so a device never counts as its own duplicate.
            return _devices.Any(device => device.SpeakerDeviceId != ignore_device && device.UpdateLanInfo.IpAddress == ip_addr);
        }

        /// <summary>
        ///     ユニットID·デバイスIDを加味してユニットIDが重複しているか
        /// </summary>
        /// <param name="unit_id">チェック対象のユニットID。</param>
        /// <param name="ignore_device">チェックから除外するデバイスID。</param>
        /// <returns>True:重複している、False:重複していない</returns>
        private bool IsDuplicateUnitId(ushort unit_id, ushort ignore_device)
        {
            // The caller must hold _lock. Only units whose check is completed are counted, so an
            // unchecked unit with the same ID does not make another unit a duplicate.
            return _devices.Any(device => device.SpeakerDeviceId != ignore_device && device.JobStatus.IsUnitCheckCompleted && device.UnitIdInfo.UnitId == unit_id);
        }

        /// <summary>
        ///     設定済みのデバイスIDから未使用のデバイスIDを取得する。
        /// </summary>
        /// <returns>未使用のデバイスID。</returns>
        private ushort GetDeviceId()
        {
            // Callers hold _lock while calling this and while adding the record, so the ID
            // returned stays unused until it is assigned.
            SpeakerUnitInformation tmp;
            do
            {
                // 65535は使用しない
                _deviceIdCounter++;
                // 0 and 0xFFFF are never issued. Incrementing past 0xFFFE gives 0xFFFF, which is
                // reset to 1, and a counter that wrapped to 0 is reset the same way. Example: with
                // the counter at 0xFFFE and ID 1 taken, the loop tries 1 and returns 2.
                if (_deviceIdCounter == 0xFFFF || _deviceIdCounter == 0)
                {
                    _deviceIdCounter = 1;
                }

                // デバイスIDが使用されているか確認
                tmp = FindDevice(_deviceIdCounter);
            } while (tmp != null);

            // The loop ends only when FindDevice returns null, that is, when the counter's value
            // is not held by any record.
            return _deviceIdCounter;
        }

        /// <summary>
        /// 機器情報リストから登録機器が無いか、全情報に問題がないか確認する
        /// </summary>
        /// <returns>True:全機器に問題がない False:問題あり</returns>
        public bool IsUnitCheckCleared()
        {
            try
            {
                lock (_lock)
                {
                    // An empty registry counts as not cleared. Otherwise every device must pass
                    // the per-device check.
                    if (_devices.Count == 0) return false;
                    return _devices.All(spk => IsUnitCheckCleared(spk.SpeakerDeviceId));
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// デバイスIDに対応する機器リストから、ユニットチェックに問題ないか確認する
        /// </summary>
        /// <param name="device_id">ユニットデバイスID</param>
        /// <returns>True:機器に問題ない False:問題あり</returns>
        public bool IsUnitCheckCleared(ushort device_id)
        {
            try
            {
                lock (_lock)
                {
                    // A device is clear when three things all hold: no other device's pending
                    // address equals this device's current LanInfo address, the firmware check
                    // passes, and the unit ID check passes. An unknown ID leaves spkUnit null, and
                    // the exception that follows is caught and reported as false.
                    var spkUnit = FindDevice(device_id);
                    return !IsExistIpAddress(spkUnit.LanInfo.IpAddress, device_id) &&
                        IsFwCheckCleared(device_id) &&
                        IsUnitIDCheckCleared(device_id);
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 登録機器情報から通信エラーチェックの条件を満たしているか確認する
        /// </summary>
        /// <returns>true:判定していない機器等がなくなった false:まだ判定していない機器等が存在する</returns>
        public bool CanSkipCheckConnection()
        {
            try
            {
                lock (_lock)
                {
                    // An empty registry gives false.
                    if (_devices.Count == 0) return false;
                    // 判定処理が終了している機器で欠損を感知したら終了する
                    var temp_first_error = _devices.Any(spk => spk.JobStatus.IsUnitCheckCompleted && !IsUnitCheckCleared(spk.SpeakerDeviceId));
                    // Any device whose check is completed but which is not clear blocks the skip;
                    // devices not yet checked are not counted as failures here. Otherwise the
                    // result is true if at least one device is clear. Example: A completed and
                    // clear, B unchecked gives true; if A were completed but not clear, the result
                    // would be false.
                    if (temp_first_error) return false;
                    // 問題のない機器が1台以上存在するか確認する
                    return _devices.Any(spk => IsUnitCheckCleared(spk.SpeakerDeviceId));
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 機器情報リストから登録機器が無いか、全情報のファームバージョンが問題にないか確認する
        /// </summary>
        /// <returns>True:全機器に問題がない False:問題あり</returns>
        public bool IsFwCheckCleared()
        {
            try
            {
                lock (_lock)
                {
                    // An empty registry gives false. Otherwise every device must pass
                    // IsFwCheckCleared(ushort).
                    if (_devices.Count == 0) return false;
                    return _devices.All(spk => IsFwCheckCleared(spk.SpeakerDeviceId));
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// デバイスIDに対応する機器リストから、ファームチェックに問題ないか確認する
        /// </summary>
        /// <param name="device_id">ユニットデバイスID</param>
        /// <returns>True:機器に問題ない False:問題あり</returns>
        private bool IsFwCheckCleared(ushort device_id)
        {
            try
            {
                lock (_lock)
                {
                    // Passes only when the unit's check is completed and its version equals the
                    // app's version above the low 8 bits. An unknown ID throws inside the lock and
                    // yields false.
                    var CurrentVersion = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SystemConfig.FarmwareVersion >> 8;
                    var spkUnit = FindDevice(device_id);
                    var tempVal = spkUnit.FwVersionInfo.FwVersion >> 8;
                    if (spkUnit.JobStatus.IsUnitCheckCompleted &&
                        CurrentVersion == tempVal)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 機器情報リストから登録機器が無いか、全情報のGUIが問題にないか確認する
        /// </summary>
        /// <returns>True:全機器に問題がない False:問題あり</returns>
        public bool IsGuiCheckCleared()
        {
            try
            {
                lock (_lock)
                {
                    // An empty registry gives false. Otherwise every device must pass the GUI
                    // version test.
                    if (_devices.Count == 0) return false;
                    return _devices.All(spk => IsGuiCheckCleared(spk.SpeakerDeviceId));
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// デバイスIDに対応する機器リストから、GUIチェックに問題ないか確認する
        /// </summary>
        /// <param name="device_id">ユニットデバイスID</param>
        /// <returns>True:機器に問題ない False:問題あり</returns>
        private bool IsGuiCheckCleared(ushort device_id)
        {
            try
            {
                lock (_lock)
                {
                    var CurrentVersion = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SystemConfig.FarmwareVersion >> 8;
                    var spkUnit = FindDevice(device_id);
                    var tempVal = spkUnit.FwVersionInfo.FwVersion;
                    // The all-ones value is left unshifted and accepted outright. Any other value
                    // passes when, above the low 8 bits, it is not newer than the app's version.
                    // Example: app 0x010300 gives 0x0103 and device 0x0102FF gives 0x0102, so the
                    // result is true. Unlike the firmware check, this one does not require the
                    // unit check to be completed.
                    if (tempVal != 0xffffffffffffffff) tempVal >>= 8;
                    if (CurrentVersion >= tempVal || tempVal == 0xffffffffffffffff)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 機器情報リストから登録機器が無いか、全情報がユニットIDの異常状態が無いか確認する
        /// </summary>
        /// <returns>True:全機器に問題がない False:問題あり</returns>
        public bool IsUnitIDCheckCleared()
        {
            try
            {
                lock (_lock)
                {
                    // An empty registry gives false. Otherwise every device must pass
                    // IsUnitIDCheckCleared(ushort).
                    if (_devices.Count == 0) return false;
                    return _devices.All(spk => IsUnitIDCheckCleared(spk.SpeakerDeviceId));
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// デバイスIDに対応する機器リストから、ユニットIDの異常状態が無いか確認する
        /// </summary>
        /// <param name="device_id">ユニットデバイスID</param>
        /// <returns>True:機器に問題ない False:問題あり</returns>
        private bool IsUnitIDCheckCleared(ushort device_id)
        {
            try
            {
                lock (_lock)
                {
                    var spkUnit = FindDevice(device_id);
                    // isCleared is true when the unit is fine: its check is finished, its unit ID is
                    // set and it has no duplicate among finished units.
                    bool isCleared = spkUnit.JobStatus.IsUnitCheckCompleted &&
                        spkUnit.UnitIdInfo.UnitId != 0xffff &&
                        spkUnit.UnitIdInfo.UnitId != 0 &&
                        !IsDuplicateUnitId(spkUnit.UnitIdInfo.UnitId, spkUnit.SpeakerDeviceId);
                    // Only units passing these basic tests go on to be compared with the project's
                    // speaker and stack lists.
                    if (!isCleared) return false;

                    var spkList = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListSpkInformation;
                    // Single requires exactly one project speaker whose index equals the unit ID.
                    // None or several throw, and the catch turns that into false.
                    var projectSpkInfo = spkList.Single(spk => spk._idx == spkUnit.UnitIdInfo.UnitId);

                    // ユニットIDが0以外、スピーカー名が未設定、ユニットIDが未編集で、リンク済みのプロジェクトファイルのIPアドレスと一致しない場合
                    if (spkUnit.UnitIdInfo.UnitId != 0 && spkUnit.UpdateLanInfo.SpeakerName == "" &&
                        spkUnit.UpdateLanInfo.IpAddress != projectSpkInfo.LinkSpkInformation._spkAddress &&
                        projectSpkInfo.LinkSpkInformation.IsLinked &&
                        !spkUnit.UnitIdInfo.IsEdit)
                    {
                        return false;
                    }

                    //機器情報のメインスピーカー状態をとる
                    var spkMain = spkUnit.SpeakerType == 1;
                    // スタックリストでスピーカー要素の制御スピーカ番号
                    var masterSpkEquals = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.StackManager.ListFind(projectSpkInfo._stack)._masterSpeaker == projectSpkInfo._idx;
                    //スタックリストのメインスピーカー状態，ユニットチェック完了かつ正しいユニットID
                    isCleared = spkMain == masterSpkEquals;
                    // The unit passes only if being SpeakerType 1 matches whether the project's
                    // stack names this speaker as its master speaker. A type 1 unit must be the
                    // stack's master, and any other type must not be.
                    return isCleared;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// 機器の連結情報を確認して一括処理機器リストから一括処理に使用できる機器かどうかを確認する。
        /// </summary>
        /// <param name="list">接続先一覧。</param>
        /// <returns>機器の状態。</returns>
        public ALControlLibIF.SpeakerInformationState CheckConfiguration(Entities.ReceiveBulkEntityManager list)
        {
            // Set when stack or speaker indexes have gaps or repeats. It is acted on only after
            // every group has been checked, so an Abnormal result found later still takes
            // precedence over LackOfUnit.
            bool isError = false;

            try
            {
                var bulkIdList = list.Collection.Select(entity => entity.ID);
                // The bulk devices are the registered records whose IDs appear in list. Entities
                // naming unknown IDs are ignored. bulkIdList is lazy and is read again for each
                // record.
                var bulkDevices = _devices.Where(device => bulkIdList.Contains(device.SpeakerDeviceId)).ToList();

                // 機器数チェック
                if (bulkDevices.Count == 0)
                {
                    // サークル無し
                    return ALControlLibIF.SpeakerInformationState.NoUnit;
                }

                // 制御局チェック
                var bulkMasterList = bulkDevices.GroupBy(unit => unit.StackLinkStructInfo.MasterSpeakerIP);
                // Grouping is by master IP. More than one group means the selection spans several
                // circles.
                if (bulkMasterList.Count() > 1)
                {
                    // 複数制御局
                    return ALControlLibIF.SpeakerInformationState.MultiCircle;
                }

                foreach (var bulkMaster in bulkMasterList)
                {
                    // データ重複チェック
                    {
                        // Unit IDs must be unique within the circle. A Distinct count smaller than
                        // the group size means a repeat.
                        if (bulkMaster.Select(unit => unit.UnitIdInfo.UnitId).Distinct().Count() != bulkMaster.Count())
                        {
                            // ユニットID重複
                            return ALControlLibIF.SpeakerInformationState.Abnormal;
                        }
                    }
                    // スタックチェック
                    {
                        // The distinct sorted stack indexes must be exactly 1 through StackCount,
                        // with StackCount taken from the first unit. Example: StackCount 3 with
                        // indexes {1, 3} compares (1, 3) with (1, 2, 3) and sets isError.
                        var stackIndexList = bulkMaster.Select(unit => unit.StackLinkStructInfo.StackIndex).Distinct().OrderBy(id => id);
                        var stackIndexValues = Enumerable.Range(1, bulkMaster.First().StackLinkStructInfo.StackCount).Select(id => (byte)id);
                        if (!stackIndexList.SequenceEqual(stackIndexValues))
                        {
                            // スタッククロス不正
                            isError = true;
                        }

                        var bulkStacks = bulkMaster.GroupBy(unit => unit.StackLinkStructInfo.StackIndex);
                        foreach (var bulkStack in bulkStacks)
                        {
                            {
                                // Speaker indexes are not made distinct, so a repeated index also
                                // breaks the match. Example: SpeakerCount 2 with indexes {1, 1}
                                // compares (1, 1) with (1, 2) and sets isError.
                                var spkIndexList = bulkStack.Select(unit => unit.StackLinkStructInfo.SpeakerIndex).OrderBy(id => id);
                                var spkIndexValues = Enumerable.Range(1, bulkStack.First().StackLinkStructInfo.SpeakerCount).Select(id => (byte)id);
                                if (!spkIndexList.SequenceEqual(spkIndexValues))
                                {
                                    // スピーカー要素クロス不正
                                    isError = true;
                                }
                            }

                            {
                                // Two units in one stack with the same SpeakerName return Abnormal
                                // at once.
                                if (bulkStack.Select(unit => unit.StackLinkStructInfo.SpeakerName).Distinct().Count() != bulkStack.Count())
                                {
                                    // スピーカー要素機種名重複
                                    return ALControlLibIF.SpeakerInformationState.Abnormal;
                                }
                            }
                        }
                    }
                }

                // Gaps or repeats in the indexes only lower the result to LackOfUnit after all
                // groups pass the Abnormal checks. Otherwise the result is Normal.
                if (isError) return ALControlLibIF.SpeakerInformationState.LackOfUnit;
                return ALControlLibIF.SpeakerInformationState.Normal;
            }
            catch
            {
                // Any exception during the checks, including one caused by a null list, is
                // reported as Error.
                return ALControlLibIF.SpeakerInformationState.Error;
            }
        }
    }
}
