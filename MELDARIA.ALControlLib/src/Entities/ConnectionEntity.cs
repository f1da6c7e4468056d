/*
 * Presents one speaker device, identified only by its ID, as bindable display properties. Nearly
 * every getter calls MainControlProcessor's SpeakerUnitProcessorInterface.FindDevice(ID) at read
 * time and reads from the returned unit, LAN or unit-ID information. When a lookup returns null,
 * the getters fall back to placeholders such as "-----", "--:--:--:--:--:--", empty strings, 0,
 * null or IPAddress.Any. The address setters write into the LAN information object and raise
 * change notifications for both the IPAddress and the string property. ConnectionEntity adds
 * speaker, unit and master names resolved through the same lookup.
 */
using System;
using System.Linq;
using System.Net;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// 検出一覧クラス
    /// </summary>
    [Serializable]
    public class MachineEntity : NotificationEntityBase
    {
        /// <summary>
        /// スピーカユニットID 
        /// </summary>
        public ushort ID { get; set; }

        /// <summary>
        /// MACアドレス 
        /// </summary>
        public ulong MacAddress
        {
            get
            {
                var spLan = this.GetSpeakerLanInformation();
                // When no device information exists the result is 0, which MacAddressString and
                // CanUdpCommunication treat as "no MAC".
                return spLan == null ? 0 : spLan.MacAddress;
            }
        }

        public string MacAddressString
        {
            get
            {
                var spLan = this.GetSpeakerLanInformation();
                if ((spLan == null) || (spLan.MacAddress == 0))
                {
                    return "--:--:--:--:--:--";
                }

                // The address is formatted from the low 48 bits, most significant byte first, and
                // higher bits are ignored. For example, 0x001122334455 becomes
                // "00:11:22:33:44:55".
                return string.Format(
                    "{0:X02}:{1:X02}:{2:X02}:{3:X02}:{4:X02}:{5:X02}",
                    (spLan.MacAddress >> 40 & 0xFF),
                    (spLan.MacAddress >> 32 & 0xFF),
                    (spLan.MacAddress >> 24 & 0xFF),
                    (spLan.MacAddress >> 16 & 0xFF),
                    (spLan.MacAddress >> 8 & 0xFF),
                    (spLan.MacAddress & 0xFF));
            }
        }

        /// <summary>
        /// DeviceStatus = Alive状態か
        /// </summary>
        public bool CanUdpCommunication
        {
            get
            {
                var spInfo = this.GetSpeakerUnitInformation();
                if (spInfo == null)
                {
                    return false;
                }

                // Both a non-zero MAC and DeviceStatus 1 are required. MacAddress performs a
                // second device lookup of its own.
                return ((this.MacAddress != 0) && (spInfo.DeviceStatus == 1));
            }
        }

        /// <summary>
        /// ホストIPアドレス 
        /// </summary>
        public IPAddress HostAddress
        {
            get
            {
                var spLan = this.GetSpeakerLanInformation();
                if (spLan == null)
                {
                    return null;
                }
                if (spLan.IpAddress == 0)
                {
                    return null;
                }

                // The stored value holds the first octet in its most significant byte. On a
                // little-endian host, BitConverter yields the bytes lowest first, so reversing
                // them gives octet order. For example, 0x01020304 yields octets 1, 2, 3, 4.
                var bytes = BitConverter.GetBytes(spLan.IpAddress).Reverse().ToArray();

                return new IPAddress(bytes);
            }
            set
            {
                var spLan = this.GetSpeakerLanInformation();
                if (spLan == null)
                {
                    return;
                }
                // No write and no notification happen when the device is unknown or its stored
                // address is still 0, so an unset address cannot be filled in through this
                // property.
                if (spLan.IpAddress == 0)
                {
                    return;
                }

                spLan.IpAddress = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(value);

                // Both the IPAddress property and its string form are notified, so views bound to
                // either one refresh.
                RaisePropertyChanged(() => this.HostAddress);
                RaisePropertyChanged(() => this.HostAddressString);
            }
        }

        public string HostAddressString
        {
            get
            {
                // HostAddress is evaluated twice here, and each evaluation repeats the device
                // lookup.
                if (this.HostAddress == null)
                {
                    return "-----";
                }

                return this.HostAddress.ToString();
            }
        }

        /// <summary>
        /// サブネットマスク
        /// </summary>
        public IPAddress SubnetMask
        {
            get
            {
                var spLan = this.GetSpeakerLanInformation();
                if (spLan == null)
                {
                    return null;
                }
                if (spLan.SubnetMask == 0)
                {
                    return null;
                }

                var bytes = BitConverter.GetBytes(spLan.SubnetMask).Reverse().ToArray();

                return new IPAddress(bytes);
            }
            set
            {
                var spLan = this.GetSpeakerLanInformation();
                if (spLan == null)
                {
                    return;
                }
                // This uses the same rule as HostAddress: a stored mask of 0 blocks the write and
                // the notifications.
                if (spLan.SubnetMask == 0)
                {
                    return;
                }

                spLan.SubnetMask = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(value);

                RaisePropertyChanged(() => this.SubnetMask);
                RaisePropertyChanged(() => this.SubnetMaskString);
            }
        }

        public string SubnetMaskString
        {
            get
            {
                if (this.SubnetMask == null)
                {
                    return "-----";
                }

                return this.SubnetMask.ToString();
            }
        }

        /// <summary>
        /// デフォルトゲートウェイ 
        /// </summary>
        public IPAddress DefaultGateway
        {
            get
            {
                var spLan = this.GetSpeakerLanInformation();
                if (spLan == null)
                {
                    return null;
                }
                if (spLan.Gateway == 0)
                {
                    return null;
                }

                var bytes = BitConverter.GetBytes(spLan.Gateway).Reverse().ToArray();

                return new IPAddress(bytes);
            }
            set
            {
                var spLan = this.GetSpeakerLanInformation();
                if (spLan == null)
                {
                    return;
                }
                // This uses the same rule as HostAddress: a stored gateway of 0 blocks the write
                // and the notifications.
                if (spLan.Gateway == 0)
                {
                    return;
                }

                spLan.Gateway = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(value);

                RaisePropertyChanged(() => this.DefaultGateway);
                RaisePropertyChanged(() => this.DefaultGatewayString);
            }
        }

        public string DefaultGatewayString
        {
            get
            {
                if (this.DefaultGateway == null)
                {
                    return "-----";
                }

                return this.DefaultGateway.ToString();
            }
        }

        public int UnitID
        {
            get
            {
                var unitIdInfo = this.GetSpeakerUnitIdInformation();
                // A missing device gives 0, which IsNormalID rejects.
                return unitIdInfo == null ? 0 : unitIdInfo.UnitId;
            }
        }

        public bool IsNormalID
        {
            get
            {
                var id = this.UnitID;
                // Both 0, which also covers a missing device, and 65535 count as abnormal IDs.
                return id != 65535 && id != 0;
            }
        }

        public string UnitIDString
        {
            get
            {
                var unitIdInfo = this.GetSpeakerUnitIdInformation();
                if (unitIdInfo == null)
                {
                    return string.Empty;
                }

                // The unit ID is resolved to a speaker in the project's speaker list. If either
                // lookup fails the result is an empty string.
                var spkInformation = this.GetSpkInformation(unitIdInfo.UnitId);
                if (spkInformation == null)
                {
                    return string.Empty;
                }

                return spkInformation.GetFullName();
            }
        }

        public string SystemName
        {
            get
            {
                var spLan = this.GetSpeakerLanInformation();
                return spLan == null ? string.Empty : spLan.ModelName;
            }
        }

        public ulong? VersionNo
        {
            get
            {
                var spUnitInfo = this.GetSpeakerUnitInformation();
                if (spUnitInfo == null)
                {
                    return null;
                }
                // The version is withheld as null until the unit check has completed, even if the
                // firmware information exists.
                if (spUnitInfo.JobStatus.IsUnitCheckCompleted == false)
                {
                    return null;
                }

                return spUnitInfo.FwVersionInfo.FwVersion;
            }
        }

        public bool IsLedBlinking
        {
            get
            {
                var spUnitInfo = this.GetSpeakerUnitInformation();
                if (spUnitInfo == null)
                {
                    return false;
                }

                // Only LedStatus 1 counts as blinking.
                return (spUnitInfo.LedStatus == 1);
            }
        }

        public bool IsMain
        {
            get
            {
                var spUnitInfo = this.GetSpeakerUnitInformation();
                if (spUnitInfo == null)
                {
                    // When the device is unknown, this getter reports it as main rather than as a
                    // sub unit.
                    return true;
                }

                return (spUnitInfo.SpeakerType == 1);
            }
        }

        public enum StatusKind
        {
            /// <summary>
            /// 確認中
            /// </summary>
            NowConfirming,
            /// <summary>
            /// FW送信中
            /// </summary>
            FwUpdating,
            /// <summary>
            /// 再起動中
            /// </summary>
            Rebooting,
            /// <summary>
            /// 一致 
            /// </summary>
            Match,
            /// <summary>
            /// 不一致 
            /// </summary>
            Unmatch,
            /// <summary>
            /// バージョンエラー
            /// </summary>
            VersionError,
            /// <summary>
            /// 通信エラー
            /// </summary>
            CommError,
            /// <summary>
            /// 設定エラー
            /// </summary>
            AddressError
        }

        public StatusKind Status
        {
            get
            {
                try
                {
                    // The address check comes first, so a missing device or a zero address gives
                    // AddressError whatever the check status is.
                    if (this.HostAddress == null)
                    {
                        return StatusKind.AddressError;
                    }

                    var spUnitInfo = this.GetSpeakerUnitInformation();

                    // Any exception while evaluating this switch, such as a null unit from the
                    // second lookup, is caught below and reported as NowConfirming.
                    switch (spUnitInfo.JobStatus.UnitCheckStatus)
                    {
                        case SpeakerStatusConstant.UnitCheckStatusENUM.Checking:
                            return StatusKind.NowConfirming;
                        case SpeakerStatusConstant.UnitCheckStatusENUM.CheckCompleted:
                            // A completed check is split into Match or Unmatch by asking the
                            // speaker unit processor whether this device's check was cleared.
                            var isUnitCheckCleared = MainControlProcessorSection.MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.IsUnitCheckCleared(spUnitInfo.SpeakerDeviceId);
                            return (isUnitCheckCleared) ? StatusKind.Match : StatusKind.Unmatch;
                        case SpeakerStatusConstant.UnitCheckStatusENUM.VersionError:
                        case SpeakerStatusConstant.UnitCheckStatusENUM.NewerVersionError:
                            return StatusKind.VersionError;
                        case SpeakerStatusConstant.UnitCheckStatusENUM.FwTransferring:
                        case SpeakerStatusConstant.UnitCheckStatusENUM.FwFileChecking:
                        case SpeakerStatusConstant.UnitCheckStatusENUM.FwFlashWriting:
                            return StatusKind.FwUpdating;
                        case SpeakerStatusConstant.UnitCheckStatusENUM.FwReloading:
                        case SpeakerStatusConstant.UnitCheckStatusENUM.FwResultChecking:
                            return StatusKind.Rebooting;
                        case SpeakerStatusConstant.UnitCheckStatusENUM.CommError:
                            return StatusKind.CommError;
                        // Check statuses not listed above are shown as still confirming.
                        default:
                            return StatusKind.NowConfirming;
                    }
                }
                catch (Exception)
                {
                    return StatusKind.NowConfirming;
                }
            }
        }

        public MachineEntity(ushort device_id)
        {
            this.ID = device_id;
        }

        /// <summary>
        /// The ID is looked up in the project parameters' speaker list. The caller handles a null
        /// result.
        /// </summary>
        public SpkInformation GetSpkInformation(ushort id)
        {
            var pp = MainControlProcessorSection.MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
            return pp.SpkManager.ListFind(id);
        }

        public SpeakerUnitInformation GetSpeakerUnitInformation()
        {
            var interf = MainControlProcessorSection.MainControlProcessor.GetInstance();

            // Every property calls this method afresh, so its values follow the device list as it
            // changes.
            return interf.SpeakerUnitProcessorInterface.FindDevice(this.ID);
        }

        public SpeakerLanInformation GetSpeakerLanInformation()
        {
            var spUnitInfo = this.GetSpeakerUnitInformation();
            if (spUnitInfo == null)
            {
                return null;
            }

            // The LAN properties above read and write the unit's UpdateLanInfo object, not a copy
            // kept by the entity.
            return spUnitInfo.UpdateLanInfo;
        }

        public SpeakerUnitIdInformation GetSpeakerUnitIdInformation()
        {
            var spUnitInfo = this.GetSpeakerUnitInformation();
            if (spUnitInfo == null)
            {
                return null;
            }

            return spUnitInfo.UnitIdInfo;
        }
    }

    /// <summary>
    /// 接続状態一覧クラス
    /// </summary>
    [Serializable]
    public sealed class ConnectionEntity : MachineEntity
    {
        /// <summary>
        /// スピーカ名
        /// </summary>
        public string SpeakerName
        {
            get
            {
                var spUnitInfo = this.GetSpeakerUnitInformation();
                if (spUnitInfo == null)
                {
                    return string.Empty;
                }

                // The speaker name is resolved through LinkSpeakerId, whereas UnitIDString
                // resolves through the unit ID.
                var spkInformation = this.GetSpkInformation(spUnitInfo.LinkSpeakerId);
                if (spkInformation == null)
                {
                    return string.Empty;
                }

                return spkInformation.GetFullName();
            }
        }

        /// <summary>
        /// ユニット名
        /// </summary>
        public string UnitName
        {
            get
            {
                var spUnitInfo = this.GetSpeakerUnitInformation();
                // The unit name and the master name come from the unit's stack-link structure
                // information.
                return spUnitInfo == null ? string.Empty : spUnitInfo.StackLinkStructInfo.FullName;
            }
        }

        /// <summary>
        /// マスター名
        /// </summary>
        public string MasterName
        {
            get
            {
                var spUnitInfo = this.GetSpeakerUnitInformation();
                return spUnitInfo == null ? string.Empty : spUnitInfo.StackLinkStructInfo.MasterFullName;
            }
        }

        /// <summary>
        /// マスターIP 
        /// </summary>
        public IPAddress MasterIP
        {
            get
            {
                var spUnitInfo = this.GetSpeakerUnitInformation();
                // IPAddress.Any stands for "no master" when the device is unknown.
                return spUnitInfo == null ? IPAddress.Any : spUnitInfo.StackLinkStructInfo.MasterSpeakerIP;
            }
        }

        /// <summary>
        /// All state lives in the base class's ID, and everything else is looked up from it on each
        /// read.
        /// </summary>
        public ConnectionEntity(ushort device_id)
            : base (device_id)
        {
            
        }
    }
}
