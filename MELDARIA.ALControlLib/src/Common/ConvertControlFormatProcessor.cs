/*
 * Packs and unpacks the parts of a control-format message at a caller-given offset: a fixed 32-bit
 * identify code, a length-prefixed string block and an eight-byte block header made of an id and a
 * length. Every multi-byte value goes through HostNetByteOrderProcessor. The writer methods check
 * each helper result against -1 and return the offset just past what they wrote, so calls can be
 * chained by passing each result into the next. The reader methods return a status rather than a
 * new offset, so the caller must advance the offset itself. They set their out values to 0 or an
 * empty string first, so those values are assigned even when the method fails.
 */
using System;

namespace MELDARIA.ALControlLib.Common
{
	/// <summary>
	/// 通信プロトコル制御フォーマット送受信処理クラス
	/// </summary>
	/// <remarks>
	/// 	通信プロトコル制御フォーマットの制御ブロック定義に基づき、
	/// 	送信フォーマット構成、受信フォーマット解析に対する処理を行う。
	/// 	送信フォーマット構成は、フォーマットをバッファに
	/// 	展開する機能を有しており、受信フォーマット解析機能は、
	/// 	バッファ内からフォーマット単位でデータを取り出し、
	/// 	変換バッファに変換値を格納する。
	/// </remarks>
	public sealed class ConvertControlFormatProcessor
	{
		/// <summary>
		/// 独自定義列挙
		/// </summary>
		internal static class Constant
		{
			/// <summary>
			/// パラメータエラー
			/// </summary>
			public const int INVALID_PARAMETERS	= -1;
			/// <summary>
			/// 正常処理
			/// </summary>
			public const int SUCCESS			= 0;

		}


		#region  値→フォーマット変換メソッド
		/// <summary>
		/// 識別コードフォーマットの作成
		/// </summary>
		/// <param name="buffer">フォーマット格納用のデータ領域</param>
		/// <param name="offset">格納用データ領域へのオフセット</param>
		/// <returns>結果(-1=失敗, >=0 = 成功(作成したデータ値))</returns>
		public static int FormattingIdentifyCode(byte[] buffer, int offset )
		{
			// Only a null buffer and a negative offset are rejected here; whether four bytes fit
			// after offset is left to the byte-order helper.
			if( buffer == null || offset < 0 )
			{
				return Constant.INVALID_PARAMETERS;
			}

			// Writes the fixed identify constant in network (big-endian) order and passes on the
			// helper's result: the offset after the four bytes, or -1.
			return HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(0x414C3857u, buffer, offset );
		}

		/// <summary>
		/// 文字列フォーマットの作成
		/// </summary>
		/// <param name="max_length">格納する文字長さの最大値 ( バイト単位 )</param>
		/// <param name="strs">格納する文字列</param>
		/// <param name="buffer">フォーマット格納用のデータ領域</param>
		/// <param name="offset">格納用データ領域へのオフセット</param>
		/// <returns>結果(-1=失敗, >=0 = 成功(作成したデータ値))</returns>
		public static int FormattingStringBlock(int max_length, string strs, byte[] buffer, int offset )
		{
			//先に初期化を実施し、終了後にヌル文字だけは格納しておく
			System.Text.Encoding utf8 = System.Text.Encoding.UTF8;

			if( buffer == null || offset < 0 )
			{
				return Constant.INVALID_PARAMETERS;
			}

			byte[] temp = null;
			try
			{
				// Encoding happens before buffer is touched, so a null string
				// (ArgumentNullException) or any encoder failure returns -1 and leaves the buffer
				// unchanged.
				temp = utf8.GetBytes( strs );
			}
			catch( ArgumentNullException )
			{
				return Constant.INVALID_PARAMETERS;
			}
			catch( Exception )
			{
				return Constant.INVALID_PARAMETERS;
			}
			finally
			{
				utf8 = null;
			}

			int len = temp.Length;
			// The limit counts encoded UTF-8 bytes, not characters, so one non-ASCII character
			// uses two or more bytes of max_length.
			if( len > max_length )
			{
				return Constant.INVALID_PARAMETERS;
			}

			// The block is a two-byte length followed by a field of exactly max_length bytes. Only
			// the low eight bits of the length are written; for example, "ABC" gives a prefix of
			// 3.
			offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16((ushort)(len&0x0ff), buffer, offset );
			if( offset == Constant.INVALID_PARAMETERS ) return Constant.INVALID_PARAMETERS ;

			//まずは文字列領域の初期化
			for( int i=0; i<max_length; i++ )
			{
				// The whole field is zeroed before the copy so the bytes after the text are zero
				// padding; with max_length 32 and "ABC", 29 trailing zeros remain.
				buffer[ offset + i ] = 0;
			}

			//文字データをコピー
			try
			{
				Array.Copy(temp, 0, buffer, offset, len );
				// Advances by the full field width, not by len, so the result points past the
				// padding. Example: starting offset 10 becomes 12 after the prefix, then 12 + 32 =
				// 44.
				offset += max_length;
			}
			catch( ArgumentNullException )
			{
				offset = Constant.INVALID_PARAMETERS;
			}
			catch( RankException )
			{
				offset = Constant.INVALID_PARAMETERS;
			}
			catch( ArrayTypeMismatchException )
			{
				offset = Constant.INVALID_PARAMETERS;
			}
			catch( System.InvalidCastException )
			{
				offset = Constant.INVALID_PARAMETERS;
			}
			catch( System.ArgumentOutOfRangeException )
			{
				offset = Constant.INVALID_PARAMETERS;
			}
			catch( System.ArgumentException )
			{
				offset = Constant.INVALID_PARAMETERS;
			}
			catch( Exception )
			{
				offset = Constant.INVALID_PARAMETERS;
			}

			// Either the next free offset or -1 if the copy threw.
			return offset;
		}


		/// <summary>
		/// ブロックヘッダーフォーマットの作成
		/// </summary>
		/// <param name="block_id">ブロック識別子</param>
		/// <param name="block_length">ブロック長</param>
		/// <param name="buffer">フォーマット格納用のデータ領域</param>
		/// <param name="offset">格納用データ領域へのオフセット</param>
		/// <returns>結果(-1=失敗, >=0 = 成功(作成したデータ値))</returns>
		public static int FormattingBlockHeader( uint block_id, uint block_length, byte[] buffer, int offset )
		{
			if( buffer == null || offset < 0 )
			{
				return Constant.INVALID_PARAMETERS;
			}

			offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(block_id, buffer, offset);
			if( offset == Constant.INVALID_PARAMETERS ) return Constant.INVALID_PARAMETERS ;
			return HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(block_length, buffer, offset);
		}

		#endregion


		#region フォーマット→値変換メソッド

		/// <summary>
		/// 識別コードフォーマットの解析
		/// </summary>
		/// <param name="id">結果格納用メモリ領域へのポインタ</param>
		/// <param name="buffer">フォーマット格納用のデータ領域</param>
		/// <param name="offset">格納用データ領域へのオフセット</param>
		/// <returns>結果(-1=失敗, >=0 = 成功</returns>
		public static int ConvertIdentifyCodeFormat2Value(out uint id, byte[] buffer, int offset )
		{
			// id is cleared first so it holds 0 when the parameter check fails.
			id = 0;
			if( buffer == null || offset < 0 )
			{
				return Constant.INVALID_PARAMETERS;
			}

			return HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value( out id, buffer, offset );
		}

		/// <summary>
		/// 文字列フォーマットの解析
		/// </summary>
		/// <param name="str">結果格納用メモリ領域へのポインタ</param>
		/// <param name="buffer">フォーマット格納用のデータ領域</param>
		/// <param name="offset">格納用データ領域へのオフセット</param>
		/// <returns>結果(-1=失敗, 0=成功)</returns>
		public static int ConvertStringFormat2Value(out string str, byte[] buffer, int offset )
		{
			//先に初期化を実施し、終了後にヌル文字だけは格納しておく
			ushort len;
			System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
			str = "";

			if( buffer == null || offset < 0 )
			{
				return Constant.INVALID_PARAMETERS;
			}

			// The two-byte prefix gives the text length. The zero padding after the text is
			// neither skipped nor checked, so the caller must advance by 2 plus the field width.
			int ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out len, buffer, offset);
			if( ret != 0 ) return Constant.INVALID_PARAMETERS ;

			try
			{
				// Text starts right after the prefix. A length that runs past the buffer end makes
				// GetString throw, which is reported as -1 with str left empty.
				str = utf8.GetString( buffer, offset + 2, (int)len );
			}
			catch( Exception )
			{
				return Constant.INVALID_PARAMETERS;
			}

			return Constant.SUCCESS;
		}

		/// <summary>
		/// ブロックヘッダーフォーマットの解析
		/// </summary>
		/// <param name="block_id">ブロック識別子</param>
		/// <param name="block_length">ブロック長</param>
		/// <param name="buffer">フォーマット格納用のデータ領域</param>
		/// <param name="offset">格納用データ領域へのオフセット</param>
		/// <returns>結果(-1=失敗, 0=成功)</returns>
		public static int ConvertBlockHeaderFormat2Value( out uint block_id, out uint block_length, byte[] buffer, int offset)
		{
			block_id = 0;
			block_length = 0;
			if( buffer == null || offset < 0 )
			{
				return Constant.INVALID_PARAMETERS;
			}

			//ブロック識別子と、ブロック長の切り出し
			int ret;
			// The identifier is read at offset and the length at offset + 4, matching the layout
			// FormattingBlockHeader writes; the method returns the status of the second read.
			ret = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out block_id, buffer, offset);
			if( ret != 0 ) return Constant.INVALID_PARAMETERS ;
			return HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out block_length, buffer, offset + 4);
		}

		#endregion
	}
}
