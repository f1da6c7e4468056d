/*
 * Holds one speaker's editable LAN settings (addressing, DNS, web port and names) and converts
 * them to and from the DetectedDeviceTAG struct. The constructor fills in zero and empty defaults.
 * Set copies the thirteen mapped fields in from a struct, and Get writes the same thirteen back
 * out. A struct read with Set and written with Get therefore keeps its values, except that the DNS
 * flag comes back normalized to 0 or 1. IsEdit is not touched by Set or Get; it changes only
 * through its setter or at construction.
 */
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
	/// <summary>
	/// LAN情報を保持するクラスです。
	/// </summary>
	/// <create>2010.12.10</create>
	/// <update>2010.12.10</update>
	public sealed class SpeakerLanInformation
	{
		#region Variable property

		/// <summary>
		/// 編集されたかどうかを取得または設定します。
		/// <para>trueの場合、編集された状態です。</para>
		/// <para>falseの場合、編集されていない状態です。</para>
		/// </summary>
		public bool IsEdit
		{
			get;
			set;
		}

		/// <summary>
		/// 書き込みの種類を取得または設定します。
		/// <para>0x01 : LAN</para>
		/// <para>0x05 : LAN+WEB</para>
		/// </summary>
		public byte WriteMode
		{
			// Only 0x01 and 0x05 are documented, and nothing in this class checks the value.
			get;
			set;
		}

		/// <summary>
		/// DHCPの使用を取得または設定します。
		/// <para>true:使用します。</para>
		/// <para>false:使用しません。</para>
		/// </summary>
		public byte DhcpMode
		{
			get;
			set;
		}

		/// <summary>
		/// MACアドレスを取得または設定します。
		/// </summary>
		public ulong MacAddress
		{
			// Set and Get copy the full ulong without masking it to the MAC_ADDRESS_SIZE bytes.
			get;
			set;
		}

		/// <summary>
		/// IPアドレスを取得または設定します。
		/// </summary>
		public uint IpAddress
		{
			// Addresses are kept as raw uint values, and Set and Get copy them without any
			// byte-order conversion.
			get;
			set;
		}

		/// <summary>
		/// サブネットマスクを取得または設定します。
		/// </summary>
		public uint SubnetMask
		{
			get;
			set;
		}

		/// <summary>
		/// ゲートウェイを取得または設定します。
		/// </summary>
		public uint Gateway
		{
			get;
			set;
		}

		/// <summary>
		/// DNSを取得または設定します。
		/// </summary>
		public bool IsDnsEnable
		{
			// This is a bool here but a byte in the struct; Set and Get convert between the two
			// forms.
			get;
			set;
		}

		/// <summary>
		/// プライマリDNSを取得または設定します。
		/// </summary>
		public uint PrimaryDns
		{
			get;
			set;
		}

		/// <summary>
		/// セカンダリDNSを取得または設定します。
		/// </summary>
		public uint SecondaryDns
		{
			get;
			set;
		}

		/// <summary>
		/// Webサーバのポート番号を取得または設定します。
		/// </summary>
		public ushort WebPort
		{
			get;
			set;
		}

		/// <summary>
		/// 機種名を取得または設定します。
		/// </summary>
		public string ModelName
		{
			get;
			set;
		}

		/// <summary>
		/// スピーカー名を取得または設定します。
		/// </summary>
		public string SpeakerName
		{
			get;
			set;
		}

		/// <summary>
		/// システム名を取得または設定します。
		/// </summary>
		public string SystemName
		{
			get;
			set;
		}

		#endregion

		#region Construction & Destruction

		/// <summary>
		/// The defaults ensure a new instance never exposes null names before Set runs.
		/// </summary>
		public SpeakerLanInformation()
		{
			this.SetDefault();
		}

		#endregion

		#region Variable method

		/// <summary>
		/// アプリケーション内の構造体からスピーカーのLAN情報へ値を設定します。
		/// </summary>
		/// <param name="info">構造体</param>
		public void Set(ref SpeakerStatusConstant.DetectedDeviceTAG info)
		{
			// Values are copied as they are, and strings by reference, so a null name in info
			// replaces the empty default.
			this.WriteMode		= info._writeMode;
			this.DhcpMode		= info._dhcpMode;
			this.MacAddress		= info._mac;
			this.IpAddress		= info._ip;
			this.SubnetMask		= info._subnetMask;
			this.Gateway		= info._gateway;
			// Any nonzero byte counts as enabled: for example, 0x02 gives true, and Get later
			// writes it back as 1.
			this.IsDnsEnable	= (info._dnsEnable == 0 ? false : true);
			this.PrimaryDns		= info._primaryDns;
			this.SecondaryDns	= info._secondaryDns;
			this.WebPort		= info._webPort;
			this.ModelName		= info._modelName;
			this.SpeakerName	= info._name;
			this.SystemName		= info._systemName;
		}

		/// <summary>
		/// スピーカーのLAN情報からアプリケーション内の構造体へ値を取得します。
		/// <para> 構造体は設定画面の[適用]ボタンを押すことにより、スピーカーへ送信されます。</para>
		/// </summary>
		/// <param name="info">構造体</param>
		public void Get(out SpeakerStatusConstant.DetectedDeviceTAG info)
		{
			// Because info is an out parameter, it starts unassigned and each field is written
			// here. The values come from the current properties, so edits made since Set are
			// included.
			info._writeMode		= this.WriteMode;
			info._dhcpMode		= this.DhcpMode;
			info._mac			= this.MacAddress;
			info._ip			= this.IpAddress;
			info._subnetMask	= this.SubnetMask;
			info._gateway		= this.Gateway;
			info._dnsEnable		= (this.IsDnsEnable == false ? (byte)0 : (byte)1);
			info._primaryDns	= this.PrimaryDns;
			info._secondaryDns	= this.SecondaryDns;
			info._webPort		= this.WebPort;
			info._modelName		= this.ModelName;
			info._name			= this.SpeakerName;
			info._systemName	= this.SystemName;
		}

		/// <summary>
		/// 初期値を設定します。
		/// </summary>
		private void SetDefault()
		{
			this.IsEdit			= false;
			// WriteMode and DhcpMode are not reset here, so in a new instance they keep the byte
			// default of 0.
			this.MacAddress		= 0x0000000000000000;
			this.IpAddress		= 0x00000000;
			this.SubnetMask		= 0x00000000;
			this.Gateway		= 0x00000000;
			this.IsDnsEnable	= false;
			this.PrimaryDns		= 0x00000000;
			this.SecondaryDns	= 0x00000000;
			this.WebPort		= 0x0000;
			this.ModelName		= "";
			this.SpeakerName	= "";
			this.SystemName		= "";
		}

		#endregion
	}
}
