using System;
using MELDARIA.ALControlLib.Common;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.ALControlLib.AppParameterSection
{
	#region AppNetworkConfig
	/// <summary>
	/// ネットワーク設定用の構造体です。
	/// </summary>
	[Serializable]
	public sealed class AppNetworkConfig
	{
		/// <summary>
		/// 同期通信ローカルポート初期値
		/// </summary>
		private const ushort SYNC_COMM_LOCAL_PORT_DEFAULT = 0;

		/// <summary>
		/// ステータス通信ローカルポート初期値
		/// </summary>
		private const ushort STATUS_COMM_LOCAL_PORT_DEFAULT = 0;

		/// <summary>
		/// 同期通信リモートポート初期値
		/// </summary>
		private const ushort SYNC_COMM_REMOTE_PORT_DEFAULT = 35301;

		/// <summary>
		/// ステータス通信リモートポート初期値
		/// </summary>
		private const ushort STATUS_COMM_REMOTE_PORT_DEFAULT = 35302;

		/// <summary>
		/// UDP通信ポート初期値
		/// </summary>
		private const ushort UDP_COMM_LOCAL_PORT = 0;

		/// <summary>
		/// UDP通信対象デバイスリモートポート初期値
		/// </summary>
		private const ushort UDP_COMM_REMOTE_PORT = 35286;

		/// <summary>
		/// UDP通信対象デバイスリモートアドレス初期値(ブロードキャスト)
		/// </summary>
		private const string UDP_COMM_REMOTE_ADDRESS = "255.255.255.255";

		/// <summary>
		/// ステータス通信の周期初期値
		/// </summary>
		private const ushort SPEAKER_STATUS_INTERVAL_DEFAULT = 200;

		/// <summary>
		/// 通信失敗リトライの上限回数初期値
		/// </summary>
		private const ushort REQUEST_RETRY_MAX_DEFAULT = 3;

		/// <summary>
		/// 同期通信のタイムアウト時間初期値
		/// </summary>
		private const ushort SYNC_COMM_TIMEOUT_DEFAULT = 2;

		/// <summary>
		/// ステータス通信のタイムアウト時間初期値
		/// </summary>
		private const ushort STATUS_COMM_TIMEOUT_DEFAULT = 30;

		/// <summary>
		/// 再接続時間初期値
		/// </summary>
		private const ushort RECONNECT_INTERVAL_DEFAULT = 3;

		/// <summary>
		/// Keep Alive時間初期値
		/// </summary>
		private const ushort KEEPALIVE_INTERVAL_DEFAULT = 8;

		/// <summary>
		/// ネットワークスキャン数初期値
		/// </summary>
		private const ushort NETWORK_SCAN_CNT_DEFAULT = 10;

		/// <summary>
		/// ネットワークスキャン時間初期値
		/// </summary>
		private const ushort NETWORK_SCAN_INTERVAL_DEFAULT = 3000;

		/// <summary>
		/// UDP通信のタイムアウト時間初期値
		/// </summary>
		private const ushort UDP_COMM_TIMEOUT_DEFAULT = 5000;

		/// <summary>
		/// UDP通信失敗リトライの上限回数初期値
		/// </summary>
		private const ushort UDP_COMM_RETRY_MAX_DEFAULT = 3;

		/// <summary>
		/// IP再設定のタイムアウト時間初期値
		/// </summary>
		private const ushort UDP_IP_CHANGING_RESET_INTERVAL_DEFAULT = 15000;

		/// <summary>
		/// IP再設定のスキャン施行回数初期値
		/// </summary>
		private const ushort UDP_IP_CHANGING_SCAN_CNT_DEFAULT = 10;

		/// <summary>
		/// IP再設定のスキャン時間初期値
		/// </summary>
		private const ushort UDP_IP_CHANGING_SCAN_INTERVAL_DEFAULT = 5000;

		/// <summary>
		/// FTPユーザ初期値
		/// </summary>
		private const string FTP_USER_DEFAULT = "";

		/// <summary>
		/// FTPパスワード初期値
		/// </summary>
		private const string FTP_PASSWORD_DEFAULT = "";

		/// <summary>
		/// ファームウェアアップロードファイル初期値
		/// </summary>
		private const string FW_UPLOAD_FILENAME_DEFAULT = "firmware.dat";

		#region Properties

		/// <summary>
		/// 同期通信のローカルポート番号を取得、設定をします。
		/// </summary>
		public UInt16 SyncCommLocalPort { get; set; }

		/// <summary>
		/// ステータス通信のローカルポート番号を取得、設定をします。
		/// </summary>
		public UInt16 StatusCommLocalPort { get; set; }

		/// <summary>
		/// 同期通信のリモートポート番号を取得、設定をします。
		/// </summary>
		public UInt16 SyncCommRemotePort { get; set; }

		/// <summary>
		/// ステータス通信のリモートポート番号を取得、設定をします。
		/// </summary>
		public UInt16 StatusCommRemotePort { get; set; }

		/// <summary>
		/// UDP通信のローカルポート番号を取得、設定をします。
		/// </summary>
		public ushort UdpCommLocalPort { get; set; }

		/// <summary>
		/// UDP通信のリモートポート番号を取得、設定をします。
		/// </summary>
		public ushort UdpCommRemotePort { get; set; }

		/// <summary>
		/// UDP通信(ユニット検索・IP変更・制御)の送信先アドレスを取得、設定をします。
		/// 既定値はブロードキャスト(255.255.255.255)。設定ファイルの appSettings "UdpCommRemoteAddress" で変更できます(機器の代替をこのPCで動かす場合は 127.0.0.1 など)。
		/// </summary>
		public String UdpCommRemoteAddress { get; set; }

		/// <summary>
		/// SpeakerのStatusのポーリング周期を取得、設定をします。
		/// </summary>
		public ushort SpeakerStatusInterval { get; set; }

		/// <summary>
		/// 通信失敗時のリトライ回数を取得、設定をします。
		/// </summary>
		public UInt16 RequestRetryMax { get; set; }

		/// <summary>
		/// 同期通信のタイムアウト時間を取得、設定をします。
		/// </summary>
		public UInt16 SyncCommTimeout { get; set; }

		/// <summary>
		/// ステータス通信のタイムアウト時間を取得、設定をします。
		/// </summary>
		public UInt16 StatusCommTimeout { get; set; }

		/// <summary>
		/// Speakerとの接続が切れたときの再接続間隔を取得、設定をします。
		/// </summary>
		public UInt16 ReconnectInterval { get; set; }

		/// <summary>
		/// Speakerとの接続確認用のKeepAlive通信発行周期を取得、設定をします。
		/// </summary>
		public UInt16 KeepAliveInterval { get; set; }

		/// <summary>
		/// ネットワーク内スキャン回数を取得、設定をします。
		/// </summary>
		public UInt16 NetworkScanCnt { get; set; }

		/// <summary>
		/// ネットワーク内スキャン間隔を取得、設定をします。
		/// </summary>
		public UInt16 NetworkScanInterval { get; set; }

		/// <summary>
		/// UDP通信のタイムアウト時間を取得、設定をします。
		/// </summary>
		public UInt16 UdpCommTimeout { get; set; }

		/// <summary>
		/// UDP通信失敗時のリトライ回数を取得、設定をします。
		/// </summary>
		public UInt16 UdpCommRetryMax { get; set; }

		/// <summary>
		/// DHCPアドレスアサイン結果確認のタイムアウト時間を取得、設定をします。
		/// </summary>
		public UInt16 IpChangingResetInterval { get; set; }

		/// <summary>
		/// DHCPアドレスアサイン結果のスキャン施行回数を取得、設定をします。
		/// </summary>
		public UInt16 IpChangingScanCnt { get; set; }

		/// <summary>
		/// DHCPアドレスアサイン結果のスキャン間隔を取得、設定をします。
		/// </summary>
		public UInt16 IpChangingScanInterval { get; set; }

		/// <summary>
		/// FTPユーザを取得、設定をします。
		/// </summary>
		public String FtpUser { get; set; }

		/// <summary>
		/// FTPパスワードを取得、設定をします。
		/// </summary>
		public String FtpPassword { get; set; }

		/// <summary>
		/// アップロードファームウェアファイル名を取得、設定をします。
		/// </summary>
		public String FwUploadFileName { get; set; }
		#endregion

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public AppNetworkConfig()
		{
			SetDefault();
		}

		/// <summary>
		/// 初期化処理です。
		/// </summary>
		public void SetDefault()
		{
			// A local port of 0 leaves the choice of local port to the operating system when the
			// socket is bound.
			SyncCommLocalPort = SYNC_COMM_LOCAL_PORT_DEFAULT;
			StatusCommLocalPort = STATUS_COMM_LOCAL_PORT_DEFAULT;
			SyncCommRemotePort = SYNC_COMM_REMOTE_PORT_DEFAULT;
			StatusCommRemotePort = STATUS_COMM_REMOTE_PORT_DEFAULT;
			UdpCommLocalPort = UDP_COMM_LOCAL_PORT;
			UdpCommRemotePort = UDP_COMM_REMOTE_PORT;
			UdpCommRemoteAddress = MELDARIA.CommonLib.Configuration.ConfigUtility.GetStringOrDefault("UdpCommRemoteAddress", UDP_COMM_REMOTE_ADDRESS);
			// Units are not set here. The sync and status timeouts look like seconds, while the
			// UDP and scan values look like milliseconds, for example 5000 for 5 s. Each value
			// must fit in a ushort, so it must be at most 65535.
			SpeakerStatusInterval = SPEAKER_STATUS_INTERVAL_DEFAULT;
			RequestRetryMax = REQUEST_RETRY_MAX_DEFAULT;
			SyncCommTimeout = SYNC_COMM_TIMEOUT_DEFAULT;
			StatusCommTimeout = STATUS_COMM_TIMEOUT_DEFAULT;
			ReconnectInterval = RECONNECT_INTERVAL_DEFAULT;
			KeepAliveInterval = KEEPALIVE_INTERVAL_DEFAULT;
			NetworkScanCnt = NETWORK_SCAN_CNT_DEFAULT;
			NetworkScanInterval = NETWORK_SCAN_INTERVAL_DEFAULT;
			UdpCommTimeout = UDP_COMM_TIMEOUT_DEFAULT;
			UdpCommRetryMax = UDP_COMM_RETRY_MAX_DEFAULT;
			IpChangingResetInterval = UDP_IP_CHANGING_RESET_INTERVAL_DEFAULT;
			IpChangingScanCnt = UDP_IP_CHANGING_SCAN_CNT_DEFAULT;
			IpChangingScanInterval = UDP_IP_CHANGING_SCAN_INTERVAL_DEFAULT;
			// The FTP account is empty by default and must be configured before use.
			FtpUser = FTP_USER_DEFAULT;
			FtpPassword = FTP_PASSWORD_DEFAULT;
			FwUploadFileName = FW_UPLOAD_FILENAME_DEFAULT;
		}
	}

	#endregion
}
