/*
 * Static helpers that turn an IPAddress into one text string per field and parse such strings back
 * into an address, plus a routine that points each EachDayFileTraceListener at an Exception.log
 * file in a given directory. For valid input the two IP helpers reverse each other.
 */
using System;
using System.Linq;
using System.Net;
using MELDARIA.CommonLib.Diagnostics.Tracing;
using MELDARIA.CommonLib.Diagnostics.Tracing.Listeners;

namespace MELDARIA.ALControl.Common
{
	/// <summary>
	/// 便利メソッドクラス
	/// </summary>
	internal static class AppUtility
	{
		/// <summary>
		/// IPアドレスから文字列の配列へ変換します
		/// </summary>
		/// <param name="ipAddress">Ipアドレス</param>
		/// <returns>IPアドレスを各オクテットの文字列配列</returns>
		internal static string[] GetIPAddressToStrings(IPAddress ipAddress)
		{
			string[] ipAddressStrings = new string[AppConstant.IP_ADDRESS_FIELD_COUNT];
			if(null != ipAddress)
			{
				byte[] ipAddressBytes = ipAddress.GetAddressBytes();
				for(int i = 0;AppConstant.IP_ADDRESS_FIELD_COUNT > i;++i)
				{
					ipAddressStrings[i] = ipAddressBytes[i].ToString();
				}
			}
			return ipAddressStrings;
		}

		/// <summary>
		/// 文字列からIpアドレスに変換します
		/// </summary>
		/// <param name="ipAddressStrings">Ipアドレスを表現する文字列配列(0～4要素)</param>
		/// <returns>Ipアドレス</returns>
		internal static IPAddress ConvertToIPAddress(params string[] ipAddressStrings)
		{
			byte[] ipAddressBytes = new byte[AppConstant.IP_ADDRESS_FIELD_COUNT];
			for(int i = 0;AppConstant.IP_ADDRESS_FIELD_COUNT > i;++i)
			{
				// byte.Parse throws for null, non-numeric or over-255 text, and a shorter array
				// throws IndexOutOfRangeException, so callers should pass fields that are already
				// validated.
				ipAddressBytes[i] = byte.Parse(ipAddressStrings[i]);
			}
			return new IPAddress(ipAddressBytes);
		}

		/// <summary>
		/// エラーログの出力手先を変更します
		/// </summary>
		/// <param name="dir">出力先ディレクトリ</param>
		internal static void ChangeLogFilePath(string dir)
		{
			if(string.IsNullOrWhiteSpace(dir))
			{
				return;
			}

			if(!CommonLib.IO.IOUtility.IsValidDirectory(dir))
			{
				return;
			}

			var listeners =	LogTrace.GetTraceListeners<EachDayFileTraceListener>();

			if(null == listeners)
			{
				return;
			}

			// For dir "logs" this is "logs\Exception.log". Null entries and listeners already
			// writing there are skipped.
			string filePath = System.IO.Path.Combine(dir, "Exception.log");
			foreach (EachDayFileTraceListener listener in listeners.Where(item => (null != item) && (item.BaseFilePath != filePath)))
			{
				listener.BaseFilePath = filePath;
			}
		}
	}
}
