/*
 * View model for the add-speaker dialog, which edits an address as four separately validated text
 * fields. _ipAddressStrings is the shared backing store. The IpAddress setter splits an address
 * into it, each field setter writes one slot and re-raises IsOkButtonEnabled, and OnOk parses the
 * slots back into _ipAddress and records Ok. Reset or the IpAddress setter must run before the
 * fields are read, and Clean leaves the array null.
 */
using System;
using System.Diagnostics.Contracts;
using System.Linq.Expressions;
using System.Net;
using System.ComponentModel.DataAnnotations;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.WpfLib.Linq;
using MELDARIA.ALControl.Common;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.ViewModels
{
	/// <summary>
	/// スピーカ追加画面の視覚モデル
	/// </summary>
	internal sealed class AddUnitDialogViewModel : ViewModelBase
	{
		/// <summary>
		/// _ipAddress changes only in the IpAddress setter, OnOk and Clean. Typing in the fields
		/// leaves it untouched until OnOk.
		/// </summary>
		private IPAddress _ipAddress;
		private string[] _ipAddressStrings;

		/// <summary>
		/// ユーザー操作結果
		/// </summary>
		internal enum ResultKind
		{
			/// <summary>
			/// ユーザー操作結果(キャンセル)
			/// </summary>
			Cancel,
			/// <summary>
			/// ユーザー操作結果(OKボタン)
			/// </summary>
			Ok
		}

		/// <summary>
		/// ダイアログリザルトを取得します
		/// </summary>
		internal ResultKind Result { get; private set; }

		/// <summary>
		/// 新規登録スピーカのIPアドレスを取得または設定します
		/// </summary>
		public IPAddress IpAddress
		{
			get { return _ipAddress; }
			set
			{
				if(_ipAddress == value)
				{
					return;
				}
				_ipAddress = value;
				// Replacing the address rebuilds every field string from it, and a null address
				// leaves them all null.
				_ipAddressStrings = AppUtility.GetIPAddressToStrings(_ipAddress);
			}
		}

		/// <summary>
		/// 新規登録スピーカのIPアドレス第1 (0-255)
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources),
			ErrorMessageResourceName = "ErrorIpFieldNeeded")]
		[Range(0, 255, ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources),
			ErrorMessageResourceName = "ErrorIpFieldFrom0To255")]
		public string IpAddress1
		{
			get { return _ipAddressStrings[0]; }
			set
			{
				if(_ipAddressStrings[0] == value)
				{
					return;
				}
				_ipAddressStrings[0] = value;
				// Only IsOkButtonEnabled is re-raised, so the OK button re-checks the validation
				// of all four fields after each edit.
				RaisePropertyChanged(() => IsOkButtonEnabled);
			}
		}

		/// <summary>
		/// 新規登録スピーカのIPアドレス第2 (0-255)
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources),
			ErrorMessageResourceName = "ErrorIpFieldNeeded")]
		[Range(0, 255, ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources),
			ErrorMessageResourceName = "ErrorIpFieldFrom0To255")]
		public string IpAddress2
		{
			get { return _ipAddressStrings[1]; }
			set
			{
				if(_ipAddressStrings[1] == value)
				{
					return;
				}
				_ipAddressStrings[1] = value;
				RaisePropertyChanged(() => IsOkButtonEnabled);
			}
		}

		/// <summary>
		/// 新規登録スピーカのIPアドレス第3 (0-255)
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources),
			ErrorMessageResourceName = "ErrorIpFieldNeeded")]
		[Range(0, 255, ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources),
			ErrorMessageResourceName = "ErrorIpFieldFrom0To255")]
		public string IpAddress3
		{
			get { return _ipAddressStrings[2]; }
			set
			{
				if(_ipAddressStrings[2] == value)
				{
					return;
				}
				_ipAddressStrings[2] = value;
				RaisePropertyChanged(() => IsOkButtonEnabled);
			}
		}

		/// <summary>
		/// 新規登録スピーカのIPアドレス第4 (0-255)
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources),
			ErrorMessageResourceName = "ErrorIpFieldNeeded")]
		[Range(0, 255, ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources),
			ErrorMessageResourceName = "ErrorIpFieldFrom0To255")]
		public string IpAddress4
		{
			get { return _ipAddressStrings[3]; }
			set
			{
				if(_ipAddressStrings[3] == value)
				{
					return;
				}
				_ipAddressStrings[3] = value;
				RaisePropertyChanged(() => IsOkButtonEnabled);
			}
		}

		/// <summary>
		/// OKボタン操作可能状態
		/// </summary>
		public bool IsOkButtonEnabled
		{
			get
			{
				bool isIpAddress1Valid = this.IsValid(() => this.IpAddress1);
				bool isIpAddress2Valid = this.IsValid(() => this.IpAddress2);
				bool isIpAddress3Valid = this.IsValid(() => this.IpAddress3);
				bool isIpAddress4Valid = this.IsValid(() => this.IpAddress4);
				return isIpAddress1Valid && isIpAddress2Valid && isIpAddress3Valid && isIpAddress4Valid;
			}
		}

		/// <summary>
		/// 表示内容をnullに戻します
		/// </summary>
		public void Reset()
		{
			// Result starts at Cancel, so a dialog closed without OnOk reports a cancel. The fresh
			// array leaves every field empty.
			this.Result = ResultKind.Cancel;
			_ipAddressStrings = new string[AppConstant.IP_ADDRESS_FIELD_COUNT];
			for(int i = 0;AppConstant.IP_ADDRESS_FIELD_COUNT > i;++i)
			{
				_ipAddressStrings[i] = null;
			}
		}

		/// <summary>
		/// OKボタンを押した時
		/// </summary>
		public void OnOk()
		{
			// The strings are parsed here, so this relies on OK being enabled only when all fields
			// are valid. For example, "10","0","0","5" becomes 10.0.0.5. Writing the field
			// directly skips the setter and keeps the typed strings.
			_ipAddress = AppUtility.ConvertToIPAddress(_ipAddressStrings);
			Result = ResultKind.Ok;
		}
		/// <summary>
		/// nullに戻します
		/// </summary>
		public void Clean()
		{
			// After Clean the field getters would dereference a null array, so Reset must run
			// before the dialog is shown again.
			_ipAddress = null;
			_ipAddressStrings = null;
		}
	}
}
