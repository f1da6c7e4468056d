using System;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace MELDARIA.ALControl.Converters
{
	/// <summary>
	/// <see cref="UInt64"/>をバージョン番号の<see cref="String"/>に値変換するコンバータです。
	/// </summary>
	[ValueConversion(typeof(Nullable<UInt64>), typeof(String))]
	internal sealed class VersionToStringConverter : IValueConverter
	{
		/// <summary>
		///  バインド ターゲット プロパティにソースの値を変更する前に ソース値を変更します。
		/// </summary>
		/// <param name="value">バインディング ソースによって作成された値。</param>
		/// <param name="targetType">バインディング ターゲット プロパティの型。</param>
		/// <param name="parameter">使用するコンバーター パラメーター。</param>
		/// <param name="culture">コンバーターで使用するカルチャ。</param>
		/// <returns>変換された値です。 転送に成功しなかった場合は nullNull を返します。</returns>
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Null or any type other than UInt64 yields an empty string.
			var number = value as Nullable<UInt64>;
			if (!number.HasValue || number == null) { return String.Empty; }

			// GetBytes follows machine byte order; on little-endian, 0x01020300 gives bytes[3]=1,
			// bytes[2]=2, bytes[1]=3, shown as "1.2.3". Byte 0 and bytes 4-7 are ignored.
			var bytes = BitConverter.GetBytes(number.Value);
			return String.Format("{0}.{1}.{2}", bytes[3], bytes[2], bytes[1]);
		}

		/// <summary>
		///  バインド ターゲット プロパティにソースの値を変更する前に ソース値を変更します。
		/// </summary>
		/// <param name="value">バインディング ターゲットによって作成された値。</param>
		/// <param name="targetType">バインディングのソースの型。</param>
		/// <param name="parameter">使用するコンバーター パラメーター。</param>
		/// <param name="culture">コンバーターで使用するカルチャ。</param>
		/// <returns><see cref="UInt64"/>の値です。</returns>
		/// <exception cref="NotSupportedException">常に発生。</exception>
		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
