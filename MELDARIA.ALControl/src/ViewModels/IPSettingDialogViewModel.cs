/*
 * Backs a dialog that edits an IP address, subnet mask and gateway tied to a MAC address,
 * splitting each address into four string octets that the view binds to and validates. Reset loads
 * an address set into the octet arrays through the IpAddress, SubnetMask and Gateway setters. The
 * octet setters then edit those arrays and re-raise IsOkButtonEnabled, which checks each octet's
 * Required and Range rules. OnOk rebuilds the addresses from the arrays, hands them to ModelFacade
 * and tells the parent wizard view model to refresh and allow sending. OnClosed clears all state,
 * so Reset must run again before the octets are read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Net;
using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.Windows;
using MELDARIA.ALControl.Common;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Views.Dialogs;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControl.Infrastructure.Livet;
using System.Linq.Expressions;
using MELDARIA.WpfLib.Common;
using MELDARIA.WpfLib.Linq;
using MELDARIA.CommonLib.Linq;


namespace MELDARIA.ALControl.ViewModels
{
    /// <summary>
    /// IPセッティングダイアログ用のViewModelクラスです。
    /// </summary>
    internal sealed class IPSettingDialogViewModel : ViewModelBase
    {

        #region Private Fields

        /// <summary>
        /// 接続セッティングのダイアログの viewmodel
        /// </summary>
        private WizardConnectionSettingDialogViewModel _parent;

        /// <summary>
        /// IP
        /// </summary>
        private IPAddress _ipAddress;

        /// <summary>
        /// サブネットマスク
        /// </summary>
        private IPAddress _subnetMask;

        /// <summary>
        /// ゲートウェイ
        /// </summary>
        private IPAddress _gateway;

        /// <summary>
        /// ゲートウェイの編集を許可するフラグ 
        /// </summary>
        private bool _canEditGateWay;

        /// <summary>
        /// 入力IP
        /// </summary>
        private string[] _ipAddressStrings;

        /// <summary>
        /// 入力サブネットマスク
        /// </summary>
        private string[] _subnetMaskStrings;

        /// <summary>
        /// 入力ゲートウェイ
        /// </summary>
        private string[] _gatewayStrings;
        #endregion

        #region Public Property
        /// <summary>
        /// Set only by Reset and passed unchanged to ModelFacade.ModifyIpSetting in OnOk; the
        /// dialog never edits it.
        /// </summary>
        public ulong MacAddress
        {
            get;
            private set;
        }

        /// <summary>
        /// Assigning a different instance replaces _ipAddressStrings with the split form of the new
        /// address, discarding any unsaved octet edits. IPAddress does not overload ==, so the
        /// check compares references and skips only the same instance or null onto null.
        /// </summary>
        public IPAddress IpAddress
        {
            get { return _ipAddress; }
            private set
            {
                if (_ipAddress == value)
                    return;
                _ipAddress = value;
                _ipAddressStrings = AppUtility.GetIPAddressToStrings(_ipAddress);
            }
        }

        /// <summary>
        /// Follows the same pattern as IpAddress, feeding _subnetMaskStrings; the private setter
        /// means only Reset changes it.
        /// </summary>
        public IPAddress SubnetMask
        {
            get { return _subnetMask; }
            private set
            {
                if (_subnetMask == value)
                    return;
                _subnetMask = value;
                _subnetMaskStrings = AppUtility.GetIPAddressToStrings(_subnetMask);
            }
        }

        /// <summary>
        /// Unlike the other two addresses, this setter is public, so code outside the class can
        /// replace the gateway and its octet strings. OnOk sends this value unchanged while
        /// CanEditGateWay is false.
        /// </summary>
        public IPAddress Gateway
        {
            get
            {
                return _gateway;
            }
            set
            {
                if (_gateway == value)
                    return;
                _gateway = value;
                _gatewayStrings = AppUtility.GetIPAddressToStrings(_gateway);
            }
        }

        /// <summary>
        /// Decides whether the gateway octets count at all: IsOkButtonEnabled skips them and the
        /// indexer hides their errors while this is false, which is why changing it re-raises those
        /// five properties.
        /// </summary>
        public bool CanEditGateWay
        {
            get { return _canEditGateWay; }
            set
            {
                if (_canEditGateWay == value)
                    return;
                _canEditGateWay = value;

                // ValidationMessageのため
                RaisePropertyChanged(() => IsOkButtonEnabled);

                // GateWayを編集可能にするとき バリエーションエラーを表示したいため
                RaisePropertyChanged(() => Gateway1);
                RaisePropertyChanged(() => Gateway2);
                RaisePropertyChanged(() => Gateway3);
                RaisePropertyChanged(() => Gateway4);
            }
        }

        /// <summary>
        /// Each octet property reads and writes one slot of its array, with Required and Range(0,
        /// 255) checked through validation: an empty box fails Required, while "256" or "abc" fails
        /// Range. The setter raises only IsOkButtonEnabled.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string IpAddress1
        {
            get
            {
                // Indexes the array that Reset allocates; before Reset or after OnClosed the array
                // is null, and this throws NullReferenceException.
                return _ipAddressStrings[0];
            }
            set
            {
                // if the value is the same, return
                if (_ipAddressStrings[0] == value)
                    return;
                _ipAddressStrings[0] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }

        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string IpAddress2
        {
            get
            {
                return _ipAddressStrings[1];
            }
            set
            {
                // if the value is the same, return
                if (_ipAddressStrings[1] == value)
                    return;
                _ipAddressStrings[1] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }

        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string IpAddress3
        {
            get
            {
                return _ipAddressStrings[2];
            }
            set
            {
                // if the value is the same, return
                if (_ipAddressStrings[2] == value)
                    return;
                _ipAddressStrings[2] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }

        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string IpAddress4
        {
            get
            {
                return _ipAddressStrings[3];
            }
            set
            {
                // if the value is the same, return
                if (_ipAddressStrings[3] == value)
                    return;
                _ipAddressStrings[3] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }

        /// <summary>
        /// The subnet octets follow the same rules as the address octets, and each octet is checked
        /// on its own.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string SubnetMask1
        {
            get
            {
                return _subnetMaskStrings[0];
            }
            set
            {
                // if the value is the same, return
                if (_subnetMaskStrings[0] == value)
                    return;
                _subnetMaskStrings[0] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }
        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string SubnetMask2
        {
            get
            {
                return _subnetMaskStrings[1];
            }
            set
            {
                // if the value is the same, return
                if (_subnetMaskStrings[1] == value)
                    return;
                _subnetMaskStrings[1] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }
        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string SubnetMask3
        {
            get
            {
                return _subnetMaskStrings[2];
            }
            set
            {
                // if the value is the same, return
                if (_subnetMaskStrings[2] == value)
                    return;
                _subnetMaskStrings[2] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }
        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string SubnetMask4
        {
            get
            {
                return _subnetMaskStrings[3];
            }
            set
            {
                // if the value is the same, return
                if (_subnetMaskStrings[3] == value)
                    return;
                _subnetMaskStrings[3] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }
        /// <summary>
        /// Gateway octets carry the same attributes, but their errors count only while
        /// CanEditGateWay is true.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string Gateway1
        {
            get
            {
                return _gatewayStrings[0];
            }
            set
            {
                // if the value is the same, return
                if (_gatewayStrings[0] == value)
                    return;
                _gatewayStrings[0] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }

        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string Gateway2
        {
            get
            {
                return _gatewayStrings[1];
            }
            set
            {
                // if the value is the same, return
                if (_gatewayStrings[1] == value)
                    return;
                _gatewayStrings[1] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }

        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string Gateway3
        {
            get
            {
                return _gatewayStrings[2];
            }
            set
            {
                // if the value is the same, return
                if (_gatewayStrings[2] == value)
                    return;
                _gatewayStrings[2] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }
        [Required(ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldNeeded),
            ErrorMessageResourceType = (typeof(MessageResources)))]
        [Range(0, 255, ErrorMessageResourceName = nameof(MessageResources.ErrorIpFieldFrom0To255),
            ErrorMessageResourceType = typeof(MessageResources))]
        public string Gateway4
        {
            get
            {
                return _gatewayStrings[3];
            }
            set
            {
                // if the value is the same, return
                if (_gatewayStrings[3] == value)
                    return;
                _gatewayStrings[3] = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }

        public bool IsOkButtonEnabled
        {
            get
            {
                bool ipV1 = this.IsValid(() => IpAddress1);
                bool ipV2 = this.IsValid(() => IpAddress2);
                bool ipV3 = this.IsValid(() => IpAddress3);
                bool ipV4 = this.IsValid(() => IpAddress4);
                bool ipAddress = ipV1 && ipV2 && ipV3 && ipV4;
                bool sbV1 = this.IsValid(() => SubnetMask1);
                bool sbV2 = this.IsValid(() => SubnetMask2);
                bool sbV3 = this.IsValid(() => SubnetMask3);
                bool sbV4 = this.IsValid(() => SubnetMask4);
                bool subnetMask = sbV1 && sbV2 && sbV3 && sbV4;
                bool gwV1 = true;
                bool gwV2 = true;
                bool gwV3 = true;
                bool gwV4 = true;
                if (CanEditGateWay)
                {
                    gwV1 = this.IsValid(() => Gateway1);
                    gwV2 = this.IsValid(() => Gateway2);
                    gwV3 = this.IsValid(() => Gateway3);
                    gwV4 = this.IsValid(() => Gateway4);
                }
                bool gateway = gwV1 && gwV2 && gwV3 && gwV4;
                return ipAddress && subnetMask && gateway;
            }
        }

        /// <summary>
        /// Per-property error lookup for the view's validation display. While CanEditGateWay is
        /// false, a name matching any Gateway octet returns null, so no error shows for boxes the
        /// user cannot edit. Every other name, and all gateway names once editing is allowed, go to
        /// GetPropertyError.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // GateWayを編集可能にするとき バリエーションエラーを表示したいため
                if (!CanEditGateWay)
                {
                    if (LinqUtility.GetMemberName(() => Gateway1) == columnName ||
                        LinqUtility.GetMemberName(() => Gateway2) == columnName ||
                        LinqUtility.GetMemberName(() => Gateway3) == columnName ||
                        LinqUtility.GetMemberName(() => Gateway4) == columnName)
                    {
                        return null;
                    }
                }

                return this.GetPropertyError(columnName);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Keeps the wizard dialog's view model so OnOk can refresh its messages and enable
        /// sending; the octet arrays stay null until Reset.
        /// </summary>
        public IPSettingDialogViewModel(WizardConnectionSettingDialogViewModel parent)
        {
            _parent = parent;
        }
        #endregion

        #region PublicMethods
        /// <summary>
        /// Loads a new address set; it must run before the view reads any octet.
        /// </summary>
        public void Reset(ulong macAddress, IPAddress ipAddress,
            IPAddress subnetMask, IPAddress gateway)
        {
            // Fresh arrays come first because each setter below replaces its array only when the
            // address differs from the stored one. When an argument is null and the field is
            // already null, as after OnClosed, the setter returns early, and this blank array of
            // IP_ADDRESS_FIELD_COUNT slots is what the octets show.
            _ipAddressStrings = new string[AppConstant.IP_ADDRESS_FIELD_COUNT];
            _subnetMaskStrings = new string[AppConstant.IP_ADDRESS_FIELD_COUNT];
            _gatewayStrings = new string[AppConstant.IP_ADDRESS_FIELD_COUNT];
            MacAddress = macAddress;
            IpAddress = ipAddress;
            SubnetMask = subnetMask;
            Gateway = gateway;
        }

        public void OnOk()
        {
            // Writes the backing fields directly rather than through the setters, so the octet
            // arrays are not rebuilt from the converted addresses.
            _ipAddress = AppUtility.ConvertToIPAddress(_ipAddressStrings);
            _subnetMask = AppUtility.ConvertToIPAddress(_subnetMaskStrings);
            // With the gateway locked, _gateway keeps the value from Reset or from the public
            // Gateway setter, and that value is what ModifyIpSetting receives.
            if (CanEditGateWay)
            {
                _gateway = AppUtility.ConvertToIPAddress(_gatewayStrings);
            }
            // Must follow the assignments above, since IpAddress, SubnetMask and Gateway read the
            // fields just written.
            ModelFacade.ModifyIpSetting(MacAddress, IpAddress, SubnetMask, Gateway);
            // _parent must still be set here; calling OnOk after CleanParent dereferences null.
            _parent.UpdateMessages();
            // パラメータ送信が可能になる
            _parent.IsSendIpConfigurationEnabled = true;
        }

        /// <summary>
        /// Drops all addresses and octet arrays, after which any octet getter throws until the next
        /// Reset; MacAddress keeps its last value.
        /// </summary>
        public void OnClosed()
        {
            _ipAddressStrings = null;
            _subnetMaskStrings = null;
            _gatewayStrings = null;
            _ipAddress = null;
            _subnetMask = null;
            _gateway = null;
        }

        /// <summary>
        /// Releases the wizard view model reference, which only OnOk uses.
        /// </summary>
        public void CleanParent()
        {
            _parent = null;
        }
        #endregion
    }
}
