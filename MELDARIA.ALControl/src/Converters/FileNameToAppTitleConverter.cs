using System;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.Converters
{
	/// <summary>
	/// ファイル名を<see cref="String"/>形式のアプリケーション タイトルに値変換するコンバータです。
	/// </summary>
	[ValueConversion(typeof(String), typeof(String))]
	internal sealed class FileNameToAppTitleConverter : IValueConverter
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
			var fileName = value as String;
			// Both null and empty names fall back to the default project file name.
			if (String.IsNullOrEmpty(fileName))
			{
				fileName = Resources.DefaultProjectFileName;
			}

			// The argument order is swapped so the file name comes first, for example "Project1 -
			// AppTitle".
			return String.Format("{1} - {0}", UIResources.AppTitle, fileName);
		}

		/// <summary>
		///  バインド ターゲット プロパティにソースの値を変更する前に ソース値を変更します。
		/// </summary>
		/// <param name="value">バインディング ターゲットによって作成された値。</param>
		/// <param name="targetType">バインディングのソースの型。</param>
		/// <param name="parameter">使用するコンバーター パラメーター。</param>
		/// <param name="culture">コンバーターで使用するカルチャ。</param>
		/// <returns><see cref="String"/>の値です。</returns>
		/// <exception cref="NotSupportedException">常に発生。</exception>
		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
