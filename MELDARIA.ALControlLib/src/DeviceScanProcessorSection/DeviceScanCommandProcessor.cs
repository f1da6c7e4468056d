/*
 * Builds and parses the UDP datagrams of the device-scan exchange: three outgoing requests
 * (scanning, writing network settings, control) and the received header, report, write
 * acknowledgement and control acknowledgement. Each builder writes a seven-byte header of identify
 * code, protocol version and command byte, then its own fields in a fixed order. It ends with a
 * two-byte magic number that ArithmeticMagicNo computes from the local IP address and every byte
 * written so far, so all fields must be in place before the magic is appended. The parsers take
 * the received length and byte array, check the size and the command byte, and copy fields at
 * fixed offsets into the caller's ref struct. They return an enum value cast to int. String fields
 * are fixed 32-byte, zero-padded UTF-8 areas handled by SetStringField and GetStringField.
 */
using System;
using System.Net;
using System.Text;
using MELDARIA.ALControlLib.Common;

using DscConstant = MELDARIA.ALControlLib.Common.DeviceScanConstant;
using SscConstant = MELDARIA.ALControlLib.Common.SpeakerStatusConstant;

namespace MELDARIA.ALControlLib.DeviceScanProcessorSection
{
	/// <summary>
	/// DeviceScanコマンドプロセッサクラス
	/// </summary>
	/// <remarks>
	/// 	DeviceScanコマンドのフォーマット整形および、データの安全な取得を
	/// 	サポートし、上位システムへのデータ提供を行う。
	/// </remarks>
	public sealed class DeviceScanCommandProcessor
	{
		#region 定数定義

		/// <summary>
		/// DeviceScanコマンドパーサ分類定義
		/// </summary>
		/// <remarks>
		/// 	Device Setup Headerパース時の戻り値に対して、
		/// 	予め定義されている値による比較等の利便性を重視して、
		/// 	オブジェクトではなく、enum定義とした。
		/// </remarks>
		internal enum ParseHeaderResultENUM
		{
			/// <summary>
			/// 解析成功
			/// </summary>
			Success					=	0x0000,
			/// <summary>
			/// 解析過程にてエラー発生
			/// </summary>
			ParseError				=	0x8001,
			/// <summary>
			/// パケットサイズ不足による解析エラー
			/// </summary>
			NotEnoughSize			=	0x8002,
			/// <summary>
			/// IdentifyCodeの不整合が発生
			/// </summary>
			IdentifyError			=	0x8003,
			/// <summary>
			/// ProtocolVersionの不整合が発生
			/// </summary>
			ProtocolVersionError	=	0x8004,
			/// <summary>
			/// 継続解析不可能なコマンド
			/// </summary>
			UnknownCommand			=	0x8005,
			/// <summary>
			/// 不正なパラメータが通知されている
			/// </summary>
			FatalError				=	0xFFFF,
		}

		/// <summary>
		/// DeviceScanコマンドパーサ分類定義
		/// </summary>
		/// <remarks>
		/// 	メモリ上での解析完了したコマンドに対して、その状態を通知する戻り値としての利便性を
		/// 	重視して、オブジェクトではなく、enum定義とした。
		/// </remarks>
		internal enum ParseResultENUM
		{
			/// <summary>
			/// 解析成功
			/// </summary>
			Success					=	0x0000,
			/// <summary>
			/// 解析過程にてエラー発生
			/// </summary>
			ParseError				=	0x8001,
			/// <summary>
			/// パケットサイズエラーにより解析不能とした
			/// </summary>
			SizeError				=	0x8002,
			/// <summary>
			/// 不正コマンドのため解析不能とした
			/// </summary>
			CommandError			=	0x8003,
			/// <summary>
			/// 不正なパラメータが通知されている
			/// </summary>
			FatalError				=	0xFFFF,
		}


		/// <summary>
		/// コマンドフォーマット解析処理による返却値定義クラス
		/// </summary>
		public class Constant
		{
			/// <summary>
			/// 無効
			/// </summary>
			public const int INVALID						= -1;
			/// <summary>
			/// 有効
			/// </summary>
			public const int VALID							= 0;

			/// <summary>
			/// 不正なマジックナンバー
			/// </summary>
			public const ushort INVALID_MAGIC_NO			= 0x0000;

			/// <summary>
			/// UDPコマンド総サイズ(Scanning)
			/// </summary>
			public const int UDP_COMMAND_LENGTH_SCANNING	=	9;
			/// <summary>
			/// UDPコマンド総サイズ(Report)
			/// </summary>
			public const int UDP_COMMAND_LENGTH_REPORT		=	134;
			/// <summary>
			/// UDPコマンド総サイズ(WriteIp)
			/// </summary>
			public const int UDP_COMMAND_LENGTH_WRITE_IP	=	4+2+1+6+1+4+4+4+4+4+2+32+32+2;
			/// <summary>
			/// UDPコマンド総サイズ(WriteIpAck)
			/// </summary>
			public const int UDP_COMMAND_LENGTH_WRITE_IP_ACK =	14;
			/// <summary>
			/// UDPコマンド総サイズ(Control)
			/// </summary>
			public const int UDP_COMMAND_LENGTH_CONTROL		=	4+2+1+1+6+2;
			/// <summary>
			/// UDPコマンド総サイズ(ControlAck)
			/// </summary>
			public const int UDP_COMMAND_LENGTH_CONTROL_ACK	=	15;

			/// <summary>
			/// UDPコマンドフォーマット文字格納最大サイズ
			/// </summary>
			public const int UDP_COMMAND_FORMAT_STRING_MAX_SIZE	= 32;

			/// <summary>
			/// マジックナンバー演算用の係数
			/// </summary>
			public const uint MAGIC_NUMBER_COEFFICIENT = 11035;


			/// <summary>
			/// コマンドヘッダサイズ(Identify+Protocol+Command)
			/// </summary>
			public const int UDP_COMM_HEADER_SIZE = 4+2+1;

			/// <summary>
			/// コマンド受信時のCommandIdへのオフセット記憶
			/// </summary>
			/// <remarks>Identify+Protocol</remarks>
			public const int UDP_COMM_HEADER_OFFSET_COMMAND = 4+2;


			/// <summary>
			/// 応答コマンドの実施結果通知データへのオフセット記憶 (WriteAckコマンド用)
			/// </summary>
			public const int UDP_COMM_WRITE_ACK_OFFSET_STATUS = 7;

			/// <summary>
			/// 応答コマンドの制御コマンド値へのオフセット記憶 (CtrlAckコマンド用)
			/// </summary>
			public const int UDP_COMM_CONTROL_ACK_OFFSET_CMD = 7;

			/// <summary>
			/// 応答コマンドの実施結果通知データへのオフセット記憶 (CtrlAckコマンド用)
			/// </summary>
			public const int UDP_COMM_CONTROL_ACK_OFFSET_STATUS = 8;
		}

		#endregion

		#region Publicメソッド

		/// <summary>
		/// DeviceScan送信コマンドの作成
		/// </summary>
		/// <remarks>
		///		スキャンコマンドの作成を行うメソッド。
		/// </remarks>
		/// <param name="localIp">コマンド送信を行ったPCのS-LINKが用いるIPアドレス</param>
		/// <param name="buffer">送信コマンドを格納するデータバッファ</param>
		/// <param name="offset">コマンド格納を行うデータバッファへのオフセット</param>
		/// <param name="max_size">書き込みが可能な最大バッファサイズ</param>
		/// <returns>-1:処理に失敗 ( >=0:作成した送信コマンドのサイズ )</returns>
		public static int CreateFormatScanning(IPAddress localIp, byte[] buffer, int offset, int max_size)
		{
			// max_size is compared only with the fixed 9-byte command length (4 identify, 2
			// version, 1 command, 2 magic). The room actually left in buffer after offset is not
			// checked here.
			if( localIp == null || buffer == null || offset < 0 || max_size < Constant.UDP_COMMAND_LENGTH_SCANNING ) return Constant.INVALID ;

			//コマンドフォーマットの内容
			int len = offset;
			// The identify code and protocol version from DeviceScanConstant form the common
			// header that ParseHeader later checks on replies.
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( DscConstant.UDP_COMM_IDENTIFY_CODE, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( DscConstant.UDP_COMM_PROTOCOL_VERSION, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			// The command byte is stored directly, and len is post-incremented to the next free
			// position.
			buffer[len++] = DscConstant.UDP_COMM_COMMAND_ID_SCANNING;

			//マジックナンバー演算
			ushort magicNo = ArithmeticMagicNo( localIp, buffer, offset, len-offset );
			// The magic covers the bytes from offset up to len, here the seven header bytes. It is
			// appended after them, so it never covers itself.
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( magicNo, buffer, len);

			// Returns the byte count, not the end offset; for scanning this is 9 whatever offset
			// was.
			return len-offset;
		}

		/// <summary>
		/// DeviceScan送信コマンドの作成
		/// </summary>
		/// <remarks>
		///		書き込みコマンドの作成を行うメソッド。
		/// </remarks>
		/// <param name="localIp">コマンド送信を行ったPCのS-LINKが用いるIPアドレス</param>
		/// <param name="spk">書き込み対象の通知内容</param>
		/// <param name="buffer">送信コマンドを格納するデータバッファ</param>
		/// <param name="offset">コマンド格納を行うデータバッファへのオフセット</param>
		/// <param name="max_size">書き込みが可能な最大バッファサイズ</param>
		/// <returns>-1:処理に失敗 ( >=0:作成した送信コマンドのサイズ )</returns>
		public static int CreateFormatWriteIp(IPAddress localIp, ref SscConstant.DetectedDeviceTAG spk, byte[] buffer, int offset, int max_size)
		{
			// The write request is 102 bytes: 7 header, 6 MAC, 1 DNS flag, five 4-byte addresses,
			// 2 port, two 32-byte strings and 2 magic, which is the sum in
			// UDP_COMMAND_LENGTH_WRITE_IP.
			if( localIp == null || buffer == null || offset < 0 || max_size < Constant.UDP_COMMAND_LENGTH_WRITE_IP) return Constant.INVALID ;

			int len = offset;
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( DscConstant.UDP_COMM_IDENTIFY_CODE, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( DscConstant.UDP_COMM_PROTOCOL_VERSION, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			buffer[len++] = DscConstant.UDP_COMM_COMMAND_ID_WRITE;

			// The MAC takes six bytes, starting right after the command byte at offset + 7.
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesMacAddress( spk._mac, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			// _dnsEnable takes a single byte and is written without byte-order conversion.
			buffer[len++] = spk._dnsEnable;

			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( spk._ip, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( spk._subnetMask, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( spk._gateway, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( spk._primaryDns, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( spk._secondaryDns, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( spk._webPort, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			// Name and system name each take a full 32-byte field. Text longer than 32 UTF-8
			// bytes, or null, makes SetStringField return -1, and the whole build fails.
			len = SetStringField( Constant.UDP_COMMAND_FORMAT_STRING_MAX_SIZE, spk._name, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;
			len = SetStringField( Constant.UDP_COMMAND_FORMAT_STRING_MAX_SIZE, spk._systemName, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			//マジックナンバー演算
			ushort magicNo = ArithmeticMagicNo( localIp, buffer, offset, len-offset );
			// The magic is computed over the 100 bytes written before it, so any change to field
			// order or content changes the magic.
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( magicNo, buffer, len);

			return len-offset;
		}

		/// <summary>
		/// DeviceScan送信コマンドの作成
		/// </summary>
		/// <remarks>
		///		制御コマンドの作成を行うメソッド。
		/// </remarks>
		/// <param name="localIp">コマンド送信を行ったPCのS-LINKが用いるIPアドレス</param>
		/// <param name="macAddress">書き込み対象機能のMACアドレス</param>
		/// <param name="ctrlCommand">制御コマンド内容</param>
		/// <param name="buffer">送信コマンドを格納するデータバッファ</param>
		/// <param name="offset">コマンド格納を行うデータバッファへのオフセット</param>
		/// <param name="max_size">書き込みが可能な最大バッファサイズ</param>
		/// <returns>-1:処理に失敗 ( >=0:作成した送信コマンドのサイズ )</returns>
		public static int CreateFormatControl(IPAddress localIp, ulong macAddress, byte ctrlCommand, byte[] buffer, int offset, int max_size)
		{
			// The control request is 16 bytes: 7 header, 1 control command, 6 MAC and 2 magic.
			if( localIp == null || buffer == null || offset < 0 || max_size < Constant.UDP_COMMAND_LENGTH_CONTROL) return Constant.INVALID ;

			int len = offset;
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( DscConstant.UDP_COMM_IDENTIFY_CODE, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( DscConstant.UDP_COMM_PROTOCOL_VERSION, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			buffer[len++] = DscConstant.UDP_COMM_COMMAND_ID_CONTROL;
			// ctrlCommand goes right after the command id and before the MAC, at offset + 7.
			buffer[len++] = ctrlCommand;
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesMacAddress( macAddress, buffer, len);
			if( len == Constant.INVALID ) return Constant.INVALID ;

			//マジックナンバー演算
			ushort magicNo = ArithmeticMagicNo( localIp, buffer, offset, len-offset );
			len = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( magicNo, buffer, len);

			return len-offset;
		}


		/// <summary>
		/// DeviceScanヘッダー解析
		/// </summary>
		/// <param name="length">パルス最大サイズ</param>
		/// <param name="receive_data">解析する受信データ</param>
		/// <param name="info">Head解析後結果が格納されているオブジェクト</param>
		/// <returns></returns>
		public static int ParseHeader(int length, byte[] receive_data, ref DscConstant.DeviceScanHeaderTAG info)
		{
			// length is the number of valid bytes the caller reports. It must be positive and at
			// least 7, but receive_data.Length itself is never compared with it.
			if( length <= 0       ) return (int)ParseHeaderResultENUM.FatalError;
			if( receive_data==null) return (int)ParseHeaderResultENUM.FatalError;

			//最低限の受信データがない場合は解析不可能
			if( length < Constant.UDP_COMM_HEADER_SIZE ) return (int)ParseHeaderResultENUM.NotEnoughSize;

			// Header fields are read from the start of receive_data: identify code at 0, version
			// at 4, command id at 6.
			int index = 0;
			int ret;
			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out info._identifyCode, receive_data, index);
			if( ret != 0 ) return (int)ParseHeaderResultENUM.ParseError;
			index += 4;

			// A mismatched identify code stops parsing before the version is read, so
			// info._protocolVersion and info._commandId keep their previous values.
			if( info._identifyCode != DscConstant.UDP_COMM_IDENTIFY_CODE )
			{
				return (int)ParseHeaderResultENUM.IdentifyError;
			}

			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._protocolVersion, receive_data, index);
			if( ret != 0 ) return (int)ParseHeaderResultENUM.ParseError;
			index += 2;

			if( info._protocolVersion != DscConstant.UDP_COMM_PROTOCOL_VERSION )
			{
				return (int)ParseHeaderResultENUM.ProtocolVersionError;
			}

			//整合性問題なしなら、コマンドID読み取りを実施
			info._commandId = receive_data[index];
			// Success means only that the identify code and version matched; the command id is
			// stored but not checked against any known command here.
			return (int)ParseHeaderResultENUM.Success;
		}

		/// <summary>
		/// DeviceScan(Report)コマンド解析
		/// </summary>
		/// <param name="info">Head解析後結果が格納されているオブジェクト</param>
		/// <param name="receive_data">解析する受信データ</param>
		/// <param name="length">長さ最大サイズ</param>
		/// <remarks>Report応答コマンドの解析で、対象のデータをオブジェクトへ格納する</remarks>
		/// <returns>解析結果</returns>
		public static int ParseReport(int length, byte[] receive_data, ref SscConstant.DetectedDeviceTAG info)
		{
			// A bad length or a null array returns ParseHeaderResultENUM.FatalError, which has the
			// same value, 0xFFFF, as ParseResultENUM.FatalError.
			if( length <= 0       ) return (int)ParseHeaderResultENUM.FatalError;
			if( receive_data==null) return (int)ParseHeaderResultENUM.FatalError;

			//受信データのバイト数が不足している場合はパース失敗
			if( length != Constant.UDP_COMMAND_LENGTH_REPORT ) return (int)ParseResultENUM.SizeError;

			//依存関係はないが、形式だけ解析することにした所以。
			byte ident = receive_data[6];
			// The length must be exactly 134, so a longer datagram is rejected as SizeError. Only
			// the command byte at 6 is checked here; the identify code and version are not, and no
			// magic is verified.
			if( ident != DscConstant.UDP_COMM_COMMAND_ID_REPORT ) return (int)ParseResultENUM.CommandError;

			// Layout after the 7-byte header: writeMode at 7, MAC at 8-13, DHCP mode at 14, IP at
			// 15-18, mask at 19-22, gateway at 23-26, DNS flag at 27, primary DNS at 28-31,
			// secondary DNS at 32-35, web port at 36-37. Model name, name and system name follow
			// at 38, 70 and 102, each 32 bytes, ending exactly at 134.
			int index = 7;
			info._writeMode = receive_data[index++];

			int ret;
			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2MacAddressValue(out info._mac, receive_data, index);
			// A failed conversion returns ParseError, but fields parsed before it are already
			// written into info.
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += 6;

			info._dhcpMode = receive_data[index++];

			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out info._ip, receive_data, index);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += 4;

			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out info._subnetMask, receive_data, index);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += 4;

			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out info._gateway, receive_data, index);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += 4;

			info._dnsEnable = receive_data[index++];

			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out info._primaryDns, receive_data, index);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += 4;

			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out info._secondaryDns, receive_data, index);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += 4;

			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out info._webPort, receive_data, index);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += 2;

			ret = GetStringField(out info._modelName, receive_data, index, Constant.UDP_COMMAND_FORMAT_STRING_MAX_SIZE);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += Constant.UDP_COMMAND_FORMAT_STRING_MAX_SIZE;

			ret = GetStringField(out info._name, receive_data, index, Constant.UDP_COMMAND_FORMAT_STRING_MAX_SIZE);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += Constant.UDP_COMMAND_FORMAT_STRING_MAX_SIZE;

			ret = GetStringField(out info._systemName, receive_data, index, Constant.UDP_COMMAND_FORMAT_STRING_MAX_SIZE);
			if( ret != 0 ) return (int)ParseResultENUM.ParseError;
			index += Constant.UDP_COMMAND_FORMAT_STRING_MAX_SIZE;

			return (int)ParseResultENUM.Success;
		}

		/// <summary>
		/// DeviceScan(WriteAck)コマンド解析
		/// </summary>
		/// <param name="info">Head解析後結果が格納されているオブジェクト</param>
		/// <param name="receive_data">解析する受信データ</param>
		/// <param name="length">長さ最大サイズ</param>
		/// <remarks>WriteAck応答コマンドの解析で、対象のデータをオブジェクトへ格納する</remarks>
		/// <returns>解析結果</returns>
		public static int ParseWriteIpAck(int length, byte[] receive_data, ref DscConstant.DeviceScanWriteAckTAG info)
		{
			if( length <= 0       ) return (int)ParseHeaderResultENUM.FatalError;
			if( receive_data==null) return (int)ParseHeaderResultENUM.FatalError;

			//受信データのバイト数が不足している場合はパース失敗
			if( length != Constant.UDP_COMMAND_LENGTH_WRITE_IP_ACK ) return (int)ParseResultENUM.SizeError;

			//依存関係はないが、形式だけ解析することにした所以。
			byte ident = receive_data[6];
			// WriteIpAck must be exactly 14 bytes; only the status byte at offset 7 is read after
			// the command byte.
			if( ident != DscConstant.UDP_COMM_COMMAND_ID_WRITE_ACK ) return (int)ParseResultENUM.CommandError;

			info._status = receive_data[Constant.UDP_COMM_WRITE_ACK_OFFSET_STATUS];

			return (int)ParseResultENUM.Success;
		}

		/// <summary>
		/// DeviceScan(Control)コマンド解析
		/// </summary>
		/// <param name="info">Head解析後結果が格納されているオブジェクト</param>
		/// <param name="receive_data">解析する受信データ</param>
		/// <param name="length">長さ最大サイズ</param>
		/// <remarks>Control応答コマンドの解析で、対象のデータをオブジェクトへ格納する</remarks>
		/// <returns>解析結果</returns>
		public static int ParseControlAck(int length, byte[] receive_data, ref DscConstant.DeviceScanControlAckTAG info)
		{
			if( length <= 0       ) return (int)ParseHeaderResultENUM.FatalError;
			if( receive_data==null) return (int)ParseHeaderResultENUM.FatalError;

			//受信データのバイト数が不足している場合はパース失敗
			if( length != Constant.UDP_COMMAND_LENGTH_CONTROL_ACK ) return (int)ParseResultENUM.SizeError;

			//依存関係はないが、形式だけ解析することにした所以。
			byte ident = receive_data[6];
			// ControlAck must be exactly 15 bytes; the echoed control command is at 7 and the
			// status at 8.
			if( ident != DscConstant.UDP_COMM_COMMAND_ID_CONTROL_ACK ) return (int)ParseResultENUM.CommandError;

			info._controlCommand = receive_data[Constant.UDP_COMM_CONTROL_ACK_OFFSET_CMD];
			info._status = receive_data[Constant.UDP_COMM_CONTROL_ACK_OFFSET_STATUS];

			return (int)ParseResultENUM.Success;
		}

		#endregion


		#region Privateメソッド

		/// <summary>
		/// 文字データフィールドを送信コマンドに設定する
		/// </summary>
		/// <remarks>
		///		文字データフィールドを送信コマンドに設定する処理で、
		///		この処理では引数で指定された文字列を記録する。
		/// </remarks>
		/// <param name="max_length">フィールドへ設定可能な最大文字数</param>
		/// <param name="strs">設定する文字列</param>
		/// <param name="buffer">送信コマンドを格納するバッファ</param>
		/// <param name="offset">送信コマンドを格納するバッファのオフセット</param>
		/// <returns>処理成否(-1=処理失敗( >=0=OK
		/// <remarks>
		/// 	処理成功時には、bufferのoffsetから(コマンドとパラメータのサイズ)の値がセットされる。
		/// </remarks>
		private static int SetStringField(int max_length, string strs, byte[] buffer, int offset)
		{
			// The text is first copied into a new zeroed array of max_length bytes, so shorter
			// text is zero-padded. Text of exactly max_length bytes fills the field with no
			// terminating zero.
			try
			{
				Encoding utf8 = Encoding.UTF8;
				byte[] temp = utf8.GetBytes( strs );
				byte[] write = new byte[max_length];
				// GetBytes throws on a null string, and CopyTo throws when the encoded text is
				// longer than max_length. Both end in -1 through the catch, before buffer is
				// written.
				temp.CopyTo(write, 0);

				// This also throws, and so gives -1, if fewer than max_length bytes remain after
				// offset.
				write.CopyTo( buffer, offset);
				// On success the next free offset is always offset + max_length.
				return offset + max_length;
			}
			catch( Exception )
			{
				return Constant.INVALID;
			}
		}

		/// <summary>
		/// 文字データフィールドを送信コマンドから取得する
		/// </summary>
		/// <remarks>
		///		文字データフィールドを送信コマンドに設定する処理で、
		///		この処理では引数で指定された文字列を記録する。
		/// </remarks>
		/// <param name="str">読み出すためのデータ格納領域へのポインタ</param>
		/// <param name="buffer">送信コマンドを格納するバッファ</param>
		/// <param name="offset">送信コマンドを格納するバッファのオフセット</param>
		/// <param name="field_length">送信コマンド格納領域の長さ</param>
		/// <returns>処理成否(-1=処理失敗( >=0=OK( 取得文字列サイズ )
		/// <remarks>
		/// 	処理成功時には、処理された文字列のサイズを返す。
		/// </remarks>
		private static int GetStringField(out string str, byte[] buffer, int offset, int field_length)
		{
			Encoding utf8 = Encoding.UTF8;
			str = "";

			if( buffer == null || offset < 0 || field_length <= 0 ) return Constant.INVALID ;

			//実質的な文字列の長さを取得する。 ( 強制的に終端文字を付加しているため )
			int len = 0;
			// The scan stops at the first zero byte or at field_length. A field filled with no
			// terminator therefore yields all field_length bytes as text.
			for( ; len < field_length; len++ )
			{
				if( buffer[offset+len] == 0 ) break;
			}

			//長さが0ならば、読み取り文字列は空文字列になる。
			if( len <= 0 ) return Constant.VALID;

			//文字列抜き出し
			try
			{
				// Decodes only the bytes before the first zero. Success returns 0 (VALID), not the
				// string length, and an empty field also returns 0 with str set to empty.
				str = utf8.GetString( buffer, offset, len );
			}
			catch( Exception )
			{
				return Constant.INVALID;
			}

			return Constant.VALID;
		}

		/// <summary>
		/// マジックナンバー演算
		/// </summary>
		/// <remarks>
		///		受信したコマンドデータのヘッダデータ、送信先タブレットのIPアドレス
		///		をもとに、マジックナンバーの演算を行う処理。
		/// </remarks>
		/// <param name="localIp">通信先タブレットのIPアドレス</param>
		/// <param name="param">送信コマンドを格納するバッファ</param>
		/// <param name="offset">送信コマンドを格納するバッファのオフセット</param>
		/// <param name="length">1コマンドあたりの長さ</param>
		/// <returns>処理成否(0=処理失敗( >=0=OK( 取得文字列サイズ )
		/// <remarks>
		///		処理に失敗した場合、Constant.INVALID_MAGIC_NOが返却される。
		/// </remarks>
		private static ushort ArithmeticMagicNo(IPAddress localIp, byte[] param, int offset, int length)
		{
			ushort ret;
			try
			{
				// calcData holds the four local-address bytes followed by the length command
				// bytes. For an IPv6 address, GetAddressBytes gives 16 bytes and only the first
				// four are copied.
				byte[] calcData = new byte[length + 4];
				Array.Copy(localIp.GetAddressBytes(), 0,      calcData, 0, 4);
				Array.Copy(param,                     offset, calcData, 4, length);

				uint work = Convert.ToUInt32( calcData[0] + calcData[1] + calcData[2] + calcData[3] );
				foreach( byte calcParam in calcData )
				{
					// Each step multiplies by 11035, adds the byte and keeps the low 16 bits.
					// Because work stays at or below 0xFFFF, the product stays below 2^32 and the
					// uint cannot overflow. Continuing the example: 361 * 11035 + 192 = 3983827,
					// which masks to 51667.
					work = work * Constant.MAGIC_NUMBER_COEFFICIENT + calcParam;
					work = work & 0x0000ffff;
				}

				// After masking, work always fits in 16 bits, so this conversion cannot throw. A
				// failing copy above, such as length running past the end of param, yields 0.
				ret = Convert.ToUInt16( work );
			}
			catch(Exception)
			{
				//変換失敗の時は、0を返却する
				ret = Constant.INVALID_MAGIC_NO;
			}

			return ret;
		}

		#endregion
	}
}
